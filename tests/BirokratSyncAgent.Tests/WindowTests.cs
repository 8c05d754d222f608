/*
 * Opens the window without a token and checks, on its own thread, that the icon, the toolbar
 * images and the login button were built.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorleFen.BirokratSyncAgent.Tests
{
    public class WindowTests
    {
        [Fact]
        public void TheWindowIsBuiltWithItsIconAndToolbarImages()
        {
            File.Delete(RunningWindow.TokenFile);

            using (var window = new RunningWindow())
            {
                window.WaitFor(() => window.Form.Text == "Prijava");

                // The assertions run inside OnWindow because the controls belong to the window's
                // message loop.
                window.OnWindow(() =>
                {
                    Assert.Equal(new Size(16, 16), window.Form.Icon.Size);
                    // Only items that have an image are taken, and their texts must match these
                    // four in toolbar order.
                    Assert.Equal(new[] { "Pomoč", "Zamenjava licence", "Zamenjava poslovnega leta", "Odjava" },
                        window.Get<ToolStrip>("toolStrip1").Items.OfType<ToolStripItem>().Where(x => x.Image != null).Select(x => x.Text));
                    Assert.Contains(window.Form.Controls.Find("_loginButton", true), x => x.Text == "PRIJAVA");
                    return null;
                });
            }
        }
    }
}
