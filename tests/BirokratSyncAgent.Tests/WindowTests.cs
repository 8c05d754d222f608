using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DorleFen.BirokratSyncAgent.Tests
{
    public class WindowTests
    {
        [Fact]
        public void TheWindowIsBuiltWithItsIconAndToolbarImages()
        {
            using (var form = Window.Open())
            {
                var toolStrip = (ToolStrip)typeof(Form1).GetField("toolStrip1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

                Assert.Equal(new Size(16, 16), form.Icon.Size);
                Assert.Equal(new[] { "Pomoč", "Zamenjava licence", "Zamenjava poslovnega leta", "Odjava" },
                    toolStrip.Items.OfType<ToolStripItem>().Where(x => x.Image != null).Select(x => x.Text));
                Assert.Contains(form.Controls.Find("button4", true), x => x.Text == "PRIJAVA");
            }
        }
    }
}
