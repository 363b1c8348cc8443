/*
 * Reads LED cabinet correction data from password-protected SQLite files and from Access (Jet OLE
 * DB) files through DbHelperFactory, returning a status enum and passing results back through out
 * parameters. Each method builds its own connection string or takes one from the caller, and the
 * methods keep no shared state between calls. The main path is ReadCabinetCoefficients_sqlLite:
 * GetCabinetInfo_sqlLite bounds the requested pixel region, the matching Coefficients rows are
 * read, ReadConfig_sqlLite chooses the decoding variant, and each pixel's nine values are decoded
 * through DeEncryptionCoefByOffset, DeEncryptionCoef and DeEncryption8B10B. The LoadDatabase
 * methods read ScreenInfo, and the cabinet variants may also call GetAllCabinet and
 * ReadCabMeasValues for one completed cabinet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Nova.Database;
using System.Data.OleDb;
using Nova.Correct.Application;
using Lx.CSharp.Common.Other.Enum;
using Lx.CSharp.Common.Database;
using MatrixEx;
using System.Windows.Forms;
using Nova.Lct.Framework.Common;
using Nova.Lct.Framework.Common.Log;
using System.Data.Common;
using System.Drawing;
using DbType = Lx.CSharp.Common.Other.Enum.DbType;
namespace Nova.Lct.DataManager
{
    /// <summary>
    /// Exposes only static methods. Status comes back as CabinetDBOperateResType or
    /// DBOperationType, with data in out parameters. The exceptions are the file-path name-list
    /// reader, which returns a list or null, and the decoding helpers, which return their results
    /// directly.
    /// </summary>
    public class CorrectionDataManagerApiLayer
    {
        /// <summary>
        /// Returns the names of CabinetCatalog rows whose IsCorrectCompleted column holds the text
        /// 'true', reading the SQLite file at filePath with the given password. It returns null,
        /// not an empty list, both when no row matches and when an exception is raised (the
        /// exception is logged), so callers must check for null. The overload that takes a
        /// connection string reports these same cases through a status instead.
        /// </summary>
        public static List<string> GetCorrectedCabNameList_sqlLite(string filePath, string dataBasePassWord)
        {
            #region 本地sqlLite数据库校正数据处理             
            // Declared outside the try so the finally block can close whatever reader was opened,
            // on every exit path.
            DbDataReader myReader = null;
            try
            {
                //sqlLite数据库处理
                string cmdText = "select CabinetName from CabinetCatalog where IsCorrectCompleted = 'true'";
                // The same SQLite connection string layout is used by every file-path method here;
                // filePath and dataBasePassWord are inserted exactly as given.
                string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", filePath, dataBasePassWord);
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);

                // HasRows is tested before binding, so an empty result returns null straight away;
                // the finally block still closes the reader.
                if (!myReader.HasRows)
                {
                    return null;
                }

                // Setting the reader as DataSource makes BindingSource enumerate it once into its
                // List of DbDataRecord items, giving indexed access to every row; after this the
                // reader itself has been read to the end.
                BindingSource bs = new BindingSource();
                bs.DataSource = myReader;

                int CabinetCnt = bs.List.Count;
                List<string> completedCcabinetNameList = new List<string>();
                for (int i = 0; i < CabinetCnt; i++)
                {
                    // Each bound item is a record snapshot, so the value is fetched by the ordinal
                    // of the CabinetName column rather than from the reader.
                    DbDataRecord dr = (DbDataRecord)bs.List[i];
                    completedCcabinetNameList.Add(dr.GetValue(dr.GetOrdinal("CabinetName")).ToString());
                }
                // The finally block repeats this close on every exit path, including this
                // successful one.
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }

                return completedCcabinetNameList;
            }
            catch (Exception ee)
            {
                // Logs the full exception text, including the stack trace, tagged with the app
                // domain name, then reports failure as null, the same as the no-rows case.
                Log.LogError(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:CabinetSqliteHandler--GetCorrectedCabNameList--ERROR!!" + ee.ToString());
                return null;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            #endregion
        }

        /// <summary>
        /// Looks up one cabinet's CabinetCatalog row by name and copies its completion flag,
        /// finished ratio, pixel size, correction time and software version into the out
        /// parameters. Defaults are assigned first so every out value is set on every path. If no
        /// row matches, the loop body never runs and CABINET_SUCCESS is still returned with the
        /// defaults; if several rows match, the last one read wins.
        /// </summary>
        public static CabinetDBOperateResType GetCabinetInfo_sqlLite(string filePath, string dataBasePassWord, string CabinetName,
            out bool bCoefCompleted, out double CoefFinishedRatio, out Int64 PixCols, out Int64 PixRows, out DateTime CorrectTime, out string SoftwareVer)
        {
            bCoefCompleted = false;
            CoefFinishedRatio = 0;
            PixCols = -1;
            PixRows = -1;
            CorrectTime = DateTime.Now;
            SoftwareVer = "";

            // A blank or whitespace-only name is rejected before any database access; a null name
            // would throw NullReferenceException here, outside the try.
            if (CabinetName.Trim() == String.Empty)
            { return CabinetDBOperateResType.CABINET_INVALID_PARAMETER; }
            #region 本地sqlLite数据库校正数据处理             
            DbDataReader myReader = null;
            try
            {
                //sqlLite数据库处理
                string cmdText = "select * from CabinetCatalog where CabinetName = '" + CabinetName.Replace("'", "''") + "'";
                // The name was embedded in the query with each single quote doubled so it stays
                // inside the SQL literal, e.g. Cab'1 becomes Cab''1.
                string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", filePath, dataBasePassWord);
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);
                while (myReader.Read())
                {
                    // Convert.ToBoolean on text accepts only True or False in any letter case. Any
                    // other text, or a non-numeric ratio or size, raises FormatException and the
                    // method returns CABINET_READSCREENINFO_FAIL.
                    bCoefCompleted = Convert.ToBoolean(myReader["IsCorrectCompleted"].ToString());
                    CoefFinishedRatio = Convert.ToDouble(myReader["CoefFinishedRatio"].ToString());
                    PixCols = Convert.ToInt64(myReader["CabinetPixCols"].ToString());
                    PixRows = Convert.ToInt64(myReader["CabinetPixRows"].ToString());
                    CorrectTime = Convert.ToDateTime(myReader["CorrectTime"]);
                    SoftwareVer = myReader["SoftwareVer"].ToString();
                }

                // Also reached when no row matched; a missing cabinet can then be recognised only
                // by PixCols and PixRows still being -1.
                return CabinetDBOperateResType.CABINET_SUCCESS;
            }
            catch (Exception ee)
            {
                // Only ee.Message is logged here, unlike the name-list reader, which logs the
                // whole exception.
                Log.LogError(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:CabinetSqliteHandler--GetCabinetInfo--ERROR!!" + ee.Message);
                return CabinetDBOperateResType.CABINET_READSCREENINFO_FAIL;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            #endregion
        }


        #region 数据库系数加密解密算法（2015.4.20更新）
        /// <summary>
        /// 解码8B10B编码，C#版本
        /// </summary>
        /// <param name="data"></param>
        public static int DeEncryption8B10B(int data)
        {
            // xValue keeps every bit from position 9 upward and yValue the low nine bits. The
            // result fits in 16 bits only while data is below 2^18, because only then does xValue
            // >> 1 stay under 256.
            int xValue = data >> 9;     //取出高7位   
            int yValue = data & 511;    //取出低9位                  

            xValue = xValue >> 1;
            yValue = yValue >> 1;

            // Example: data = 2050 gives xValue 4 and yValue 2, halved to 2 and 1, so the result
            // is 2 * 256 + 1 = 513; the lowest bit of each part is dropped.
            return (xValue * 256 + yValue);
        }
        /// <summary>
        /// 软件读取config文件，配置参数，如伽马矫正1还是2
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="dataBasePassWord"></param>
        /// <param name="dicConfig"></param>
        /// <returns></returns>
        public static CabinetDBOperateResType ReadConfig_sqlLite(string filePath,  string dataBasePassWord, out Dictionary<string, string> dicConfig)
        {
            #region 参数初始化
            // Loads every row of the config table into a ConfigName-to-ConfigValue dictionary.
            // There is no try block, so a failed connection or query, or a repeated ConfigName
            // (Dictionary.Add throws ArgumentException on a duplicate key), escapes to the caller.
            // Otherwise it returns CABINET_SUCCESS, even when the table is empty and the
            // dictionary stays empty.
            dicConfig = new Dictionary<string, string>();
            #endregion
            #region sqlLite数据库校正数据处理
            string cmdText = "select * from config";
            string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", filePath, dataBasePassWord);

            //sqlLite中读取数据库定标信息
            DataTable dtInfo = DbHelperFactory.GetDb(DbType.SQLite).GetDataTable(sqlConnstring, cmdText);
            if (dtInfo.Rows.Count > 0)
            {
                for (int i = 0; i < dtInfo.Rows.Count; i++)
                {
                    // Both columns are stored as text; a DBNull cell becomes an empty string
                    // through ToString.
                    dicConfig.Add(dtInfo.Rows[i]["ConfigName"].ToString(), dtInfo.Rows[i]["ConfigValue"].ToString());
                }
            }

            return CabinetDBOperateResType.CABINET_SUCCESS;
            #endregion
        }


        /// <summary>
        /// 解码64/96字节
        /// </summary>
        /// <param name="coefs"></param>
        /// <param name="isNewEncryption"></param>
        /// <returns></returns>
        public static int[] DeEncryptionCoef(int[] coefs,bool isNewEncryption)
        {
            // Unmasks one pixel's nine coefficients. Each value is XORed with 3099, the three
            // diagonal entries then have 1503 subtracted, and when isNewEncryption is set every
            // entry also goes through DeEncryption8B10B. coefs is read as a row-major 3x3 matrix:
            // elements past the ninth are ignored, and an array shorter than nine throws
            // IndexOutOfRangeException.
            uint maxCoef10 = 3099;
            MatrixOperation matrixOperation = new MatrixOperation();
            Matrix matrix = new Matrix(3, 3);

            // Example for an off-diagonal entry: a stored 3100 XOR 3099 gives 7, which is kept as
            // is unless the 8B10B step follows.
            matrix[0, 0] = coefs[0] ^ maxCoef10;
            matrix[0, 1] = coefs[1] ^ maxCoef10;
            matrix[0, 2] = coefs[2] ^ maxCoef10;
            matrix[1, 0] = coefs[3] ^ maxCoef10;
            matrix[1, 1] = coefs[4] ^ maxCoef10;
            matrix[1, 2] = coefs[5] ^ maxCoef10;
            matrix[2, 0] = coefs[6] ^ maxCoef10;
            matrix[2, 1] = coefs[7] ^ maxCoef10;
            matrix[2, 2] = coefs[8] ^ maxCoef10;

            Matrix result;
            // The diagonal offset is removed after the XOR and before the 8B10B step, and changing
            // that order would change every diagonal result. For example, a stored 2651 XORs to
            // 1600 and then becomes 97.
            matrix[0, 0] -= 1503;
            matrix[1, 1] -= 1503;
            matrix[2, 2] -= 1503;

            // The flag is true when the database's config table has an IsNewEncryption entry, as
            // read by ReadCabinetCoefficients_sqlLite.
            if (isNewEncryption)
            {
                matrix[0, 0] = DeEncryption8B10B((int)matrix[0, 0]);
                matrix[0, 1] = DeEncryption8B10B((int)matrix[0, 1]);
                matrix[0, 2] = DeEncryption8B10B((int)matrix[0, 2]);
                matrix[1, 0] = DeEncryption8B10B((int)matrix[1, 0]);
                matrix[1, 1] = DeEncryption8B10B((int)matrix[1, 1]);
                matrix[1, 2] = DeEncryption8B10B((int)matrix[1, 2]);
                matrix[2, 0] = DeEncryption8B10B((int)matrix[2, 0]);
                matrix[2, 1] = DeEncryption8B10B((int)matrix[2, 1]);
                matrix[2, 2] = DeEncryption8B10B((int)matrix[2, 2]);
            }



            // The output matrix comes from MatrixOperation.GetTransportMartrix applied to the
            // unmasked matrix. The input matrix is disposed once the output exists, and the output
            // is disposed after its nine values are copied out.
            result = matrixOperation.GetTransportMartrix(matrix);

            matrix.Dispose();
            // The (int) casts drop any fractional part toward zero, and the nine results are
            // returned in row-major order.
            int[] res = new int[9] { (int)result[0, 0], (int)result[0, 1], (int)result[0, 2], (int)result[1, 0], (int)result[1, 1], (int)result[1, 2], (int)result[2, 0], (int)result[2, 1], (int)result[2, 2] };
            result.Dispose();
            return res;

        }
        /// <summary>
        /// just decode the right pix  col<8  && row<8 
        /// </summary>
        /// <param name="cols"></param>
        /// <param name="rows"></param>
        /// <param name="offset"></param>
        /// <param name="coef"></param>
        /// <param name="isNewEncryption"></param>
        public static void DeEncryptionCoefByOffset(int cols, int rows, int offset, int[] coef, bool isNewEncryption)
        {
            // Decodes, in place, the nine values of coef that start at offset, but only for pixels
            // whose column and row both fall in the first eight of every sixteen. For example,
            // column 5, row 20 gives remainders 5 and 4, so that pixel is decoded, while column 9
            // is left unchanged. When a pixel qualifies, coef must hold at least offset + 9
            // elements; otherwise nothing is read.
            int[] coefs = new int[9];
            // cols and rows are absolute cabinet coordinates, so the 16-pixel pattern is aligned
            // to the cabinet origin, not to the requested region.
            if (cols % 16 < 8 && rows % 16 < 8)  //每个模组的左上角那个点的值才需要解码
            {
                coefs[0] = coef[offset];
                coefs[1] = coef[offset + 1];
                coefs[2] = coef[offset + 2];
                coefs[3] = coef[offset + 3];
                coefs[4] = coef[offset + 4];
                coefs[5] = coef[offset + 5];
                coefs[6] = coef[offset + 6];
                coefs[7] = coef[offset + 7];
                coefs[8] = coef[offset + 8];
                // The slice is copied out, decoded as a 3x3 matrix and written back to the same
                // nine positions.
                int[] res = DeEncryptionCoef(coefs, isNewEncryption);
                coef[offset] = res[0];
                coef[offset + 1] = res[1];
                coef[offset + 2] = res[2];
                coef[offset + 3] = res[3];
                coef[offset + 4] = res[4];
                coef[offset + 5] = res[5];
                coef[offset + 6] = res[6];
                coef[offset + 7] = res[7];
                coef[offset + 8] = res[8];
            }

        }
        /// <summary>
        /// 根据startX,startY,width,height读取指定区域的系数数据
        /// 如果没有数据,返回错误，并给出没有数据的点
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="dataBasePassWord"></param>
        /// <param name="cabinetName"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="coefArray"></param>
        /// <param name="emptyList"></param>
        /// <returns></returns>
        public static CabinetDBOperateResType ReadCabinetCoefficients_sqlLite(string filePath, 
            string dataBasePassWord, string cabinetName, Int64 startX, Int64 startY, Int64 width, Int64 height, out UInt16[] coefArray, out List<System.Drawing.Point> emptyList)
        {

            #region 参数初始化
            // Reads the coefficients of a width x height block of one cabinet, starting at column
            // startX and row startY, into coefArray. The array holds nine UInt16 values per pixel,
            // in row-major pixel order. Pixels missing from the database are listed in emptyList
            // and yield CABINET_READ_COEFDATAMISS, with coefArray still filled. Too many rows
            // yields CABINET_READ_COEFDATAERROR, no rows yields CABINET_CONNECTDB_FAIL, and any
            // exception in the query section yields CABINET_READSCREENINFO_FAIL.
            coefArray = null;
            emptyList = new List<Point>();

            CabinetDBOperateResType cabinetDBOperateResType = CabinetDBOperateResType.CABINET_READSCREENINFO_FAIL;

            // A width or height below 1 makes the end coordinate smaller than the start: startX 5
            // with width 0 gives 5 > 4, so the call is rejected.
            if (startX > startX + width - 1 || startY > startY + height - 1 || cabinetName.Trim() == String.Empty)
            { return CabinetDBOperateResType.CABINET_INVALID_PARAMETER; }
            //读取校正模组的起始坐标点
            bool bCoefCompleted;
            double CoefFinishedRatio;
            Int64 PixCols, PixRows;
            DateTime CorrectTime;
            
            string SoftwareVer;
            // The cabinet size comes from the catalog. If no catalog row matches, PixCols and
            // PixRows stay -1, and the bound check below rejects any region starting at 0 or
            // above, since 0 + 1 - 1 > -2.
            cabinetDBOperateResType = GetCabinetInfo_sqlLite(filePath, dataBasePassWord, cabinetName,
                 out bCoefCompleted, out CoefFinishedRatio, out PixCols, out PixRows, out CorrectTime, out SoftwareVer);
            // Any failure from the catalog lookup is passed straight back, with coefArray still
            // null.
            if (cabinetDBOperateResType != CabinetDBOperateResType.CABINET_SUCCESS)
            {
                return cabinetDBOperateResType;
            }

            //校验用户选择的模组位置是否有超出已校正模组大小的选择
            if (cabinetDBOperateResType == CabinetDBOperateResType.CABINET_SUCCESS)
            {
                // The region must end inside the cabinet. With PixCols 64, startX 60 and width 5
                // ends at column 64 > 63 and is rejected, while width 4 ends at 63 and passes.
                if (startX + width - 1 > PixCols - 1 || startY + height - 1 > PixRows - 1)
                {
                    return CabinetDBOperateResType.CABINET_INVALID_PARAMETER;
                }
            }
            #endregion

            #region sqlLite数据库校正数据处理
            DbDataReader myReader = null;
            try
            {

                //根据起始坐标校验有没有取出全部数据
                //起始坐标转换,两组比较
                Int64 endRow = startY + height - 1;
                Int64 startRow = startY;                    //包含首行
                Int64 endCol = startX + width - 1;
                Int64 startCol = startX;                    //包含首列
                int[] codeArray = null;
                //读取指定区域的数据
                Int64 ROW_COUNT = endRow - startRow + 1;
                // Worked example used below: startX 10, startY 20, width 4, height 3 give rows
                // 20..22 and columns 10..13. That is ROW_COUNT 3, COL_COUNT 4, 12 pixels and a
                // 108-element codeArray.
                Int64 COL_COUNT = endCol - startCol + 1;
                Int64 criteriaTotalCnt_ScreenPart = ROW_COUNT * COL_COUNT;                             //判断读取的数据是否完整，取出来的点要一样多
                // A new int array is zero-filled, so pixels that never receive a record keep nine
                // zeros before decoding.
                codeArray = new int[criteriaTotalCnt_ScreenPart * 9];                             //一个点9个系数，codeArray里面放的是每一个点的系数对应的二进制串        

                //sqlLite数据库处理
                string cmdText = "select * from Coefficients where  PixelRow >=" + startRow.ToString()
                    + " and  PixelRow <=" + endRow.ToString()
                    + " and PixelCol >=" + startCol.ToString()
                    + " and PixelCol <= " + endCol.ToString()
                    + " and CabinetName = '" + cabinetName.Replace("'", "''") + "'";
                string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", filePath, dataBasePassWord);

                // The query bounds are inclusive on both ends and set no ordering. Each record's
                // place in the output is therefore fixed from its own PixelRow and PixelCol, not
                // from the order rows arrive in.
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);

                // No matching rows is reported as CABINET_CONNECTDB_FAIL, the same status as a
                // connection problem, and coefArray stays null.
                if (!myReader.HasRows)
                {
                    return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                }

                // Binding drains the reader into a list of DbDataRecord items, so records can be
                // revisited by position in the loops below.
                BindingSource bs = new BindingSource();
                bs.DataSource = myReader;

                int PixCoefCnt = bs.List.Count;
                // Guards bs.List[0] below, which needs at least one record.
                if (PixCoefCnt == 0)
                {
                    return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                }
                    
                // Column ordinals are looked up once from the first record and reused for every
                // record, since all rows of one query share the same columns.
                DbDataRecord dr = (DbDataRecord)bs.List[0];
                int colIndex = dr.GetOrdinal("PixelCol");
                int rowIndex = dr.GetOrdinal("PixelRow");

                // The nine coefficient columns are read in the order x1, x5, x9, x2, x6, x10, x4,
                // x7, x11. The three rows of each pixel's 3x3 matrix are therefore x1 x5 x9, then
                // x2 x6 x10, then x4 x7 x11.
                int index_x1 = dr.GetOrdinal("x1");
                int index_x5 = dr.GetOrdinal("x5");
                int index_x9 = dr.GetOrdinal("x9");
                int index_x2 = dr.GetOrdinal("x2");
                int index_x6 = dr.GetOrdinal("x6");
                int index_x10 = dr.GetOrdinal("x10");
                int index_x4 = dr.GetOrdinal("x4");
                int index_x7 = dr.GetOrdinal("x7");
                int index_x11 = dr.GetOrdinal("x11");

                // Fewer records than pixels is logged and kept as CABINET_READ_COEFDATAMISS, but
                // reading continues so the pixels that are present are still returned.
                if (PixCoefCnt < criteriaTotalCnt_ScreenPart)//校验取出来的点的数量,Log
                {
                    Log.LogError(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:CabinetSqliteHandler--ReadCoefficients-数据库信息缺失!");
                    cabinetDBOperateResType = CabinetDBOperateResType.CABINET_READ_COEFDATAMISS;
                }
                // More records than pixels, which within this region means several rows for some
                // pixel, stops the read with CABINET_READ_COEFDATAERROR before any data is copied.
                if (PixCoefCnt > criteriaTotalCnt_ScreenPart)//校验取出来的点的数量,Log
                {
                    Log.LogError(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:CabinetSqliteHandler--ReadCoefficients-数据库信息错误!");
                    return CabinetDBOperateResType.CABINET_READ_COEFDATAERROR;
                }
                        // arrayIndex maps each pixel's offset in the region to the position of its
                        // record in bs.List. Unfilled slots keep the default 0, which is also the
                        // real position of the first record.
                        int[] arrayIndex = new int[criteriaTotalCnt_ScreenPart];
                    for (int i = 0; i < PixCoefCnt; i++)
                    {

                        dr = (DbDataRecord)bs.List[i];
                        long PixCol = Convert.ToInt64(dr.GetValue(colIndex));
                        // The offset is (row - startRow) * COL_COUNT + (col - startCol); in the
                        // example, row 21, column 12 gives 1 * 4 + 2 = 6. The upper-bound test
                        // skips offsets of 12 or more, and if two records share a pixel the later
                        // one wins.
                        long calIndex = (Convert.ToInt64(dr.GetValue(rowIndex)) - startRow) * COL_COUNT + PixCol - startCol;
                        if (calIndex < criteriaTotalCnt_ScreenPart)
                        {
                            arrayIndex[calIndex] = i;
                        }

                    }
                    // Missing-pixel scan, run only when records fell short: every slot still
                    // holding 0 is reported and marked -1 so the copy loop leaves it at zero.
                    if (cabinetDBOperateResType == CabinetDBOperateResType.CABINET_READ_COEFDATAMISS)//统计没有数据的点
                    {
                        int row = 0, col = 0;
                        dr = (DbDataRecord)bs.List[0];//安全
                        long PixCol = Convert.ToInt64(dr.GetValue(colIndex));
                        // fixCalIndex is the slot that record 0 itself was stored in, so its 0 is
                        // a real reference. Excluding it keeps that pixel from being reported as
                        // missing.
                        long fixCalIndex = (Convert.ToInt64(dr.GetValue(rowIndex)) - startRow) * COL_COUNT + PixCol - startCol;
                        for (int i = 0; i < criteriaTotalCnt_ScreenPart; i++)
                        {

                            if (arrayIndex[i] == 0)
                            {
                                // The slot offset is turned back into absolute coordinates. Offset
                                // 7 in the example gives row 7 / 4 = 1 and column 7 % 4 = 3, so
                                // the point is (13, 21), with X as column and Y as row.
                                row = i / (int)COL_COUNT;
                                col = i % (int)COL_COUNT;
                                row += (int)startRow;
                                col += (int)startCol;
                                if (i != fixCalIndex)
                                {
                                    emptyList.Add(new Point(col, row));
                                    arrayIndex[i] = -1;//继续读取下面的可用数据
                                }

                            }

                        }
                    }
                    // Only the presence of an IsNewEncryption key matters, not its value.
                    // ReadConfig_sqlLite either returns success or throws, and a throw lands in
                    // the catch below.
                    bool isNewEncryption = false;
                    Dictionary<string, string> dicConfig;
                    if (ReadConfig_sqlLite(filePath, dataBasePassWord, out dicConfig) == CabinetDBOperateResType.CABINET_SUCCESS)
                    {
                        if (dicConfig.ContainsKey("IsNewEncryption"))
                        {
                            isNewEncryption = true;
                        }

                    }
                    int codeIndex = 0;//codeArray只放可用数据
                    int arrayIndexTemp = 0;//临时数据
                    for (int i = 0; i < ROW_COUNT; i++)//先行后列
                    {
                        for (int j = 0; j < COL_COUNT; j++)
                        {
                            // codeIndex is the first of the pixel's nine slots: example offset 6
                            // starts at 54. It is computed before the -1 test so the decode call
                            // below always targets this pixel's slots.
                            codeIndex = (int)(i * COL_COUNT + j) * 9;
                            arrayIndexTemp = arrayIndex[i * (int)COL_COUNT + j];
                            // Slots are -1 only after the missing-pixel scan; those keep their
                            // zeros but still pass through the decode call.
                            if (arrayIndexTemp != -1)
                            {
                                // Values are parsed from text with Int32.Parse, so a null or
                                // non-integer cell raises FormatException and the whole read fails
                                // with CABINET_READSCREENINFO_FAIL.
                                dr = (DbDataRecord)bs.List[arrayIndexTemp];
                                //用索引值索引数据，效率最高

                                codeArray[codeIndex] = Int32.Parse(dr.GetValue(index_x1).ToString());
                                codeArray[codeIndex + 1] = Int32.Parse(dr.GetValue(index_x5).ToString());
                                codeArray[codeIndex + 2] = Int32.Parse(dr.GetValue(index_x9).ToString());
                                codeArray[codeIndex + 3] = Int32.Parse(dr.GetValue(index_x2).ToString());
                                codeArray[codeIndex + 4] = Int32.Parse(dr.GetValue(index_x6).ToString());
                                codeArray[codeIndex + 5] = Int32.Parse(dr.GetValue(index_x10).ToString());
                                codeArray[codeIndex + 6] = Int32.Parse(dr.GetValue(index_x4).ToString());
                                codeArray[codeIndex + 7] = Int32.Parse(dr.GetValue(index_x7).ToString());
                                codeArray[codeIndex + 8] = Int32.Parse(dr.GetValue(index_x11).ToString());

                            }
                            //无条件需要解码 
                            DeEncryptionCoefByOffset((int)startCol + j, (int)startRow + i, codeIndex, codeArray, isNewEncryption);


                        }
                    }
                    //将数据拷贝给数组对象
                    UInt16[] coefArraytemp = new UInt16[codeArray.Length];
                    // Each int is narrowed to UInt16. Under the default unchecked context, values
                    // outside 0..65535 keep only their low 16 bits, e.g. 65537 becomes 1.
                    for (int i = 0; i < coefArraytemp.Length; i++)
                    {
                        coefArraytemp[i] = (UInt16)codeArray[i];
                    }

                    // coefArray was set to null at the start, so a new array of the same length is
                    // allocated here and the decoded values are copied into it.
                    if (coefArray == null || coefArray.Length != coefArraytemp.Length)
                    {
                        coefArray = null;
                        coefArray = new UInt16[coefArraytemp.Length];
                    }
                    coefArraytemp.CopyTo(coefArray, 0);
                    codeArray = null;
                    coefArraytemp = null;

                // A missing-data status set earlier is kept to the end; otherwise the read is
                // reported as CABINET_SUCCESS.
                if (cabinetDBOperateResType != CabinetDBOperateResType.CABINET_READ_COEFDATAMISS)
                {
                    cabinetDBOperateResType = CabinetDBOperateResType.CABINET_SUCCESS;
                }
            }
            catch (Exception ee)
            {
                // Exceptions from parsing, decoding or reading the config all land here and
                // replace any earlier status with CABINET_READSCREENINFO_FAIL.
                Log.LogError(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:CabinetSqliteHandler--ReadCoefficients--ERROR!!" + ee.ToString());
                return CabinetDBOperateResType.CABINET_READSCREENINFO_FAIL;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            #endregion
            return cabinetDBOperateResType;
        }
        #endregion
        /// <summary>
        /// Reads the ScreenInfo header of a database file. DbType.ACCESS goes to the Jet OLE DB
        /// reader and every other DbType goes to the SQLite reader. The status is returned
        /// unchanged either way, so the early return and the final return give the same value.
        /// </summary>
        public static DBOperationType LoadDatabase(DbType dbType, string DatabasePath, string Password,
                    out string Description, out Int64 PixelCols, out Int64 PixelRows, out AccessDatabaseType DBType)
        {
            DBOperationType result;
            if (dbType == DbType.ACCESS)
                result = LoadDatabaseCheck_Access(DatabasePath, Password, out Description, out PixelCols, out PixelRows, out DBType);
            else
                result = LoadDatabaseCheck_SqlLite(DatabasePath, Password, out Description, out PixelCols, out PixelRows, out DBType);

            if (result != DBOperationType.DB_OPERATION_SUCCEED)
                return result;

            return DBOperationType.DB_OPERATION_SUCCEED;
        }

        /// <summary>
        /// Reads the first ScreenInfo row of an Access file through Jet OLE DB 4.0 with engine type
        /// 5. Defaults are set first. A table with no rows, or a field that fails to parse, gives
        /// DB_OPERATION_FAILED. Only the parsing is inside try, so an exception from opening the
        /// file or running the query reaches the caller.
        /// </summary>
        private static DBOperationType LoadDatabaseCheck_Access(string DatabasePath, string Password,
                    out string Description, out Int64 PixelCols, out Int64 PixelRows, out AccessDatabaseType DBType)
        {

            Description = string.Empty;
            PixelCols = -1;
            PixelRows = -1;
            DBType = AccessDatabaseType.SMART;
            string cmdText = "select * from ScreenInfo";
            string sqlConnstring;

            // An exactly empty password leaves the Jet database password clause out of the
            // connection string; LoadDatabase_CabinetAccess trims the password first, this method
            // does not.
            if (Password == string.Empty)
            {
                sqlConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DatabasePath + ";Jet OLEDB:Engine Type=5";
            }
            else
            {
                sqlConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DatabasePath + ";Jet OLEDB:Database password=" + Password + ";Jet OLEDB:Engine Type=5";
            }
            using (OleDbDataReader odr = DbHelperFactory.GetDb(DbType.ACCESS).ExecuteReader(sqlConnstring, CommandType.Text, cmdText) as OleDbDataReader)
            {
                if (!odr.HasRows)
                {
                    return DBOperationType.DB_OPERATION_FAILED;
                }

                try
                {
                    if (odr.Read())
                    {
                        Description = odr["Description"].ToString();
                        PixelCols = Int64.Parse(odr["PixelCols"].ToString());
                        PixelRows = Int64.Parse(odr["PixelRows"].ToString());
                        // The DBType text must name an AccessDatabaseType member or its numeric
                        // value; Enum.Parse here is case-sensitive, and any other text fails the
                        // load.
                        DBType = (AccessDatabaseType)Enum.Parse(typeof(AccessDatabaseType), odr["DBType"].ToString());
                    }
                }
                catch
                {
                    return DBOperationType.DB_OPERATION_FAILED;
                }
            }

            return DBOperationType.DB_OPERATION_SUCCEED;
        }

        /// <summary>
        /// Same header read for a SQLite file, but every ScreenInfo row is visited, so the last
        /// row's values are kept. Every exception, including one from opening the file, becomes
        /// DB_OPERATION_FAILED.
        /// </summary>
        private static DBOperationType LoadDatabaseCheck_SqlLite(string DatabasePath, string Password,
            out string Description, out Int64 PixelCols, out Int64 PixelRows, out AccessDatabaseType DBType)
        {
            Description = string.Empty;
            PixelCols = -1;
            PixelRows = -1;
            DBType = AccessDatabaseType.SMART;
            DbDataReader myReader = null;

            try
            {
                string cmdText = "select * from ScreenInfo";
                string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", DatabasePath, Password);
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);
                if (!myReader.HasRows)
                {
                    // An empty ScreenInfo table counts as failure, with the defaults left in
                    // place.
                    return DBOperationType.DB_OPERATION_FAILED;
                }
                while (myReader.Read())
                {
                    Description = myReader["Description"].ToString();
                    PixelCols = Int64.Parse(myReader["PixelCols"].ToString());
                    PixelRows = Int64.Parse(myReader["PixelRows"].ToString());
                    DBType = (AccessDatabaseType)Enum.Parse(typeof(AccessDatabaseType), myReader["DBType"].ToString());
                }
            }
            catch (Exception)
            {
                return DBOperationType.DB_OPERATION_FAILED;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            return DBOperationType.DB_OPERATION_SUCCEED;
        }


        /// <summary>
        /// Returns false for every coefficient type and path, without opening any database.
        /// </summary>
        public static bool ValidateCoefTypeExist_FullScreenAccess(CoefType dataType,string DatabasePath, string Password)
        {
            return false;
        }
        /// <summary>
        /// Same constant false for the cabinet Access variant; the arguments are not used.
        /// </summary>
        public static bool ValidateCoefTypeExist_CabinetAccess(CoefType dataType, string DatabasePath, string Password)
        {
            return false;
        }

        /// <summary>
        /// Looks in the SQLite schema's table list for the table that holds the given coefficient
        /// type. Only CoefType.LowLumCoef is mapped, to CoefficientsLowLum. Row fields 3 and 2 are
        /// compared with TABLE and with the wanted name, and the method returns true on the first
        /// row matching both.
        /// </summary>
        public static bool ValidateCoefTypeExist_FullScreenSqlLite(CoefType dataType, string DatabasePath, string Password)
        {
            string tableName = "";
            if (dataType == CoefType.LowLumCoef)
                tableName = "CoefficientsLowLum";
            string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", DatabasePath, Password);
            DataTable dt = DbHelperFactory.GetDb(DbType.SQLite).GetSchema(sqlConnstring, "TABLES");
            foreach (DataRow row in dt.Rows)
            {
                // Lower-casing both sides makes each comparison ignore letter case; rows whose
                // type text is not TABLE are skipped.
                if (row[3].ToString().ToLower() == ("TABLE".ToLower()))
                {
                    if (row[2].ToString().ToLower().Equals(tableName.ToLower()))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Performs the same check as ValidateCoefTypeExist_FullScreenSqlLite, line for line; only
        /// the method name differs.
        /// </summary>
        public static bool ValidateCoefTypeExist_CabinetSqlLite(CoefType dataType, string DatabasePath, string Password)
        {
            string tableName = "";
            if (dataType == CoefType.LowLumCoef)
                tableName = "CoefficientsLowLum";
            string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", DatabasePath, Password);
            DataTable dt = DbHelperFactory.GetDb(DbType.SQLite).GetSchema(sqlConnstring, "TABLES");
            foreach (DataRow row in dt.Rows)
            {
                if (row[3].ToString().ToLower() == ("TABLE".ToLower()))
                {
                    if (row[2].ToString().ToLower().Equals(tableName.ToLower()))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the first ScreenInfo row of an Access cabinet database, like
        /// LoadDatabaseCheck_Access, but starts the sizes at 0 and reports CabinetDBOperateResType
        /// values. When the IsFull field is absent or unparsable, it also fetches the completed
        /// cabinets and reads the first one's measured values. It sets the local isFull to No if
        /// that read returns CABINET_CONNECTDB_FAIL.
        /// </summary>
        public static CabinetDBOperateResType LoadDatabase_CabinetAccess(string DatabasePath, string Password,
                   out string Description, out Int64 PixelCols, out Int64 PixelRows, out AccessDatabaseType DBType)
        {

            Description = string.Empty;
            PixelCols = 0;
            PixelRows = 0;
            DBType = AccessDatabaseType.SMART;
            IsFull isFull = IsFull.UnDefined;

            string cmdText = "select * from ScreenInfo";
            string sqlConnstring;

            // The password is trimmed before the empty test, so an all-blank password also omits
            // the password clause.
            if (Password.Trim() == String.Empty)
            {
                sqlConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DatabasePath + ";Jet OLEDB:Engine Type=5";
            }
            else
            {
                sqlConnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DatabasePath + ";Jet OLEDB:Database password=" + Password + ";Jet OLEDB:Engine Type=5";
            }


            using (OleDbDataReader odr = DbHelperFactory.GetDb(DbType.ACCESS).ExecuteReader(sqlConnstring, CommandType.Text, cmdText) as OleDbDataReader)
            {
                if (!odr.HasRows)
                {
                    return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                }

                try
                {
                    if (odr.Read())
                    {
                        Description = odr["Description"].ToString();
                        PixelCols = Int64.Parse(odr["PixelCols"].ToString());
                        PixelRows = Int64.Parse(odr["PixelRows"].ToString());
                        DBType = (AccessDatabaseType)Enum.Parse(typeof(AccessDatabaseType), odr["DBType"].ToString());
                        // A failed IsFull parse is swallowed and leaves IsFull.UnDefined, which
                        // triggers the measurement lookup below.
                        try
                        {
                            isFull = (IsFull)Enum.Parse(typeof(IsFull), odr["IsFull"].ToString());
                        }
                        catch
                        { }


                        if(isFull==IsFull.UnDefined)
                        {
                            List<CainetCorrectInfo> completedCabinetNames;
                            // The same connection string serves the catalog and measurement
                            // queries; an exception from either is caught by the outer handler and
                            // reported as CABINET_CONNECTDB_FAIL.
                            GetAllCabinetAccess(sqlConnstring, out completedCabinetNames);
                            // GetAllCabinetAccess assigns a new list before querying, so only the
                            // count matters here. The first completed cabinet stands in for the
                            // whole database.
                            if (completedCabinetNames.Count!=0&&completedCabinetNames!=null)
                            {
                                CIE_XYZ RLed, GLed, BLed;
                                CorrectModeType CorrectMode;
                                if(ReadCabMeasValuesAccess(sqlConnstring,completedCabinetNames[0].CabinetName,out RLed, out GLed, out BLed, out CorrectMode)==CabinetDBOperateResType.CABINET_CONNECTDB_FAIL)
                                {
                                    isFull=IsFull.No;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                }
            }

            return CabinetDBOperateResType.CABINET_SUCCESS;
        }

        /// <summary>
        /// Lists every CabinetCatalog row whose IsCorrectCompleted text is 'true', with its trimmed
        /// name and pixel column and row counts. There is no try block, so connection, query or
        /// int.Parse failures reach the caller. On success it returns CABINET_SUCCESS, possibly
        /// with an empty list.
        /// </summary>
        public static CabinetDBOperateResType GetAllCabinetAccess(string sqlConnstring, out List<CainetCorrectInfo> cabinetNameList)
        {
            cabinetNameList = new List<CainetCorrectInfo>();
            string cmdText = "select * from cabinetcatalog where IsCorrectCompleted='true'";
            using (OleDbDataReader odr = DbHelperFactory.GetDb(DbType.ACCESS).ExecuteReader(sqlConnstring, CommandType.Text, cmdText) as OleDbDataReader)
            {
                while (odr.Read())
                {
                    CainetCorrectInfo cabinetTemp = new CainetCorrectInfo();
                    cabinetTemp.CabinetName = odr["cabinetname"].ToString().Trim();
                    cabinetTemp.Cols = int.Parse(odr["cabinetpixcols"].ToString());
                    cabinetTemp.Rows = int.Parse(odr["cabinetpixrows"].ToString());
                    cabinetNameList.Add(cabinetTemp);
                }
            }

            return CabinetDBOperateResType.CABINET_SUCCESS;
        }

        /// <summary>
        /// Reads the CabMeasValues rows of one cabinet from an Access database and assigns rows 0,
        /// 1 and 2 to red, green and blue in stored order; CorrectMode comes from the first row.
        /// Zero rows gives CABINET_CONNECTDB_FAIL and exactly three gives CABINET_SUCCESS. Any
        /// other count gives CABINET_READ_COEFDATAMISS without reading values, and a conversion
        /// error gives CABINET_READSCREENINFO_FAIL.
        /// </summary>
        public static CabinetDBOperateResType ReadCabMeasValuesAccess(string sqlConnstring, string CabinetName,
            out CIE_XYZ RLed, out CIE_XYZ GLed, out CIE_XYZ BLed, out CorrectModeType CorrectMode)
        {
            CIE_XYZ initCIE = new CIE_XYZ();
            initCIE.Cx = -1;
            initCIE.Cy = -1;
            initCIE.Lum = -1;
            RLed = initCIE;
            GLed = initCIE;
            BLed = initCIE;
            CorrectMode = CorrectModeType.Cabinet;

            if (CabinetName.Trim() == String.Empty)
            {
                return CabinetDBOperateResType.CABINET_INVALID_PARAMETER;
            }


            string cmdText = "select * from CabMeasValues where CabinetName = '" + CabinetName.Replace("'", "''") + "'";

            #region myDataReader - Access 没有数据库更新的时候使用读取数据库的索引中读取会出错！
            using (OleDbDataReader myReader = DbHelperFactory.GetDb(DbType.ACCESS).ExecuteReader(sqlConnstring, CommandType.Text, cmdText) as OleDbDataReader)
            {
                // The reader is copied into a DataSet first so the rows can be counted up front
                // and addressed by position. This copy sits outside the try, so its failures reach
                // the caller.
                DataSet dsCompleted = CommonHelper.ConvertDataReaderToDataSet(myReader);
                try
                {
                    switch (dsCompleted.Tables[0].Rows.Count)
                    {
                        case 0:
                            return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                        case 3:
                            RLed.Cx = Convert.ToDouble(dsCompleted.Tables[0].Rows[0]["Cx"].ToString());
                            RLed.Cy = Convert.ToDouble(dsCompleted.Tables[0].Rows[0]["Cy"].ToString());
                            RLed.Lum = Convert.ToDouble(dsCompleted.Tables[0].Rows[0]["Lum"].ToString());
                            CorrectMode = (CorrectModeType)Enum.Parse(typeof(CorrectModeType), dsCompleted.Tables[0].Rows[0]["CorrectMode"].ToString());

                            GLed.Cx = Convert.ToDouble(dsCompleted.Tables[0].Rows[1]["Cx"].ToString());
                            GLed.Cy = Convert.ToDouble(dsCompleted.Tables[0].Rows[1]["Cy"].ToString());
                            GLed.Lum = Convert.ToDouble(dsCompleted.Tables[0].Rows[1]["Lum"].ToString());

                            BLed.Cx = Convert.ToDouble(dsCompleted.Tables[0].Rows[2]["Cx"].ToString());
                            BLed.Cy = Convert.ToDouble(dsCompleted.Tables[0].Rows[2]["Cy"].ToString());
                            BLed.Lum = Convert.ToDouble(dsCompleted.Tables[0].Rows[2]["Lum"].ToString());
                            break;
                        default:
                            return CabinetDBOperateResType.CABINET_READ_COEFDATAMISS;
                    }
                }
                catch
                {
                    return CabinetDBOperateResType.CABINET_READSCREENINFO_FAIL;
                }
                finally
                {
                    // The DataSet is disposed on every exit, including the returns inside the
                    // switch.
                    dsCompleted.Dispose();
                }
            }
            #endregion
            return CabinetDBOperateResType.CABINET_SUCCESS;
        }


        /// <summary>
        /// SQLite counterpart of LoadDatabase_CabinetAccess. Every ScreenInfo row is read, so the
        /// last row's values remain. isFull keeps the last value that parsed. Any exception,
        /// including one from opening the file, gives CABINET_CONNECTDB_FAIL.
        /// </summary>
        public static CabinetDBOperateResType LoadDatabase_CabinetSqlLite(string DatabasePath, string Password,
           out string Description, out Int64 PixelCols, out Int64 PixelRows, out AccessDatabaseType DBType)
        {
            Description = string.Empty;
            PixelCols = 0;
            PixelRows = 0;
            DBType = AccessDatabaseType.SMART;

            IsFull isFull = IsFull.UnDefined;

            DbDataReader myReader = null;
            try
            {
                string cmdText = "select * from ScreenInfo";
                string sqlConnstring = string.Format("Data Source = {0};Version = 3;Password = {1}", DatabasePath, Password);
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);
                if (!myReader.HasRows)
                {
                    return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                }
                while (myReader.Read())
                {
                    Description = myReader["Description"].ToString();
                    PixelCols = Int64.Parse(myReader["PixelCols"].ToString());
                    PixelRows = Int64.Parse(myReader["PixelRows"].ToString());
                    DBType = (AccessDatabaseType)Enum.Parse(typeof(AccessDatabaseType), myReader["DBType"].ToString());
                    try
                    {
                        isFull = (IsFull)Enum.Parse(typeof(IsFull), myReader["IsFull"].ToString());
                    }
                    catch
                    { }
                }
                // GetAllCabinet and ReadCabMeasValues open their own readers from the same
                // connection string while this reader is still open; this one is closed only in
                // finally.
                if (isFull == IsFull.UnDefined)
                {
                    List<CainetCorrectInfo> completedCabinetNames;
                    GetAllCabinet(sqlConnstring, out completedCabinetNames);
                    if (completedCabinetNames.Count != 0 && completedCabinetNames != null)
                    {
                        CIE_XYZ RLed, GLed, BLed;
                        CorrectModeType CorrectMode;
                        if (ReadCabMeasValues(sqlConnstring, completedCabinetNames[0].CabinetName, out RLed, out GLed, out BLed, out CorrectMode) == CabinetDBOperateResType.CABINET_CONNECTDB_FAIL)
                        {
                            isFull = IsFull.No;
                        }
                    }
                }
            }
            catch
            {
                return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            return CabinetDBOperateResType.CABINET_SUCCESS;
        }

        /// <summary>
        /// SQLite counterpart of GetAllCabinetAccess. The reader is created before the try, so a
        /// failure to open it propagates without the finally block running. Failures while reading
        /// or parsing still close the reader before propagating.
        /// </summary>
        public static CabinetDBOperateResType GetAllCabinet(string sqlConnstring, out List<CainetCorrectInfo> cabinetNameList)
        {
            cabinetNameList = new List<CainetCorrectInfo>();
            string cmdText = "select * from cabinetcatalog where IsCorrectCompleted='true'";
            DbDataReader myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);
            try
            {
                while (myReader.Read())
                {
                    CainetCorrectInfo cabinetTemp = new CainetCorrectInfo();
                    cabinetTemp.CabinetName = myReader["cabinetname"].ToString().Trim();
                    cabinetTemp.Cols = int.Parse(myReader["cabinetpixcols"].ToString());
                    cabinetTemp.Rows = int.Parse(myReader["cabinetpixrows"].ToString());
                    cabinetNameList.Add(cabinetTemp);
                }
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            return CabinetDBOperateResType.CABINET_SUCCESS;
        }

        /// <summary>
        /// SQLite counterpart of ReadCabMeasValuesAccess. It streams the rows instead of building a
        /// DataSet, takes the first three as red, green and blue, and counts any further rows. A
        /// count other than 0 or 3 gives CABINET_READ_COEFDATAMISS, and fields already set from
        /// earlier rows are not reset before that status is returned.
        /// </summary>
        public static CabinetDBOperateResType ReadCabMeasValues(string sqlConnstring, string CabinetName,
           out CIE_XYZ RLed, out CIE_XYZ GLed, out CIE_XYZ BLed, out CorrectModeType CorrectMode)
        {
            CIE_XYZ initCIE = new CIE_XYZ();
            initCIE.Cx = -1;
            initCIE.Cy = -1;
            initCIE.Lum = -1;
            RLed = initCIE;
            GLed = initCIE;
            BLed = initCIE;
            CorrectMode = CorrectModeType.Cabinet;

            if (CabinetName.Trim() == String.Empty)
            {
                return CabinetDBOperateResType.CABINET_INVALID_PARAMETER;
            }

            DbDataReader myReader = null;
            string cmdText = "select * from CabMeasValues where CabinetName = '" + CabinetName.Replace("'", "''") + "'";

            try
            {
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);
                int cabMeasCount = 0;
                while (myReader.Read())
                {
                    #region R=0,G=1,B=2
                    // Colour is decided only by the order rows arrive in, since the query sets no
                    // ordering; CorrectMode is taken from the first row alone.
                    if (cabMeasCount == 0)
                    {
                        RLed.Cx = Convert.ToDouble(myReader["Cx"].ToString());
                        RLed.Cy = Convert.ToDouble(myReader["Cy"].ToString());
                        RLed.Lum = Convert.ToDouble(myReader["Lum"].ToString());
                        CorrectMode = (CorrectModeType)Enum.Parse(typeof(CorrectModeType), myReader["CorrectMode"].ToString());
                    }
                    if (cabMeasCount == 1)
                    {
                        GLed.Cx = Convert.ToDouble(myReader["Cx"].ToString());
                        GLed.Cy = Convert.ToDouble(myReader["Cy"].ToString());
                        GLed.Lum = Convert.ToDouble(myReader["Lum"].ToString());
                    }
                    if (cabMeasCount == 2)
                    {
                        BLed.Cx = Convert.ToDouble(myReader["Cx"].ToString());
                        BLed.Cy = Convert.ToDouble(myReader["Cy"].ToString());
                        BLed.Lum = Convert.ToDouble(myReader["Lum"].ToString());
                    }
                    #endregion
                    cabMeasCount++;
                }
                switch (cabMeasCount)
                {
                    case 0:
                        return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                    case 3:
                        break;
                    default:
                        return CabinetDBOperateResType.CABINET_READ_COEFDATAMISS;
                }
            }
            catch (Exception)
            {
                return CabinetDBOperateResType.CABINET_READSCREENINFO_FAIL;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            return CabinetDBOperateResType.CABINET_SUCCESS;
        }

        


        /// <summary>
        /// Access version of the completed-cabinet name list, using a caller-supplied connection
        /// string. It never returns null: when no row matches or any exception occurs, it returns
        /// CABINET_CONNECTDB_FAIL with an empty list.
        /// </summary>
        public static CabinetDBOperateResType GetCorrectedCabNameList_access(string sqlConnstring, out List<string> completedCcabinetNameList)
        {
            completedCcabinetNameList = new List<string>();
            string cmdText = "select CabinetName from CabinetCatalog where IsCorrectCompleted = 'true'";
            try
            {
                using (OleDbDataReader myReader = DbHelperFactory.GetDb(DbType.ACCESS).ExecuteReader(sqlConnstring, CommandType.Text, cmdText) as OleDbDataReader)
                {
                    // An empty result counts as a failure here, unlike GetAllCabinetAccess, which
                    // returns success with an empty list.
                    if (!myReader.HasRows)
                    {
                        return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                    }

                    BindingSource bs = new BindingSource();
                    bs.DataSource = myReader;

                    int CabinetCnt = bs.List.Count;
                    for (int i = 0; i < CabinetCnt; i++)
                    {
                        DbDataRecord dr = (DbDataRecord)bs.List[i];
                        completedCcabinetNameList.Add(dr.GetValue(dr.GetOrdinal("CabinetName")).ToString());
                    }
                }
                return CabinetDBOperateResType.CABINET_SUCCESS;
            }
            catch
            {
                return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
            }
        }

        /// <summary>
        /// Overload of the SQLite name-list reader that takes a full connection string and reports
        /// through a status. No matching rows, or any exception, gives CABINET_CONNECTDB_FAIL
        /// without logging. The list may already hold some names if the failure happens partway
        /// through the loop.
        /// </summary>
        public static CabinetDBOperateResType GetCorrectedCabNameList_sqlLite(string sqlConnstring, out List<string> completedCcabinetNameList)
        {
            #region 本地sqlLite数据库校正数据处理             
            completedCcabinetNameList = new List<string>();
            DbDataReader myReader = null;
            try
            {
                //sqlLite数据库处理
                string cmdText = "select CabinetName from CabinetCatalog where IsCorrectCompleted = 'true'";
                myReader = DbHelperFactory.GetDb(DbType.SQLite).ExecuteReader(sqlConnstring, CommandType.Text, cmdText);


                if (!myReader.HasRows)
                {
                    return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
                }

                // As in the other name-list readers, binding drains the reader into DbDataRecord
                // items so names can be read by index.
                BindingSource bs = new BindingSource();
                bs.DataSource = myReader;

                int CabinetCnt = bs.List.Count;

                for (int i = 0; i < CabinetCnt; i++)
                {
                    DbDataRecord dr = (DbDataRecord)bs.List[i];
                    completedCcabinetNameList.Add(dr.GetValue(dr.GetOrdinal("CabinetName")).ToString());
                }
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
                return CabinetDBOperateResType.CABINET_SUCCESS;
            }
            catch (Exception)
            {
                return CabinetDBOperateResType.CABINET_CONNECTDB_FAIL;
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                    myReader.Dispose();
                }
            }

            #endregion
        }
    }
}
