// Stand-in for the Jet OLE DB provider, registered as "System.Data.OleDb": Jet is a Windows
// component, and off Windows the System.Data.OleDb package only throws. Its connection takes the
// Jet connection string that CCalcCommon.SetOleDBDataSource writes and opens the file named by
// Data Source as a SQLite database through SQLite's ODBC driver (Debian's libsqliteodbc, the
// driver entry "SQLite3") and System.Data.Odbc. As with Jet, a missing file fails to open
// (NoCreat=1). SQLite has no database password, so the Jet password is not used.
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace CalcCommon.Stubs
{
    public sealed class OleDbStandInFactory : DbProviderFactory
    {
        public static readonly OleDbStandInFactory Instance = new OleDbStandInFactory();

        public override DbConnection CreateConnection() => new OleDbStandInConnection();

        public override DbParameter CreateParameter() => OdbcFactory.Instance.CreateParameter();
    }

    public sealed class OleDbStandInConnection : DbConnection
    {
        private readonly OdbcConnection odbcConn = new OdbcConnection();
        private string jetConnectionString = "";

        public override string ConnectionString
        {
            get => jetConnectionString;
            set
            {
                jetConnectionString = value ?? "";
                var jet = new DbConnectionStringBuilder { ConnectionString = jetConnectionString };
                var sqlite = new OdbcConnectionStringBuilder { Driver = "SQLite3" };
                sqlite["Database"] = jet.TryGetValue("Data Source", out object file) ? file : "";
                sqlite["NoCreat"] = "1";
                odbcConn.ConnectionString = sqlite.ConnectionString;
            }
        }

        public override string Database => odbcConn.Database;
        public override string DataSource => odbcConn.DataSource;
        public override string ServerVersion => odbcConn.ServerVersion;
        public override ConnectionState State => odbcConn.State;

        public override void Open() => odbcConn.Open();
        public override void Close() => odbcConn.Close();
        public override void ChangeDatabase(string databaseName) => odbcConn.ChangeDatabase(databaseName);
        protected override DbCommand CreateDbCommand() => odbcConn.CreateCommand();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => odbcConn.BeginTransaction(isolationLevel);

        protected override void Dispose(bool disposing)
        {
            if (disposing) odbcConn.Dispose();
            base.Dispose(disposing);
        }
    }
}
