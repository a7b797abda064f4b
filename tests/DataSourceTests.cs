/*
 * Checks the ways CCalcCommon gets a connection: a file name opened through the provider
 * registered as System.Data.OleDb, an ODBC DSN, and a handed-in SQL Server connection. It then
 * checks parameter binding and the id mapping table. Each test builds a fresh SQLite file through
 * TestSizing.Open or TestDb.Create, so no test sees another's rows. Queries go through the static
 * GetDataTable and GetScalar, against whatever connection GetDataConn returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Xunit;
using static CalcCommon.Tests.TestSizing;

namespace CalcCommon.Tests
{
    public class DataSourceTests
    {
        /// <summary>
        /// Two valve sizes, as id, label, inches and millimetres. The queries below use ids 5 and
        /// 7.
        /// </summary>
        const string Sizes = "INSERT INTO VALVE_SIZE_M VALUES (5, '2\"', 2, 50), (7, '4\"', 4, 100);";

        [Fact]
        public void FileNameConstructorOpensTheDataFileThroughTheOleDbStandIn()
        {
            TestSizing sizing = Open(Sizes);
            DataTable table = CCalcCommon.GetDataTable(sizing.GetDataConn(), "SELECT VALVE_SIZE_REF FROM VALVE_SIZE_M WHERE VALVE_SIZE_ID = 7");
            Assert.Equal("4\"", table.Rows[0][0]);

            // SetDataSource reopens on another file; a missing file fails to open and is not made.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            sizing.SetDataSource(missing);
            // The failure comes back as text that begins with the method name, not as an
            // exception. The file still does not exist afterwards because the provider's
            // connection string sets NoCreat=1.
            Assert.StartsWith("In OpenDBConnection(): ", sizing.OpenDBConnection());
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void OdbcDataSourceOpensTheDsnThatOdbcIniDefines()
        {
            // unixODBC reads the user DSNs from the file that ODBCINI names; the command that
            // starts the tests sets it (README).
            string odbcIni = Environment.GetEnvironmentVariable("ODBCINI");
            Assert.False(string.IsNullOrEmpty(odbcIni), "set ODBCINI to a writable file when starting the tests");
            // The DSN section points its Database key at a fresh SQLite file. It is written before
            // SetODBCDataSource so the file is in place when the connection opens.
            File.WriteAllText(odbcIni, "[CalcCommonTest]\nDriver=Microsoft Access Driver (*.mdb)\nDatabase=" + TestDb.Create(Sizes) + "\n");

            TestSizing sizing = new TestSizing();
            sizing.SetODBCDataSource("CalcCommonTest");
            Assert.Equal("", sizing.OpenDBConnection());
            DataTable table = CCalcCommon.GetDataTable(sizing.GetDataConn(), "SELECT VALVE_SIZE_IN FROM VALVE_SIZE_M WHERE VALVE_SIZE_ID = 5");
            // VALVE_SIZE_IN for id 5 holds 2 and is read back as a double, so it is compared with
            // 2.0.
            Assert.Equal(2.0, table.Rows[0][0]);
        }

        [Fact]
        public void SqlServerConnectionsReturnTheErrorTextWhenNoServerAnswers()
        {
            // Port 1 on the loopback address, with a two second timeout, makes the open fail
            // quickly when no server answers.
            const string noServer = "Data Source=tcp:127.0.0.1,1;Connect Timeout=2;User ID=calc;Password=calc";
            SqlConnection conn = new SqlConnection(noServer);
            TestSizing sizing = new TestSizing(conn);
            // The constructor keeps the very connection object it was given.
            Assert.Same(conn, sizing.GetDataConn());
            // The returned error text holds the exception's type name. The constructor path and
            // the SetDataConn path are both checked this way.
            Assert.Contains("SqlException", sizing.OpenDBConnection());

            sizing = new TestSizing();
            sizing.SetDataConn(new SqlConnection(noServer));
            Assert.Contains("SqlException", sizing.OpenDBConnection());
        }

        [Fact]
        public void QueriesTakeParametersFromTheCurrentProvider()
        {
            TestSizing sizing = Open(Sizes);
            // Parameters bind to the ? markers in order: 2.5 to the inch bound and the label to
            // VALVE_SIZE_REF. Only id 7 (4 inches, label 4") meets both.
            sizing.SetParms(2.5, "4\"");
            DataTable table = CCalcCommon.GetDataTable(sizing.GetDataConn(),
                "SELECT VALVE_SIZE_ID FROM VALVE_SIZE_M WHERE VALVE_SIZE_IN > ? AND VALVE_SIZE_REF = ?", sizing.Parms);
            Assert.Single(table.Rows);
            Assert.Equal(7, table.Rows[0][0]);

            // SetParms replaces the earlier parameters.
            sizing.SetParms(5);
            // The list now holds a single parameter, id 5, and that row's VALVE_SIZE_MM is 50.
            Assert.Equal(50.0, CCalcCommon.GetScalar(sizing.GetDataConn(), "SELECT VALVE_SIZE_MM FROM VALVE_SIZE_M WHERE VALVE_SIZE_ID = ?", sizing.Parms));
        }

        [Fact]
        public void IdsMapBothWaysAndUnmappedIdsComeBackUnchanged()
        {
            // The first column picks the IDType. Id 5 therefore maps to 8 as a size and to 11 as a
            // pipe schedule, and the type keeps the two apart.
            TestSizing sizing = Open("INSERT INTO BECKERMOONEY_VALSPEQ_ID_MAP VALUES (2, 5, 8), (4, 5, 11);");
            Assert.Equal(8, sizing.VSIDToCVRID(5, CCalcCommon.IDType.Size));
            Assert.Equal(11, sizing.VSIDToCVRID(5, CCalcCommon.IDType.PipeSchedule));
            Assert.Equal(5, sizing.CVRIDToVSID(8, CCalcCommon.IDType.Size));
            // An id with no row, an id of a type that has no rows, and 0 all come back unchanged.
            Assert.Equal(9, sizing.VSIDToCVRID(9, CCalcCommon.IDType.Size));
            Assert.Equal(8, sizing.CVRIDToVSID(8, CCalcCommon.IDType.ValveModel));
            Assert.Equal(0, sizing.VSIDToCVRID(0, CCalcCommon.IDType.Size));
        }
    }
}
