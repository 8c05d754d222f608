/*
 * Opens a SQL Server connection with Windows authentication to the database named BIRO, then the
 * year code, then 5.
 */
using LinqToDB.Data;

namespace DorleFen.BirokratSyncAgent.DatabaseAccess
{
    public class BirokratDocumentsDb : DataConnection
    {
        public BirokratDocumentsDb(string server, string businessYearCode)
            : base("SqlServer", $"SERVER={server}; Database=BIRO{businessYearCode}5; Trusted_Connection=True") { }
    }
}
