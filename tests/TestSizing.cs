/*
 * Gives the tests a CCalcCommon subclass with public wrappers over protected members, plus helpers
 * that build a SQLite file and open it. The static constructor registers the providers once per
 * process. TestDb.Create writes the schema and the given rows, and Open passes that path to the
 * file-name constructor and asserts that the open succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using CalcCommon.Stubs;

namespace CalcCommon.Tests
{
    // The caller's sizing class: it registers the providers, as a caller on net10.0 must, and
    // opens the protected members to the tests.
    public class TestSizing : CCalcCommon
    {
        /// <summary>
        /// The static constructor runs before the first TestSizing is built, so the three provider
        /// names exist by the time CCalcCommon's field initializers look them up.
        /// </summary>
        static TestSizing() => ProviderRegistration.RegisterAll();

        public TestSizing() { }
        public TestSizing(string dataFile) : base(dataFile) { }
        public TestSizing(SqlConnection conn) : base(conn) { }
        public TestSizing(OleDbConnection conn) : base(conn) { }

        /// <summary>
        /// A write-only setter for bValSpeQSizing, which chooses the alternate BELNETOR table set
        /// on the next Init call.
        /// </summary>
        public bool AlternateTables { set => bValSpeQSizing = value; }
        /// <summary>
        /// The list SetParms fills. A test can pass it to GetDataTable or GetScalar, or check each
        /// parameter's type.
        /// </summary>
        public List<DbParameter> Parms => parms;

        /// <summary>
        /// Each new member hides a protected base member with a public one that only forwards the
        /// call.
        /// </summary>
        public new string OpenDBConnection() => base.OpenDBConnection();
        public new void InitPipeData() => base.InitPipeData();
        public new void InitSizeIdData() => base.InitSizeIdData();
        public new void InitASMEB1634Data() => base.InitASMEB1634Data();
        public new SizeIdData GetSizeIdData(int sizeId) => base.GetSizeIdData(sizeId);
        public new ANSIRatingClass GetMinReqANSIRating(int bodyMatId, TValue press, TValue temp) => base.GetMinReqANSIRating(bodyMatId, press, temp);
        public new bool IsANSIRatingClassOK(ANSIRatingClass ratingClass, int bodyMatId, TValue press, TValue temp) => base.IsANSIRatingClassOK(ratingClass, bodyMatId, press, temp);
        public new void InitMessaging(ref CalcMessageList msgList) => base.InitMessaging(ref msgList);
        public new TValue CalcDensity(FluidState fluidState, TValue pressure, TValue atmPress, TValue temp, double molWt, double z, double g, UOM uomOut = UOM.LBFT3)
            => base.CalcDensity(fluidState, pressure, atmPress, temp, molWt, z, g, uomOut);

        // A data file opened with the file-name constructor, through the OLE DB stand-in.
        public static TestSizing Open(string rowsSql)
        {
            TestSizing sizing = new TestSizing(TestDb.Create(rowsSql));
            // A failed open fails the calling test right here, and the assertion message shows the
            // error text.
            Xunit.Assert.Equal("", sizing.OpenDBConnection());
            return sizing;
        }

        public static TValue Val(double value, UOM uom)
        {
            TValue tv = new TValue();
            tv.Assign(value, uom);
            return tv;
        }
    }

    public static class TestDb
    {
        // Makes a new SQLite file from src/schema.sql and the given rows.
        public static string Create(string rowsSql)
        {
            // A fresh name under the temp directory keeps tests apart. The file is not deleted
            // afterwards.
            string file = Path.Combine(Path.GetTempPath(), "calccommon-" + Guid.NewGuid().ToString("N") + ".db");
            using OdbcConnection conn = new OdbcConnection("Driver=SQLite3;Database=" + file);
            conn.Open();
            // schema.sql is read from the folder holding the test binaries, and the given rows are
            // appended after it.
            string sql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")) + rowsSql;
            // Statements are split at every semicolon, so no statement may hold one inside a
            // string literal. Blank pieces, such as the one after the last semicolon, are skipped.
            foreach (string statement in sql.Split(';'))
            {
                if (statement.Trim() == "") continue;
                using OdbcCommand cmd = conn.CreateCommand();
                cmd.CommandText = statement;
                cmd.ExecuteNonQuery();
            }
            return file;
        }
    }
}
