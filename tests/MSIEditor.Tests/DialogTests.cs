/*
 * Drives each dialog a TemplateForm opens from inside Ui.Run, where queued Action<Form> answers
 * fill in and press the program's own dialogs in the order they appear, and Ui.Messages gathers
 * every message box text so a test can compare the whole sequence. Each test starts from the fresh
 * standard package that WindowTests builds in its own folder. The summary tests also write summary
 * information straight into the file through SetSummary, and read it back after Ui.Run returns, so
 * they check what reached the disk rather than what the window shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MSIHelper;
using Xunit;

namespace MSIEditor.Tests
{
    /// <summary>
    /// The dialogs an open window starts: export tables, summary information, dialog preview and
    /// ICE check.
    /// </summary>
    public class DialogTests : WindowTests
    {

        /// <summary>
        /// Sets up the export dialog with set, presses OK and closes it if it stays open.
        /// </summary>
        private static Action<Form> Export(Action<Form> set)
        {
            // Each call returns a separate answer. Ui takes one queued answer per dialog, so four
            // Export answers cover four Export calls in turn.
            return dialog =>
            {
                set(dialog);
                // Pressing OK runs the dialog's own checks. Any message box these raise is
                // answered OK by Ui's timer, and its text is added to ui.Messages.
                Ui.Click(dialog, "btnOK");
                // A dialog that a failed check kept open is ended here, so the form's Export call
                // returns and the next call shows a new dialog.
                dialog.DialogResult = DialogResult.Cancel;
            };
        }

        /// <summary>
        /// Checks exactly the listed tables by item text and unchecks all the others, so calling it
        /// with no names leaves nothing checked.
        /// </summary>
        private static void Check(Form dialog, params string[] tables)
        {
            foreach(ListViewItem item in Ui.Get<ListView>(dialog, "lbxTables").Items)
                item.Checked = tables.Contains(item.Text);
        }

        [Fact]
        public void ExportTablesChecksItsFieldsInOrder()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(Export(d => { }),
                    Export(d => Ui.Get<TextBox>(d, "txtPath").Text = Path.Combine(folder, "missing")),
                    Export(d => Ui.Get<TextBox>(d, "txtPath").Text = folder),
                    Export(d => { Ui.Get<TextBox>(d, "txtPath").Text = folder; Check(d, "Number"); }));
                // Each pass opens one export dialog, which takes the next of the four answers
                // queued above: no path, a missing folder, an existing folder with no table
                // checked, and then a table checked but no file type chosen.
                for(int i = 0; i < 4; i++)
                    form.Export();
                // Each answer fails on a different check, so the order of the messages shows that
                // the path is checked first, then whether the folder exists, then the tables, then
                // the file type.
                Assert.Equal(new[] {
                    "Please select folder where you would like to export tables.",
                    "Directory which you have selected doesnot exists.",
                    "Please check tables which you want to export.",
                    "Please select file type for export." }, ui.Messages);
            });
        }

        [Fact]
        public void ExportTablesWritesEachCheckedTableAndTellsWhichFailed()
        {
            string target = Path.Combine(folder, "export");
            // The folder has to exist, or the export stops at the path check.
            Directory.CreateDirectory(target);
            Action<Form> export = Export(d =>
            {
                Ui.Get<TextBox>(d, "txtPath").Text = target;
                Check(d, "Number", "Property");
                // Index 0 is the file type the assertions below expect, which writes files ending
                // in .idt.
                Ui.Get<ComboBox>(d, "cbxExtension").SelectedIndex = 0;
            });
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(export);
                form.Export();
                Assert.True(File.Exists(Path.Combine(target, "Number.idt")));
                // The first line of an exported table holds its column names, separated by tabs.
                Assert.Equal("Property\tValue", File.ReadLines(Path.Combine(target, "Property.idt")).First());

                // A folder in the way of a file makes that table's export fail.
                File.Delete(Path.Combine(target, "Property.idt"));
                // Only Property is blocked here, so Number still exports and the second message
                // names just Property.
                Directory.CreateDirectory(Path.Combine(target, "Property.idt"));
                // The same delegate can be queued again, because Ui dequeues an answer once it has
                // used it.
                ui.Answer(export);
                form.Export();
                File.Delete(Path.Combine(target, "Number.idt"));
                // With both files blocked, no table exports and the shorter failure message is
                // shown.
                Directory.CreateDirectory(Path.Combine(target, "Number.idt"));
                ui.Answer(export);
                form.Export();
                Assert.Equal(new[] {
                    "All tables exported successfully.",
                    "Export table completed successfully with following table export failed." + Environment.NewLine + "Property",
                    "Table export failed." }, ui.Messages);
            });
        }

        [Fact]
        public void SummaryChangesAreSavedWithTheDatabase()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(new Action<Form>(dialog =>
                {
                    // These values come from the summary that Packages.Build writes when it builds
                    // every package.
                    Assert.Equal("Demo package", Ui.Get<TextBox>(dialog, "txtSubject").Text);
                    Assert.Equal("Tester", Ui.Get<TextBox>(dialog, "txtAuthor").Text);
                    // The template "Intel;1033" is split: the part before the semicolon becomes
                    // the platform and the part after it the language.
                    Assert.Equal("Intel", Ui.Get<ComboBox>(dialog, "cbxPlatform").SelectedItem);
                    Assert.Equal("1033", Ui.Get<TextBox>(dialog, "txtLanguage").Text);
                    Assert.Equal("{11111111-2222-3333-4444-555555555555}", Ui.Get<TextBox>(dialog, "txtRevision").Text);
                    Ui.Get<TextBox>(dialog, "txtTitle").Text = "New title";
                    Ui.Get<ComboBox>(dialog, "cbxPlatform").SelectedItem = "x64";
                    Ui.Get<CheckBox>(dialog, "chkCompressed").Checked = true;
                    Ui.Get<DateTimePicker>(dialog, "dtpCreated").Value = new DateTime(2020, 5, 17, 10, 30, 0);
                    Ui.Click(dialog, "btnOk");
                }));
                form.ShowSummary();
                // Pressing OK only marks the window as changed. Nothing reaches the file until
                // SaveRecord.
                Assert.True(form.IsDirty);
                form.SaveRecord();
            });
            // This reads the file after Ui.Run has returned and every form is disposed, so it sees
            // only what was saved.
            using(var database = new Database(package, MSIDBOPEN.MSIDBOPEN_READONLY))
            using(var information = new SummaryInformation(database, 0))
            {
                Assert.Equal("New title", information.Title);
                // The platform and the unchanged language are joined back into one template.
                Assert.Equal("x64;1033", information.Template);
                Assert.True(information.Compressed);
                Assert.False(information.ShortFileNames);
                Assert.Equal(new DateTime(2020, 5, 17, 10, 30, 0), information.Created);
                // A date the dialog never set, and an empty comment, are written back as they were
                // read.
                Assert.Equal(DateTime.MinValue, information.Printed);
                Assert.Equal("", information.Comments);
            }
        }

        private void SetSummary(Action<SummaryInformation> set)
        {
            // Persist writes the changed properties into the summary stream, and Commit then
            // writes the direct-mode database to disk. Both run before the objects are disposed.
            using(var database = new Database(package, MSIDBOPEN.MSIDBOPEN_DIRECT))
            using(var information = new SummaryInformation(database, 10))
            {
                set(information);
                information.Persist();
                database.Commit();
            }
        }

        [Fact]
        public void SummaryKeepsWhatItDoesNotShowAndWritesNothingFromAFailedLoadOrSave()
        {
            // Read-only recommended, compressed with a flag no check box shows, a platform not listed.
            SetSummary(information => { information.Security = 2; information.Words = 10; information.Template = "Arm64;1033"; });
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(new Action<Form>(dialog =>
                {
                    // The stored Security value 2 appears as index 1, so list positions do not
                    // equal stored values.
                    Assert.Equal(1, Ui.Get<ComboBox>(dialog, "cbxSecurity").SelectedIndex);
                    // The first dialog is closed with OK and no change made.
                    Ui.Click(dialog, "btnOk");
                }), new Action<Form>(dialog =>
                {
                    Ui.Get<TextBox>(dialog, "txtAuthor").Text = "Someone";
                    // A character count that is not a number makes OK fail with "Unable to save
                    // summary information." The dialog stays open, so Cancel is what closes it.
                    Ui.Get<TextBox>(dialog, "txtCharacter").Text = "x";
                    Ui.Click(dialog, "btnOk");
                    Ui.Click(dialog, "btnCancel");
                }), new Action<Form>(dialog =>
                {
                    // The author typed in the failed dialog was not kept.
                    Assert.Equal("Tester", Ui.Get<TextBox>(dialog, "txtAuthor").Text);
                    // Index 2 is read back below as the stored Security value 4.
                    Ui.Get<ComboBox>(dialog, "cbxSecurity").SelectedIndex = 2;
                    Ui.Click(dialog, "btnOk");
                }));
                form.ShowSummary();
                form.ShowSummary();
                // Neither an unchanged OK nor a failed one marks the window as changed.
                Assert.False(form.IsDirty);
                Assert.Equal("Unable to save summary information.", ui.Messages.Last());
                form.ShowSummary();
                // Saving clears the changed state, so the Close below asks nothing.
                form.SaveRecord();
                form.Close();
            });
            using(var database = new Database(package, MSIDBOPEN.MSIDBOPEN_READONLY))
            using(var information = new SummaryInformation(database, 0))
            {
                Assert.Equal(4, information.Security);
                // The Words value and the unlisted platform survive a save, even though the dialog
                // shows only some of them.
                Assert.Equal(10, information.Words);
                Assert.Equal("Arm64;1033", information.Template);
                Assert.Equal("Tester", information.Author);
            }

            // A template the dialog cannot read shows the error and leaves only Cancel.
            SetSummary(information => information.Template = "Intel");
            Ui.Run(ui =>
            {
                ui.Answer(new Action<Form>(dialog =>
                {
                    Assert.False(Ui.Get<Button>(dialog, "btnOk").Enabled);
                    Ui.Click(dialog, "btnCancel");
                }));
                Open(package).ShowSummary();
                // The only message is the load error. Cancel adds nothing.
                Assert.Single(ui.Messages);
            });
        }

        [Fact]
        public void DialogPreviewListsTheDialogsAndShowsAndHidesThem()
        {
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(new Action<Form>(dialog =>
                {
                    TreeView list = Ui.Get<TreeView>(dialog, "tvwList");
                    // The tree lists the Dialog table's rows in table order.
                    Assert.Equal(new[] { "WelcomeDlg", "ExitDlg" }, list.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    list.SelectedNode = list.Nodes[1];
                    // Showing the preview disables View and enables Hide. Hiding reverses both and
                    // sets the preview field back to null.
                    Ui.Click(dialog, "btnView");
                    Assert.False(Ui.Get<Button>(dialog, "btnView").Enabled);
                    Assert.True(Ui.Get<Button>(dialog, "btnHide").Enabled);
                    Ui.Click(dialog, "btnHide");
                    Assert.Null(Ui.Get(dialog, "preview"));
                    Assert.True(Ui.Get<Button>(dialog, "btnView").Enabled);
                    Assert.False(Ui.Get<Button>(dialog, "btnHide").Enabled);
                    Ui.Click(dialog, "btnCancel");
                }));
                form.ShowDialogForm();
                // Showing and hiding the preview raised no message.
                Assert.Empty(ui.Messages);
            });
        }

        [Fact]
        public void ICECheckListsALineForEachICEInSequenceOrder()
        {
            // The cube's _ICESequence table lists ICE02 before ICE01 but gives them sequence
            // numbers 20 and 10.
            string cube = Packages.Build(folder, "rules.cub",
                "_ICESequence\nAction\tCondition\tSequence\ns72\tS255\tI2\n_ICESequence\tAction\nICE02\t\t20\nICE01\t\t10",
                "CustomAction\nAction\tType\tSource\tTarget\ns72\ti2\tS72\tS255\nCustomAction\tAction\nICE01\t1\tlib\tICE01\nICE02\t1\tlib\tICE02");
            // The package's bytes are kept so the test can show afterwards that checking never
            // changes the file.
            byte[] before = File.ReadAllBytes(package);
            Ui.Run(ui =>
            {
                TemplateForm form = Open(package);
                ui.Answer(new Action<Form>(dialog =>
                {
                    // Checking with an empty cube path gives the first message, which asks for a
                    // .cub file.
                    Ui.Click(dialog, "btnCheck");
                    // A path that is not a .cub file gives the second message and lists nothing.
                    Ui.Get<TextBox>(dialog, "txtCube").Text = Path.Combine(folder, "test.msi.txt");
                    Ui.Click(dialog, "btnCheck");
                    Assert.Equal(0, Ui.Get<ListView>(dialog, "lvwMessages").Items.Count);

                    Ui.Get<TextBox>(dialog, "txtCube").Text = cube;
                    Ui.Click(dialog, "btnCheck");
                    var lines = Ui.Get<ListView>(dialog, "lvwMessages").Items.Cast<ListViewItem>().ToList();
                    // The lines follow sequence order, not the order of the table's rows.
                    Assert.Equal(new[] { "ICE01", "ICE02" }, lines.Select(l => l.Text));
                    Assert.Equal("info", lines[0].SubItems[1].Text);
                    Ui.Click(dialog, "btnClose");
                }));
                form.ICECheck();
                Assert.Equal("Please select the ICE file (.cub) to check with.", ui.Messages[0]);
                Assert.StartsWith("The ICE file could not be opened or merged.", ui.Messages[1]);
                // The successful check added no message.
                Assert.Equal(2, ui.Messages.Count);
                // The cube's tables merged for the check do not appear in the window's table list.
                Assert.DoesNotContain("_ICESequence", Ui.Get<DataGridView>(form, "grdNavigate").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            });
            Assert.Equal(before, File.ReadAllBytes(package));
        }
    }
}
