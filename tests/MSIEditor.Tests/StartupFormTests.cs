/*
 * Drives the MDI main window through its menus inside Ui.Run. A queued path answers the file
 * dialog that mnuOpen shows, which adds a TemplateForm child. The tests check that menu items are
 * enabled only when a child is open or has changes. Queued DialogResult answers go to the delete
 * confirmation and the save prompts in turn, and ui.Messages records their texts in the order they
 * were asked.
 */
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
                // With no child open, the Table menu is disabled.
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "mnuTable").Enabled);

                // The path is typed into the open dialog that the next click shows.
                ui.Answer(package);
                Ui.Click(main, "mnuOpen");

                var child = Assert.IsType<TemplateForm>(Assert.Single(main.MdiChildren));
                var tables = Ui.Get<DataGridView>(child, "grdNavigate").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToList();
                // Tables are listed in the order the package was built.
                Assert.Equal(new object[] { "Property", "Number", "Dialog", "Binary" }, tables);
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "mnuTable").Enabled);
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "mnuDeleteTable").Enabled);
                // Save stays disabled until the child has a change.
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

                // A failed open adds no child. It shows one Windows Installer error.
                Assert.Empty(main.MdiChildren);
                Assert.Contains("Windows Installer error", Assert.Single(ui.Messages));
            });
        }
    
        /// <summary>
        /// A child opened this way becomes the active one, so ActiveMdiChild returns it.
        /// </summary>
        private static TemplateForm OpenChild(Ui ui, StartupForm main, string package)
        {
            ui.Answer(package);
            Ui.Click(main, "mnuOpen");
            return (TemplateForm) main.ActiveMdiChild;
        }

        [Fact]
        public void EditMenuCopiesTheSelectedCellOfTheActiveWindow()
        {
            string package = Packages.Standard(Packages.NewFolder());
            // Empty has a single row whose key is k and whose nullable Note is empty.
            string empty = Packages.Build(Path.GetDirectoryName(package), "empty.msi", "Empty\nKey\tNote\ns10\tS10\nEmpty\tKey\nk\t");
            Ui.Run(ui =>
            {
                var main = new StartupForm();
                main.Show();
                TemplateForm child = OpenChild(ui, main, package);
                DataGridView details = Ui.Get<DataGridView>(child, "grdDetails");
                // A new child shows its first table, Property, so column 1 of row 1 holds
                // ProductVersion's value, 1.0.
                details.CurrentCell = details[1, 1];
                // The Edit menu is opened so that Copy and Paste take their state for the current
                // cell before the asserts run.
                Ui.Get<ToolStripMenuItem>(main, "mnuEdit").ShowDropDown();
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "mnuCopy").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "mnuPaste").Enabled);
                Ui.Click(main, "mnuCopy");
                Assert.Equal("1.0", Clipboard.GetText());

                // Closing the only child disables the whole Edit menu.
                Ui.Click(main, "mnuClose");
                Assert.Empty(main.MdiChildren);
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "mnuEdit").Enabled);

                // An empty cell copies as no text, and deleting text puts no text on the clipboard.
                details = Ui.Get<DataGridView>(OpenChild(ui, main, empty), "grdDetails");
                // Column 1 of row 0 is the empty Note.
                details.CurrentCell = details[1, 0];
                Ui.Get<ToolStripMenuItem>(main, "mnuEdit").ShowDropDown();
                Ui.Click(main, "mnuCopy");
                Assert.False(Clipboard.ContainsText());
                details.CurrentCell = details[0, 0];
                // BeginEdit(true) selects all of the key's text, so Delete removes every character
                // of it.
                details.BeginEdit(true);
                Ui.Get<ToolStripMenuItem>(main, "mnuEdit").ShowDropDown();
                Ui.Click(main, "mnuDelete");
                Assert.Equal("", details.EditingControl.Text);
                Assert.False(Clipboard.ContainsText());
                // The edit is cancelled so the key is never changed.
                details.CancelEdit();
            });
        }

        [Fact]
        public void ExitAsksEachChangedWindowAndCancelKeepsItOpen()
        {
            string package = Packages.Standard(Packages.NewFolder());
            Ui.Run(ui =>
            {
                var main = new StartupForm();
                main.Show();
                TemplateForm child = OpenChild(ui, main, package);
                // Yes confirms deleting the selected table, Property, which marks the child as
                // changed and enables Save.
                ui.Answer(DialogResult.Yes);
                Ui.Click(main, "mnuDeleteTable");
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "mnuSave").Enabled);

                // Cancel at the save prompt stops the exit and leaves both windows open.
                ui.Answer(DialogResult.Cancel);
                Ui.Click(main, "mnuExit");
                Assert.True(main.Visible);
                Assert.Same(child, main.ActiveMdiChild);

                // No closes the child without saving, and the main window closes too.
                ui.Answer(DialogResult.No);
                Ui.Click(main, "mnuExit");
                Assert.False(main.Visible);
                // A save prompt is shown at each exit, because the first one was cancelled.
                Assert.Equal(new[] { "Are you sure you want to delete table 'Property'.", "Do you want to save record?", "Do you want to save record?" }, ui.Messages);
            });
        }
    }
}
