/*
 * Tests the correction data access layer on throwaway SQLite files. Each test builds one or more
 * fresh databases from the shared schema script, optionally followed by extra SQL, in a
 * per-instance temp folder that Dispose deletes. Some calls take a file path and password, others
 * a full connection string from ConnStr. Results are checked as result codes plus out values, and
 * -1 or empty values are expected wherever nothing was read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Nova.Correct.Application;
using Nova.Database;
using Nova.Lct.DataManager;
using Xunit;
using DbType = Lx.CSharp.Common.Other.Enum.DbType;

namespace Embedded.Tests.Parts
{
    /// <summary>
    /// CorrectionDataManagerApiLayer on SQLite files built in a temp folder from tests/Data/CorrectionDatabase/schema.sql.
    /// </summary>
    public class CorrectionDataManagerTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder for each test instance stops separate runs from sharing database
        /// files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CorrectionDatabase-" + Guid.NewGuid().ToString("N"));

        public CorrectionDataManagerTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Extra SQL is appended to the schema and run in the same command, so it can change or add
        /// rows after the schema has created them.
        /// </summary>
        private string CreateDb(string extraSql = "")
        {
            string path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".db");
            // The schema is read from the test output folder, so it has to be copied there with
            // the build.
            string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CorrectionDatabase", "schema.sql"));
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql + extraSql;
                command.ExecuteNonQuery();
            }
            return path;
        }

        private static string ConnStr(string path)
        {
            // Builds the connection string form expected by the methods that take no separate path
            // and password.
            return string.Format("Data Source = {0};Version = 3;Password = {1}", path, "");
        }

        [Fact]
        public void LoadDatabaseReadsScreenInfo()
        {
            string path = CreateDb();
            Assert.Equal(DBOperationType.DB_OPERATION_SUCCEED, CorrectionDataManagerApiLayer.LoadDatabase(DbType.SQLite, path, "",
                out string description, out long cols, out long rows, out AccessDatabaseType dbType));
            // One tuple comparison checks all four out values; they come from the screen info the
            // schema inserts.
            Assert.Equal(("Test screen", 32L, 16L, AccessDatabaseType.SMART), (description, cols, rows, dbType));
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.LoadDatabase_CabinetSqlLite(path, "",
                out description, out cols, out rows, out dbType));
            Assert.Equal(32L, cols);
        }

        [Fact]
        public void LoadDatabaseFailsWithoutScreenInfo()
        {
            // No schema is ever run for this path, so there is no screen info to read.
            string path = Path.Combine(_folder, "empty.db");
            Assert.Equal(DBOperationType.DB_OPERATION_FAILED, CorrectionDataManagerApiLayer.LoadDatabase(DbType.SQLite, path, "",
                out string description, out long cols, out long rows, out AccessDatabaseType dbType));
            // Columns fall back to -1 on failure.
            Assert.Equal(-1L, cols);
            // The cabinet variant reports the same failure as a connect failure code.
            Assert.Equal(CabinetDBOperateResType.CABINET_CONNECTDB_FAIL, CorrectionDataManagerApiLayer.LoadDatabase_CabinetSqlLite(path, "",
                out description, out cols, out rows, out dbType));
        }

        [Fact]
        public void CabinetListsHoldOnlyCompletedCabinets()
        {
            string path = CreateDb();
            // Only Cab1 is listed, although the schema also has Cab2, which the info test below
            // reads as not completed.
            Assert.Equal(new[] { "Cab1" }, CorrectionDataManagerApiLayer.GetCorrectedCabNameList_sqlLite(path, ""));
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.GetCorrectedCabNameList_sqlLite(ConnStr(path), out List<string> names));
            Assert.Equal(new[] { "Cab1" }, names);
            CorrectionDataManagerApiLayer.GetAllCabinet(ConnStr(path), out List<CainetCorrectInfo> cabinets);
            // The cabinet list holds Cab1 at 16 by 16 and nothing else, so the incomplete Cab2 (16
            // by 8) is left out here too.
            Assert.Equal(("Cab1", 16, 16), (cabinets[0].CabinetName, cabinets[0].Cols, cabinets[0].Rows));
            Assert.Single(cabinets);
        }

        [Fact]
        public void CompletedListsFailWhenNoCabinetIsCompleted()
        {
            // Marking every cabinet incomplete leaves nothing to list.
            string path = CreateDb("UPDATE CabinetCatalog SET IsCorrectCompleted = 'false';");
            Assert.Null(CorrectionDataManagerApiLayer.GetCorrectedCabNameList_sqlLite(path, ""));
            // The connection string form reports an empty result as a connect failure and gives an
            // empty list, while the path form returns null.
            Assert.Equal(CabinetDBOperateResType.CABINET_CONNECTDB_FAIL, CorrectionDataManagerApiLayer.GetCorrectedCabNameList_sqlLite(ConnStr(path), out List<string> names));
            Assert.Empty(names);
        }

        [Fact]
        public void CabinetInfoReadsRowOrKeepsDefaults()
        {
            string path = CreateDb();
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.GetCabinetInfo_sqlLite(path, "", "Cab2",
                out bool completed, out double ratio, out long cols, out long rows, out DateTime time, out string version));
            Assert.Equal((false, 0.5, 16L, 8L, new DateTime(2024, 5, 6, 7, 8, 9), "V1.3"), (completed, ratio, cols, rows, time, version));
            // An unknown cabinet name still succeeds, but it leaves sizes of -1 and an empty
            // version.
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.GetCabinetInfo_sqlLite(path, "", "Nope",
                out completed, out ratio, out cols, out rows, out time, out version));
            Assert.Equal((-1L, -1L, ""), (cols, rows, version));
            // A blank name is rejected as an invalid parameter.
            Assert.Equal(CabinetDBOperateResType.CABINET_INVALID_PARAMETER, CorrectionDataManagerApiLayer.GetCabinetInfo_sqlLite(path, "", " ",
                out completed, out ratio, out cols, out rows, out time, out version));
        }

        [Fact]
        public void MeasuredValuesKeepRedGreenBlueApart()
        {
            string path = CreateDb();
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.ReadCabMeasValues(ConnStr(path), "Cab1",
                out CIE_XYZ red, out CIE_XYZ green, out CIE_XYZ blue, out CorrectModeType mode));
            // Each colour keeps its own x, y and luminance, so swapping channels would fail these
            // checks.
            Assert.Equal((0.69, 0.3, 120.0), (red.Cx, red.Cy, red.Lum));
            Assert.Equal((0.17, 0.72, 400.0), (green.Cx, green.Cy, green.Lum));
            Assert.Equal((0.14, 0.05, 40.0), (blue.Cx, blue.Cy, blue.Lum));
            Assert.Equal(CorrectModeType.Cabinet, mode);
            // For Cab2 the read reports a connect failure code and leaves red's luminance at -1.
            Assert.Equal(CabinetDBOperateResType.CABINET_CONNECTDB_FAIL, CorrectionDataManagerApiLayer.ReadCabMeasValues(ConnStr(path), "Cab2",
                out red, out green, out blue, out mode));
            Assert.Equal(-1, red.Lum);
        }

        [Fact]
        public void ReadConfigGivesEveryRow()
        {
            // One config row is added to the schema's own row, so two rows are expected; GammaMode
            // comes from the schema.
            string path = CreateDb("INSERT INTO config VALUES ('IsNewEncryption', '1');");
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.ReadConfig_sqlLite(path, "", out Dictionary<string, string> config));
            Assert.Equal(2, config.Count);
            Assert.Equal("2", config["GammaMode"]);
        }

        [Fact]
        public void CoefficientsOfAreaAreDecodedInFirst8x8Only()
        {
            string path = CreateDb();
            // The area read below starts at column 7, row 0, and is 2 wide and 1 high, so it
            // covers pixels 7 and 8 with nine values each.
            ushort[] stored = { 1476, 3096, 3102, 3098, 1476, 3101, 3097, 3103, 1476 };
            Assert.Equal(CabinetDBOperateResType.CABINET_SUCCESS, CorrectionDataManagerApiLayer.ReadCabinetCoefficients_sqlLite(path, "", "Cab1",
                7, 0, 2, 1, out ushort[] coefs, out List<Point> empty));
            // Pixel 7 lies inside the first 8 by 8 block, so its values are decoded the same way
            // as DeEncryptionCoef with the flag off. Pixel 8 lies outside that block, so its
            // values come back as stored.
            Assert.Equal(new ushort[] { 1024, 1, 2, 3, 1024, 4, 5, 6, 1024 }, coefs.Take(9));
            Assert.Equal(stored, coefs.Skip(9));
            Assert.Empty(empty);
        }

        [Fact]
        public void CoefficientsRefuseOutsideAreaAndReportMissingPixels()
        {
            string path = CreateDb();
            // Starting at column 15 with a width of 2 goes past Cab1's 16 columns, so the call is
            // refused.
            Assert.Equal(CabinetDBOperateResType.CABINET_INVALID_PARAMETER, CorrectionDataManagerApiLayer.ReadCabinetCoefficients_sqlLite(path, "", "Cab1",
                15, 0, 2, 1, out ushort[] coefs, out List<Point> empty));
            Assert.Equal(CabinetDBOperateResType.CABINET_READ_COEFDATAMISS, CorrectionDataManagerApiLayer.ReadCabinetCoefficients_sqlLite(path, "", "Cab1",
                7, 0, 3, 1, out coefs, out empty));
            // A width of 3 from column 7 also asks for pixel (9, 0), which has no row. It is
            // reported as missing, while the pixels that do exist are still filled, as coefs[0]
            // shows.
            Assert.Equal(new[] { new Point(9, 0) }, empty);
            Assert.Equal(1024, coefs[0]);
        }

        [Fact]
        public void CoefTypeExistsOnlyWithItsTable()
        {
            string without = CreateDb();
            string with = CreateDb("CREATE TABLE CoefficientsLowLum (x1 INTEGER);");
            // The only difference between the two files is the extra CREATE TABLE, so the check
            // depends on the coefficient table itself existing.
            Assert.False(CorrectionDataManagerApiLayer.ValidateCoefTypeExist_CabinetSqlLite(CoefType.LowLumCoef, without, ""));
            Assert.True(CorrectionDataManagerApiLayer.ValidateCoefTypeExist_CabinetSqlLite(CoefType.LowLumCoef, with, ""));
            Assert.True(CorrectionDataManagerApiLayer.ValidateCoefTypeExist_FullScreenSqlLite(CoefType.LowLumCoef, with, ""));
        }

        [Theory]
        [InlineData(1030, 259)]
        [InlineData(2567, 515)]
        public void DeEncryption8B10BDropsLowBitOfEachHalf(int data, int expected)
        {
            Assert.Equal(expected, CorrectionDataManagerApiLayer.DeEncryption8B10B(data));
        }

        [Fact]
        public void DeEncryptionCoefTransposesAndAppliesNewEncryptionOnlyWhenSet()
        {
            int[] stored = { 1476, 3096, 3102, 3098, 1476, 3101, 3097, 3103, 1476 };
            // These are the same nine stored values as in the coefficient area test. With the flag
            // off the results match, so the area read uses this decode.
            Assert.Equal(new[] { 1024, 1, 2, 3, 1024, 4, 5, 6, 1024 }, CorrectionDataManagerApiLayer.DeEncryptionCoef(stored, false));
            // With the flag on, every value gets a further reduction; for example, 1024 becomes
            // 256.
            Assert.Equal(new[] { 256, 0, 1, 1, 256, 2, 2, 3, 256 }, CorrectionDataManagerApiLayer.DeEncryptionCoef(stored, true));
        }
    }
}
