/*
 * Runs window tests on a fresh standard package for each test. The package is read through the
 * grid fields, edited through the grid's editing control, and compared with ReadFile, which
 * reopens the file read-only. An edit or a dropped table sets IsDirty. SaveRecord writes to the
 * file, clears the flag and reports success. Close asks whether to save while the flag is set, and
 * it stays open on Cancel or on a failed save. So a test can tell what the window holds apart from
 * what the file holds.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MSIHelper;
using Xunit;

namespace MSIEditor.Tests
{
    /// <summary>
    /// Tests on a window opened on a fresh standard package.
    /// </summary>
    public abstract class WindowTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder.
        /// </summary>
        protected readonly string folder = Packages.NewFolder();
        protected readonly string package;

        /// <summary>
        /// The package is built in the constructor, because a field initializer cannot read the
        /// folder field.
        /// </summary>
        protected WindowTests()
        {
            package = Packages.Standard(folder);
        }

        protected static TemplateForm Open(string path)
        {
            var form = new TemplateForm(path);
            // Success is asserted before Show, so a package that fails to load stops the test at
            // once.
            Assert.True(form.Success);
            form.Show();
            return form;
        }
    }

    public class TemplateFormTests : WindowTests
    {

        private static DataGridView Tables(TemplateForm form) => Ui.Get<DataGridView>(form, "grdNavigate");

        private static DataGridView Details(TemplateForm form) => Ui.Get<DataGridView>(form, "grdDetails");

        private static string[] TableNames(TemplateForm form) => Tables(form).Rows.Cast<DataGridViewRow>().Select(r => (string) r.Cells[0].Value).ToArray();

        /// <summary>
        /// Selects a table in the list, which the window then shows.
        /// </summary>
        private static void ClickTable(TemplateForm form, string table)
        {
            // Setting the current cell is enough for the window to show that table. A name that is
            // not listed gives index -1, and the indexer then throws.
            Tables(form).CurrentCell = Tables(form)[0, System.Array.IndexOf(TableNames(form), table)];
        }

        private static void EditCell(TemplateForm form, int column, int row, string text)
        {
            DataGridView grid = Details(form);
            grid.CurrentCell = grid[column, row];
            // The text goes through the editing control and EndEdit, so the grid's own edit
            // handlers run as they would for typing.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>
        /// The first field of the first row that sql finds in the file as it is on disk.
        /// </summary>
        private static string ReadFile(string path, string sql)
        {
            // Read-only access shows only what the window has saved.
            using(var database = new Database(path, MSIDBOPEN.MSIDBOPEN_READONLY))
            using(var view = database.OpenView(sql))
            {
                view.Execute();
                MSIHelper.Record record = view.Fetch();
                // This returns null when the query finds no row.
                return record == null ? null : record.GetString(1);
            }
        }

        [Fact]
        public void ClickingATableShowsItsColumnsAndRows()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ClickTable(form, "Number");
                DataGridView details = Details(form);
                Assert.Equal(new[] { "Id", "Count", "Note" }, details.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // Integer columns hold int values, not text.
                Assert.Equal(new object[] { "first", 5, "one" }, details.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));

                ClickTable(form, "Binary");
                // A binary cell shows a placeholder, and its bytes are kept in Tag.
                Assert.Equal(new object[] { "Logo", "[Binary data]" }, details.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, details.Rows[0].Cells[1].Tag);

                // A table chosen with the keyboard is shown, wherever the mouse is.
                Tables(form).CurrentCell = Tables(form)[0, 0];
                Assert.Equal(new[] { "Property", "Value" }, details.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            });
        }

        [Fact]
        public void AnEditedCellIsWrittenToItsRowAndSaved()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ClickTable(form, "Number");
                // Row 1 is "second", with 7 and "two".
                EditCell(form, 2, 1, "d'eux");
                // The row is found by its other values, one of them with an apostrophe.
                EditCell(form, 1, 1, "8");
                Assert.True(form.IsDirty);
                // Before SaveRecord, the file still holds the old values.
                Assert.Equal("one", ReadFile(package, "SELECT `Note` FROM `Number` WHERE `Id` = 'first'"));

                form.SaveRecord();
                Assert.Equal("Information saved successfully.", ui.Messages[0]);
                Assert.False(form.IsDirty);
                // After saving, the row carries both edits.
                Assert.Equal("d'eux", ReadFile(package, "SELECT `Note` FROM `Number` WHERE `Count` = 8"));
                // The row that was not edited is unchanged.
                Assert.Equal("one", ReadFile(package, "SELECT `Note` FROM `Number` WHERE `Id` = 'first'"));

                // A new key value moves the row, which keeps its other values.
                EditCell(form, 0, 0, "third");
                form.SaveRecord();
                Assert.Equal("one", ReadFile(package, "SELECT `Note` FROM `Number` WHERE `Id` = 'third'"));
                // No row with the old key is left.
                Assert.Null(ReadFile(package, "SELECT `Note` FROM `Number` WHERE `Id` = 'first'"));
            });
        }

        [Fact]
        public void AFailingEditPutsTheOldValueBackAndShowsTheError()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ClickTable(form, "Number");
                // "second" is already a key, so the edit fails.
                EditCell(form, 0, 0, "second");
                Assert.Equal("first", Details(form)[0, 0].Value);
                Assert.Equal("The function failed.", Assert.Single(ui.Messages));
                // A failed edit does not mark the window as changed.
                Assert.False(form.IsDirty);
            });
        }

        [Fact]
        public void DeleteTableAsksThenDropsTheTable()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ClickTable(form, "Dialog");
                // Answering No keeps the table.
                ui.Answer(DialogResult.No);
                form.DeleteTable();
                Assert.Contains("Dialog", TableNames(form));

                ui.Answer(DialogResult.Yes);
                Ui.Click(form, "mnuDeleteTable");
                // The other tables keep their order.
                Assert.Equal(new[] { "Property", "Number", "Binary" }, TableNames(form));
                Assert.True(form.IsDirty);
            });
        }

        [Fact]
        public void ExportTableWritesTheSelectedTable()
        {
            string file = Path.Combine(folder, "out", "Number.idt");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ClickTable(form, "Number");
                // The path answers the save dialog that mnuExportTable opens.
                ui.Answer(file);
                Ui.Click(form, "mnuExportTable");
                Assert.Equal("Table exported successfully.", Assert.Single(ui.Messages));
            });
            // An .idt file starts with the column names, then the types, then the table name with
            // its key column.
            Assert.Equal(new[] { "Id\tCount\tNote", "s20\tI2\tS40", "Number\tId" }, File.ReadAllLines(file).Take(3));
        }

        [Fact]
        public void ImportAddsTheTableAndSelectsIt()
        {
            // WriteTables writes Extra.idt into folder.
            Packages.WriteTables(folder, "Extra\nKey\tLabel\ns10\tS20\nExtra\tKey\nk1\tfirst");
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(Path.Combine(folder, "Extra.idt"));
                form.Import();
                Assert.Contains("Extra", TableNames(form));
                Assert.Equal("Extra", Tables(form).SelectedCells[0].Value);
                Assert.Equal(new object[] { "k1", "first" }, Details(form).Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                // The imported table is not saved until SaveRecord.
                Assert.True(form.IsDirty);
            });
        }

        [Fact]
        public void ClosingWithChangesAsksToSave()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(DialogResult.Yes);
                // With no table clicked, the first table, Property, is the one deleted.
                form.DeleteTable();

                // A save that fails keeps the window open with its changes.
                File.Move(package, package + ".keep");
                // A directory at the package's path makes saving fail.
                Directory.CreateDirectory(package);
                ui.Answer(DialogResult.Yes);
                form.Close();
                Assert.True(form.Visible);
                Assert.True(form.IsDirty);
                Directory.Delete(package);
                // The file is restored so the later steps and the final check read the real
                // package.
                File.Move(package + ".keep", package);

                ui.Answer(DialogResult.Cancel);
                form.Close();
                Assert.True(form.Visible);
                Assert.True(form.IsDirty);

                // No closes the window without saving.
                ui.Answer(DialogResult.No);
                form.Close();
                Assert.False(form.Visible);
            });
            // Property is still in the file, because its deletion was never saved.
            Assert.Equal("Property", ReadFile(package, "SELECT `Name` FROM `_Tables` WHERE `Name` = 'Property'"));
        }
    }
}
