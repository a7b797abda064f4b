// Registers the three provider names that CCalcCommon's field initializers look up. On .NET
// Framework the machine-wide provider list holds them; on net10.0 the caller registers them
// before the first CCalcCommon is made. "System.Data.OleDb" gets the stand-in of OleDbStandIn.cs.
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace CalcCommon.Stubs
{
    public static class ProviderRegistration
    {
        public static void RegisterAll()
        {
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            DbProviderFactories.RegisterFactory("System.Data.OleDb", OleDbStandInFactory.Instance);
            DbProviderFactories.RegisterFactory("System.Data.Odbc", OdbcFactory.Instance);
        }
    }
}
