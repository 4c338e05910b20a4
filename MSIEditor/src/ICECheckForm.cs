/*
 * Runs the ICE actions of a .cub file against the open package and lists their messages. Check
 * opens the window's file by name and merges the .cub into it. It then reads the action names from
 * _ICESequence, opens a session on that database and runs each action with UIHandler installed as
 * the external UI. UIHandler turns each message it receives into a list row, and the finally block
 * removes it before disposing the session, the .cub and the package.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MSIEditor.Utility;
using MSIHelper;

namespace MSIEditor
{
    /// <summary>
    /// Validates the open package with the Internal Consistency Evaluators of a .cub file: the
    /// .cub is merged into a transacted copy of the package, each action of its _ICESequence runs
    /// in a session on it, and each ICE message is listed. Nothing is committed, so neither the
    /// file nor the open window changes.
    /// </summary>
    public class ICECheckForm : Form
    {
        /// <summary>
        /// Names of the ICE message types 0 to 3.
        /// </summary>
        private static readonly string[] messageTypes = { "failure", "error", "warning", "info" };

        /// <summary>
        /// Supplies the file name shown in the title and the path that Check opens again.
        /// </summary>
        private readonly TemplateForm templateForm;

        private Label lblCube;
        private TextBox txtCube;
        private Button btnBrowse;
        private Button btnCheck;
        private ListView lvwMessages;
        private ColumnHeader colICE;
        private ColumnHeader colType;
        private ColumnHeader colDescription;
        private Button btnClose;

        public ICECheckForm(TemplateForm templateForm)
        {
            this.templateForm = templateForm;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblCube = new Label();
            this.txtCube = new TextBox();
            this.btnBrowse = new Button();
            this.btnCheck = new Button();
            this.lvwMessages = new ListView();
            this.colICE = new ColumnHeader();
            this.colType = new ColumnHeader();
            this.colDescription = new ColumnHeader();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lblCube
            // 
            this.lblCube.AutoSize = true;
            this.lblCube.Location = new System.Drawing.Point(12, 15);
            this.lblCube.Name = "lblCube";
            this.lblCube.Text = "ICE &file (.cub)";
            // 
            // txtCube
            // 
            this.txtCube.Location = new System.Drawing.Point(100, 12);
            this.txtCube.Name = "txtCube";
            this.txtCube.Size = new System.Drawing.Size(370, 20);
            this.txtCube.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(476, 11);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(34, 22);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(516, 11);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(75, 22);
            this.btnCheck.TabIndex = 2;
            this.btnCheck.Text = "C&heck";
            this.btnCheck.Click += new EventHandler(this.btnCheck_Click);
            // 
            // lvwMessages
            // 
            this.lvwMessages.Columns.AddRange(new ColumnHeader[] {
                this.colICE,
                this.colType,
                this.colDescription});
            this.lvwMessages.FullRowSelect = true;
            this.lvwMessages.Location = new System.Drawing.Point(12, 40);
            this.lvwMessages.Name = "lvwMessages";
            this.lvwMessages.Size = new System.Drawing.Size(579, 280);
            this.lvwMessages.TabIndex = 3;
            this.lvwMessages.View = System.Windows.Forms.View.Details;
            this.colICE.Text = "ICE";
            this.colICE.Width = 80;
            this.colType.Text = "Type";
            this.colType.Width = 70;
            this.colDescription.Text = "Description";
            this.colDescription.Width = 420;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(516, 328);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "&Close";
            // 
            // ICECheckForm
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(603, 360);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lvwMessages);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtCube);
            this.Controls.Add(this.lblCube);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ICECheckForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ICE check";
            this.Load += new EventHandler(this.ICECheckForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ICECheckForm_Load(object sender, EventArgs e)
        {
            this.Text = "ICE check - [" + templateForm.FileName + "]";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog oFileDialog = new OpenFileDialog();
            oFileDialog.Filter = "ICE File ( *.cub )|*.cub|All Files ( *.* )|*.*";
            if(oFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtCube.Text = oFileDialog.FileName;
            }
        }

        private void btnCheck_Click(object sender, EventArgs e)
        {
            // Trimming makes a path of only spaces count as missing; the same trimmed text is the
            // one opened below.
            if(string.IsNullOrEmpty(txtCube.Text.Trim()))
            {
                MessageBox.Show("Please select the ICE file (.cub) to check with.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCube.Focus();
                return;
            }

            Database database = null;
            Database cube = null;
            Database session = null;
            // Kept referenced here while the installer holds it.
            UIHandlerDelegate handler = new UIHandlerDelegate(UIHandler);
            try
            {
                // Transact mode lets the merge alter this database without writing to the file.
                database = new Database(templateForm.FileName, MSIDBOPEN.MSIDBOPEN_TRANSACT);
                try
                {
                    cube = new Database(txtCube.Text.Trim(), MSIDBOPEN.MSIDBOPEN_READONLY);
                    // A conflicting row makes Merge throw. This inner catch reports it as an ICE
                    // file problem and returns, and the outer finally still disposes the cube and
                    // the database.
                    database.Merge(cube);
                }
                catch(Exception exception)
                {
                    exception.HandleException(SeverityType.ContinueNoMessage);
                    MessageBox.Show("The ICE file could not be opened or merged." + Environment.NewLine + exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // All names are read and the view closed before the session opens. ORDER BY sets
                // the run order, for example Sequence 10 before 20.
                List<string> actions = new List<string>();
                using(MSIHelper.View view = database.OpenView("SELECT `Action` FROM `_ICESequence` ORDER BY `Sequence`"))
                {
                    view.Execute();
                    for(Record record = view.Fetch(); record != null; record = view.Fetch())
                    {
                        actions.Add(record.GetString(1));
                        // Each record owns a handle, released once its value is copied.
                        record.Dispose();
                    }
                    view.Close();
                }

                lvwMessages.Items.Clear();
                // A package path of '#' followed by a database handle opens a session on that
                // already open database, so the actions see the merged ICE tables.
                session = new Package("#" + database.MSIHandle.Handle).Open();
                // Installed just before the actions, so UIHandler receives what they report. The
                // USER filter limits it to user messages.
                Installer.SetExternalUI(handler, INSTALLLOGMODE.INSTALLLOGMODE_USER);
                foreach(string action in actions)
                {
                    // A failing action throws and ends the loop; rows already listed stay.
                    session.DoAction(action);
                }
            }
            catch(Exception exception)
            {
                exception.HandleException(SeverityType.ContinueNoMessage);
                MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The handler is removed first so no callback can arrive after this point.
                // KeepAlive stops the delegate from being collected before then.
                Installer.SetExternalUI(null, 0);
                GC.KeepAlive(handler);
                // Disposed in reverse order of opening; the null checks cover a failure before a
                // handle existed.
                if(session != null)
                {
                    session.Dispose();
                }
                if(cube != null)
                {
                    cube.Dispose();
                }
                if(database != null)
                {
                    database.Dispose();
                }
            }
        }

        /// <summary>
        /// Lists an ICE message: "ICEnn\t&lt;type 0-3&gt;\t&lt;description&gt;\t...".
        /// </summary>
        private int UIHandler(IntPtr context, int messageType, string message)
        {
            // For 'ICE03\t1\tBad value\tFile' the row is ICE03, error, Bad value. A text without
            // tabs lands whole in the first column, and a missing or out-of-range type, such as 7,
            // leaves the type empty.
            string[] fields = message.Split('\t');
            int type;
            string typeName = fields.Length > 1 && int.TryParse(fields[1], out type) && type >= 0 && type < messageTypes.Length ? messageTypes[type] : string.Empty;
            lvwMessages.Items.Add(new ListViewItem(new string[] { fields[0], typeName, fields.Length > 2 ? fields[2] : string.Empty }));
            return (int) CONTROL_ID.CONTROL_ID_OK;
        }
    }
}
