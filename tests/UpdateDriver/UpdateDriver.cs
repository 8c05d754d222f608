using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorleFen.BirokratSyncAgent;
using Velopack;

/// <summary>
/// Test helper: opens the program's window as Program.Main does, chooses Pomoč → Preveri za
/// posodobitve, and answers each message box that comes up with the answer given (Yes or No; a
/// box with OK alone gets OK), writing its caption and text on a line of its own, then closes.
/// </summary>
internal static class UpdateDriver
{
    [STAThread]
    private static void Main(string[] args)
    {
        VelopackApp.Build().Run();
        var answer = (DialogResult)Enum.Parse(typeof(DialogResult), args[0]);
        var window = new Form1();
        var timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(x => x != window && x.Visible).ToList())
            {
                var text = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(box)).OfType<string>();
                Console.WriteLine($"{box.Text}: {string.Join(" ", text)}");
                box.DialogResult = text.Any(x => x.EndsWith("?")) ? answer : DialogResult.OK;
            }
        };
        window.Shown += (sender, e) =>
        {
            timer.Start();
            var item = (ToolStripMenuItem)typeof(Form1).GetField("checkForUpdatesToolStripMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            window.BeginInvoke(new Action(() =>
            {
                item.PerformClick();
                window.Close();
            }));
        };
        Application.Run(window);
    }
}
