/*
 * Opens a SQL Server connection with Windows authentication to the database named BIRO, then the
 * year code, then 1.
 */
using LinqToDB.Data;

namespace DorleFen.BirokratSyncAgent.DatabaseAccess
{
    public class BirokratClosingsDb : DataConnection
    {
        public BirokratClosingsDb(string server, string businessYearCode)
            : base("SqlServer", $"SERVER={server}; Database=BIRO{businessYearCode}1; Trusted_Connection=True") { }
    }
}
