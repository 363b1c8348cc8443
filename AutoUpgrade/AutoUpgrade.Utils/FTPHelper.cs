using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// Lists and downloads files of the update FTP server (anonymous login).
    /// </summary>
    public class FTPHelper
    {
        /// <summary>
        /// The one instance, pointing at ConstValue.FTP_URI.
        /// </summary>
        public static FTPHelper Instance { get; } = new FTPHelper { FTPURI = ConstValue.FTP_URI };

        /// <summary>
        /// The server's root, as ftp://host/.
        /// </summary>
        public string FTPURI { get; set; }

        /// <summary>
        /// Whether the server's root can be listed.
        /// </summary>
        public bool CheckFTP()
        {
            try
            {
                using (FtpWebResponse response = (FtpWebResponse)Create("", WebRequestMethods.Ftp.ListDirectory).GetResponse())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.WriteLog(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The entries of a folder: names when mode is 1, else the server's detail lines; empty
        /// when the folder cannot be listed.
        /// </summary>
        public List<string> GetFileDirectoriesList(string remoteDir, int mode)
        {
            List<string> entries = new List<string>();
            string method = mode == 1 ? WebRequestMethods.Ftp.ListDirectory : WebRequestMethods.Ftp.ListDirectoryDetails;
            try
            {
                using (WebResponse response = Create(remoteDir, method).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length > 0)
                        {
                            entries.Add(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.WriteLog(ex.Message);
            }
            return entries;
        }

        /// <summary>
        /// Downloads a file into memory; the stream is empty when the download fails.
        /// </summary>
        public bool Download(string remotePath, out MemoryStream stream)
        {
            stream = new MemoryStream();
            try
            {
                using (WebResponse response = Create(remotePath, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream source = response.GetResponseStream())
                {
                    source.CopyTo(stream);
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.WriteLog(ex.Message);
                stream.SetLength(0);
                return false;
            }
        }

        /// <summary>
        /// Downloads a file to a local file.
        /// </summary>
        public bool Download(string remotePath, string localFile)
        {
            try
            {
                using (WebResponse response = Create(remotePath, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream source = response.GetResponseStream())
                using (FileStream target = File.Create(localFile))
                {
                    source.CopyTo(target);
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.WriteLog(ex.Message);
                if (File.Exists(localFile))
                {
                    File.Delete(localFile);
                }
                return false;
            }
        }

        /// <summary>
        /// A request for a path below the root; package paths use backslashes.
        /// </summary>
        private FtpWebRequest Create(string remotePath, string method)
        {
            string path = remotePath.Replace('\\', '/').TrimStart('/');
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(FTPURI.TrimEnd('/') + "/" + path);
            request.Method = method;
            request.UseBinary = true;
            return request;
        }
    }
}
