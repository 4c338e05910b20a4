using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MSIEditor.Tests
{
    public class StartupFormTests
    {
        [Fact]
        public void OpenShowsThePackageAsAChildListingItsTables()
        {
            string package = Packages.Standard(Packages.NewFolder());
            Ui.Run(ui =>
            {
                var main = new StartupForm();
                main.Show();
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "mnuTable").Enabled);

                ui.Answer(package);
                Ui.Click(main, "mnuOpen");

                var child = Assert.IsType<TemplateForm>(Assert.Single(main.MdiChildren));
                var tables = Ui.Get<DataGridView>(child, "grdNavigate").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToList();
                Assert.Equal(new object[] { "Property", "Number", "Dialog", "Binary" }, tables);
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "mnuTable").Enabled);
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "mnuDeleteTable").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "mnuSave").Enabled);
            });
        }

        [Fact]
        public void AFileThatIsNoPackageOpensNoWindow()
        {
            string file = Path.Combine(Packages.NewFolder(), "text.msi");
            File.WriteAllText(file, "no database");
            Ui.Run(ui =>
            {
                var main = new StartupForm();
                main.Show();
                ui.Answer(file);
                Ui.Click(main, "mnuOpen");

                Assert.Empty(main.MdiChildren);
                Assert.Contains("Windows Installer error", Assert.Single(ui.Messages));
            });
        }
    }
}
