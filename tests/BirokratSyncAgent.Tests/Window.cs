using Velopack;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// Opens the program's window as Program.Main does, after Velopack has run.
    /// </summary>
    public static class Window
    {
        private static bool _velopackRan;

        public static Form1 Open()
        {
            if (!_velopackRan)
            {
                VelopackApp.Build().Run();
                _velopackRan = true;
            }

            return new Form1();
        }
    }
}
