/* Stand-in for Windows' shell32.dll under Mono, for the installed layout (update-layout.sh).
   Velopack's .NET Framework build takes Mono for Windows, and when the program is installed,
   VelopackApp.Run sets the process's application user model ID through shell32. Linux has no such
   thing, so this answers S_OK and does nothing. */
int SetCurrentProcessExplicitAppUserModelID(const void *id)
{
    (void)id;
    return 0;
}
