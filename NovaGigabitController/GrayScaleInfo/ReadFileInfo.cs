/*
 * Loads the worksheet named Sheet1 of an Excel workbook into a DataTable through the ACE OLE DB
 * provider, reporting success as a bool.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace GrayScaleInfo
{
    public class ReadFileInfo
    {
        /// <summary>
        /// 获取Excel文件Sheet1的内容
        /// </summary>
        /// <returns>是否读取成功</returns>
        public static bool ReadExcelFile(string fileName,out DataTable dataTable)
        {            
            dataTable = null;
            OleDbConnection myConn = null;
            try
            {
                OleDbConnectionStringBuilder conBuilder = new OleDbConnectionStringBuilder();
                conBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
                conBuilder.DataSource = fileName;
                // HDR=Yes takes the first row as column names; IMEX=1 reads columns of mixed types
                // as text.
                conBuilder["Extended Properties"] = "Excel 12.0;HDR=Yes;IMEX=1;";
                myConn = new OleDbConnection(conBuilder.ConnectionString);
                myConn.Open();
                OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM  [Sheet1$]", myConn);
                DataSet ds = new DataSet();
                adapter.Fill(ds, "Sheet1");
                dataTable = ds.Tables["Sheet1"];
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing file, a missing provider or no Sheet1, yields
                // false with dataTable left null.
                return false;
            }
            finally
            {
                // myConn is null only if it was never created; otherwise Close runs whether the
                // read succeeded or failed.
                if (myConn != null)
                {
                    myConn.Close();
                }
            }
        }

    }
}
