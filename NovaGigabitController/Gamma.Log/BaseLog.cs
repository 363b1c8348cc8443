/*
 * Writes timestamped or plain lines into one log file per local day inside a folder the
 * constructor creates, and prunes old day files. Subclasses get the path from GetLogPath and pass
 * it to WriteLine or WriteText. Either writer, on finding that day's file missing, first runs
 * ClearLogFiles over the whole folder and then creates the file, so pruning happens once per new
 * day file.
 */
using System;

using System.IO;

using System.Text;

using System.Linq;

using System.Windows.Forms;

namespace Gamma.Log
{
    /// <summary>
    /// 基类
    /// </summary>
    public abstract class BaseLog
    {
        //要保存的天数
        private readonly int C_MaxLogFileCount = 30;

        //文件位置
        private string m_logFileDir = string.Empty;

        /// <summary>
        /// 抽象基类
        /// </summary>
        /// <param name="rootPath">文件路径</param>
        /// <param name="logFolderName">文件夹</param>
        protected BaseLog(string rootPath, string logFolderName)
        {
            // Creating the folder here lets later writes assume it exists; only the day file
            // inside is created on demand.
            m_logFileDir = rootPath + "\\" + logFolderName;
            if (!Directory.Exists(m_logFileDir))
            {
                Directory.CreateDirectory(m_logFileDir);
            }
        }

        /// <summary>
        /// 获取文件存储路径
        /// </summary>
        protected string GetLogPath()
        {
            // Evaluated on every write, so the file name follows the local date and output moves
            // to a new file at midnight without a restart.
            return string.Format("{0}\\{1}.log", m_logFileDir, DateTime.Now.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// 日志写入文件
        /// </summary>
        protected void WriteLine(string filePath, string level, string content)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                // Reached only when the day's file is absent, which normally means the first write
                // of that day.
                ClearLogFiles(m_logFileDir, C_MaxLogFileCount);

                fileInfo.Create().Close();
            }
            // FileShare.ReadWrite lets other handles keep the file open, and the seek to the end
            // below turns each write into an append.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                sw.BaseStream.Seek(0, SeekOrigin.End);
                // Callers pass levels padded to five characters so the bracketed prefixes line up.
                sw.Write(string.Format("[{0} {1}] {2} \r\n", level, DateTime.Now, content));
                sw.Flush();
                sw.Close();
            }
        }


        // 纯文本模式下写入日志
        protected void WriteText(string filePath, string content)
        {
            FileInfo fileInfo = new FileInfo(filePath);

            if (!fileInfo.Exists)
            {
                ClearLogFiles(m_logFileDir, C_MaxLogFileCount);

                fileInfo.Create().Close();
            }

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                sw.BaseStream.Seek(0, SeekOrigin.End);
                sw.Write(content);
                sw.Write("\r\n");
                sw.Flush();
                sw.Close();
            }
        }

        #region 工具函数

        /// <summary>
        /// 删除文件
        /// </summary>
        private void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// 清理文件日志
        /// </summary>
        /// <param name="logRootPath">文件存储路径</param>
        /// <param name="saveCount">要保留的天数</param>
        private void ClearLogFiles(string logRootPath, int saveCount)
        {
            string[] files = Directory.GetFiles(logRootPath, "*", System.IO.SearchOption.AllDirectories);
            foreach (string file in files)
            {
                string[] pathParts = file.Split(new char[] { '\\', '/' });
                if (pathParts == null || pathParts.Length < 2)
                {
                    continue;
                }

                try
                {
                    int days = 0;
                    // A name of the form yyyyMMdd.log becomes its eight digits; names of any other
                    // length are skipped, and one that fails to parse throws into the empty catch
                    // and is kept.
                    string tmpDate = pathParts.Last().Replace(".log", "");
                    if (tmpDate.Length == 8)
                    {
                        tmpDate = tmpDate.Substring(0, 4) + "-" + tmpDate.Substring(4, 2) + "-" + tmpDate.Substring(6, 2);
                        // Days counts whole days only, so with the limit of 30 a file survives
                        // while the difference is 29 and is deleted once it reaches 30.
                        days = DateTime.Now.Subtract(DateTime.Parse(tmpDate)).Days;
                        if (days >= saveCount)
                            DeleteFile(file);
                    }
                }
                catch { }
            }
        }

        #endregion
    }
}
