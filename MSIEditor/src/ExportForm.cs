/*
 * Exports chosen tables of the open installer database into files in a folder the user picks. Load
 * titles the form with the database file name and lists every table returned by the table query as
 * a checkable item. The select, unselect and invert buttons only change those checks. OK runs
 * ValidateForm and, only if it passes, ExportTables, which writes each checked table to a file
 * named after it with the chosen extension and then reports which tables failed.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using MSIEditor.Utility;
using MSIHelper;

#endregion


namespace MSIEditor
{
    public partial class ExportForm : Form
    {
        /// <summary>
        /// Gives the file name for the title and the database whose tables are listed and exported.
        /// </summary>
        private readonly TemplateForm templateForm;

        #region Variable Declaration
        private ListView lbxTables;
        private GroupBox gbxSelectTables;
        private Button btnSelectAll;
        private Button btnInvert;
        private Button btnUnselectAll;
        private Panel pnlBottom;
        private Button btnCancel;
        private Button btnOK;
        private Panel pnlLeft;
        private Panel pnlRight;
        private GroupBox gbxOther;
        private Label lblSelectFolder;
        private Button btnBrowse;
        private TextBox txtPath;
        private ColumnHeader colTables;
        private Label lblExtension;
        private ComboBox cbxExtension;
        #endregion

        public ExportForm(TemplateForm templateForm)
        {
            this.templateForm = templateForm;
            InitializeComponent();
        }

        #region Form events

        private void ExportForm_Load(object sender, EventArgs e)
        {
            // For a file named "Setup.msi" the title reads "Export table - [Setup.msi]".
            this.Text = "Export table - [" + templateForm.FileName + "]";
            FillExistingTables();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A failed check leaves the form open with focus on the field to correct. On success
            // the OK result is set even if some tables failed, since ExportTables reports failures
            // itself.
            if(ValidateForm())
            {
                ExportTables();
                DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            for(int i=0; i<lbxTables.Items.Count; i++)
            {
                if(lbxTables.Items[i].Checked == false)
                {
                    lbxTables.Items[i].Checked = true;
                }
            }
        }

        private void btnUnselectAll_Click(object sender, EventArgs e)
        {
            for(int i=0; i<lbxTables.Items.Count; i++)
            {
                if(lbxTables.Items[i].Checked == true)
                {
                    lbxTables.Items[i].Checked = false;
                }
            }
        }

        private void btnInvert_Click(object sender, EventArgs e)
        {
            for(int i=0; i<lbxTables.Items.Count; i++)
            {
                // Each item flips on its own, so items that are checked, unchecked and checked
                // become unchecked, checked and unchecked.
                lbxTables.Items[i].Checked = !lbxTables.Items[i].Checked;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The chosen folder is copied into the path box, where the user can also type a path;
            // cancelling the browser leaves the box as it was.
            FolderBrowserDialog browseDialog = new FolderBrowserDialog();
            browseDialog.Description = "Please select folder where you would like to export the tables.";
            if(browseDialog.ShowDialog() == DialogResult.OK)
            {
                txtPath.Text = browseDialog.SelectedPath;
            }
        }

        #endregion

        #region Other methods
        private void FillExistingTables()
        {
            MSIHelper.View view = null;
            Record record = null;
            try
            {
                // Each row's first field is taken as a table name; every row is released as soon
                // as it is read.
                view = templateForm.Database.OpenView(MSIQuery.GET_TABLES);
                view.Execute();
                record = view.Fetch();

                while(record != null)
                {
                    this.lbxTables.Items.Add(record.GetString(1));
                    record.ClearData();
                    record.Dispose();
                    record = view.Fetch();
                }
            }
            catch(Exception exception)
            {
                // On error the list keeps the tables added before the failure, and the message is
                // also shown to the user.
                ExceptionHandelling.HandleException(exception, SeverityType.ContinueNoMessage);
                MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Set only if an exception left a fetched row unreleased; after a normal loop it
                // is already null.
                if(record != null)
                {
                    record.ClearData();
                    record.Dispose();
                }
                if(view != null)
                {
                    view.Close();
                    view.Dispose();
                }
            }
        }

        private bool ValidateForm()
        {
            // Checks run in this order and stop at the first failure: a path is given, the folder
            // exists, at least one table is checked, and an extension is chosen.
            if(string.IsNullOrEmpty(txtPath.Text))
            {
                MessageBox.Show("Please select folder where you would like to export tables.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtPath.Focus();
                return false;
            }
            // The path is trimmed here and in ExportTables, so spaces typed around it in the box
            // do not matter.
            if(!Directory.Exists(txtPath.Text.Trim()))
            {
                MessageBox.Show("Directory which you have selected doesnot exists.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtPath.Focus();
                return false;
            }
            if(lbxTables.CheckedItems.Count == 0)
            {
                MessageBox.Show("Please check tables which you want to export.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                lbxTables.Focus();
                return false;
            }
            // The drop-down list starts with nothing chosen, giving index -1 until the user picks
            // .idt or .txt.
            if(cbxExtension.SelectedIndex == -1)
            {
                MessageBox.Show("Please select file type for export.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cbxExtension.Focus();
                return false;
            }
            return true;
        }

        private void ExportTables()
        {
            List<string> fails = new List<string>();

            for(int i=0; i<lbxTables.CheckedItems.Count; i++)
            {
                try
                {
                    // The target file name is the table name plus the chosen extension; for
                    // example table "Property" with ".idt" gives "Property.idt" in the trimmed
                    // folder.
                    templateForm.Database.Export(lbxTables.CheckedItems[i].Text, txtPath.Text.Trim(), lbxTables.CheckedItems[i].Text + cbxExtension.SelectedItem);
                }
                catch(Exception exception)
                {
                    // A failing table is logged without a message and recorded, so the loop goes
                    // on with the remaining tables.
                    ExceptionHandelling.HandleException(exception, SeverityType.ContinueNoMessage);
                    fails.Add(lbxTables.CheckedItems[i].Text);
                }
            }

            // With 4 tables checked, 0 failures gives the success note, 1 to 3 failures give a
            // warning that lists the failed names, and 4 failures give the plain error.
            if(fails.Count == 0)
            {
                MessageBox.Show("All tables exported successfully.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if(fails.Count != lbxTables.CheckedItems.Count)
            {
                string msg = "Export table completed successfully with following table export failed.";
                for(int i=0; i<fails.Count; i++)
                {
                    msg += Environment.NewLine + fails[i];
                }
                MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("Table export failed.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
