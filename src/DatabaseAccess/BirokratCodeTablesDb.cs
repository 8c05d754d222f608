/*
 * Opens a SQL Server connection with Windows authentication to the database named BIRO, then the
 * year code, then 3.
 */
using LinqToDB.Data;

namespace DorleFen.BirokratSyncAgent.DatabaseAccess
{
    public class BirokratCodeTablesDb : DataConnection
    {
        public BirokratCodeTablesDb(string server, string businessYearCode)
            : base("SqlServer", $"SERVER={server}; Database=BIRO{businessYearCode}3; Trusted_Connection=True") { }
    }
}
