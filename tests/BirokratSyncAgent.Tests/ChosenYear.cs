using System;
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using static DorleFen.BirokratSyncAgent.Tests.RunningWindow;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// The window signed in, with licence "Trgovina Novak" and year 26 chosen, on fresh sample
    /// data and a fresh service stand-in.
    /// </summary>
    public abstract class ChosenYear : IDisposable
    {
        private const string Code = "26";
        protected readonly RunningWindow Window;
        protected readonly BirokratCodeTablesDb CodeTablesDb = new BirokratCodeTablesDb(TestDatabases.Server, Code);
        protected readonly BirokratDocumentsDb DocumentsDb = new BirokratDocumentsDb(TestDatabases.Server, Code);
        protected readonly BirokratClosingsDb ClosingsDb = new BirokratClosingsDb(TestDatabases.Server, Code);

        protected ChosenYear()
        {
            ResetService();
            TestDatabases.Reset(Code);
            UseSqlServer(TestDatabases.Server);
            StoreToken("janez");
            Window = new RunningWindow();
            Window.ChooseLicenceAndYear();
            Window.WaitFor(() => Window.Items("_pendingExportsListBox").Count == 2);
        }

        public void Dispose()
        {
            Window.Dispose();
            CodeTablesDb.Dispose();
            DocumentsDb.Dispose();
            ClosingsDb.Dispose();
        }
    }
}
