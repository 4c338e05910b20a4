/*
 * Shows one Windows Installer database file in a window: the constructor opens the file in
 * transacted mode and lists its tables in grdNavigate on the left, and selecting a table loads its
 * columns and rows into grdDetails on the right. Editing a cell writes the new value back through
 * a view, which finds the row by matching its other string and integer values. The edit then marks
 * the window dirty and raises MenuRefreshRequested so listeners can update their commands. Changes
 * reach the file only when SaveRecord commits the database. CloseAction, run from OnClosing,
 * offers to save before it disposes the database. The form also serves cut, copy, paste and delete
 * on the cell being edited, and the table commands: delete, import from and export to .idt files,
 * and summary information.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace MSIEditor
{
	/// <summary>
	/// Each instance owns one database handle from FillTable until CloseAction disposes it. The
	/// dialogs opened by ShowDialogForm, ICECheck and Export receive this form itself, so they can
	/// reach its public Database and FileName members.
	/// </summary>
	public class TemplateForm : Form, IEditHelper, IExportImport
	{
        /// <summary>
        /// Holds ctmNavigate, which is created with this container, so Dispose releases the menu
        /// along with the form.
        /// </summary>
        private IContainer components;
        
        /* TemplateForm : Start Region For Initialization */
        
            private DataGridView grdNavigate;
            /// <summary>
            /// Lets the user resize grdNavigate against grdDetails; it sits at x = 186, the table
            /// list's width.
            /// </summary>
            private Splitter spltMain;
            private DataGridView grdDetails;
            /// <summary>
            /// The one column of grdNavigate. Cell 0 of each row holds a table name, and every
            /// table command reads the name back from the selected cell.
            /// </summary>
            private DataGridViewTextBoxColumn colTables;
            private ContextMenuStrip ctmNavigate;
            /// <summary>
            /// Hidden in InitializeComponent, so the context menu shows delete, export and import.
            /// </summary>
            private ToolStripMenuItem mnuEditTable;
            private ToolStripMenuItem mnuDeleteTable;
            private ToolStripSeparator toolStripMenuItem1;
            private ToolStripMenuItem mnuExportTable;
            private ToolStripMenuItem mnuImportTable;
	
            /// <summary>
        		/// Clean up any resources being used.
        		/// </summary>
        		protected override void Dispose( bool disposing ) {
        			// Only the designer components are released here; the database and summary
        			// information are released in CloseAction.
        			if( disposing && components != null ) {
        				components.Dispose();
        			}
        			base.Dispose( disposing );
        		}
        		
        		void InitializeComponent ()
        		{
						// Every control is created first and then configured between
						// BeginInit/SuspendLayout and EndInit/ResumeLayout, so grid initialization
						// and layout run once, at the end.
						this.components = new System.ComponentModel.Container();
						System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateForm));
						this.grdNavigate = new System.Windows.Forms.DataGridView();
						this.colTables = new System.Windows.Forms.DataGridViewTextBoxColumn();
						// Built with this.components so that it is disposed with the form.
						this.ctmNavigate = new System.Windows.Forms.ContextMenuStrip(this.components);
						this.mnuEditTable = new System.Windows.Forms.ToolStripMenuItem();
						this.mnuDeleteTable = new System.Windows.Forms.ToolStripMenuItem();
						this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
						this.mnuExportTable = new System.Windows.Forms.ToolStripMenuItem();
						this.mnuImportTable = new System.Windows.Forms.ToolStripMenuItem();
						this.spltMain = new System.Windows.Forms.Splitter();
						this.grdDetails = new System.Windows.Forms.DataGridView();
						((System.ComponentModel.ISupportInitialize)(this.grdNavigate)).BeginInit();
						this.ctmNavigate.SuspendLayout();
						((System.ComponentModel.ISupportInitialize)(this.grdDetails)).BeginInit();
						this.SuspendLayout();
						// 
						// grdNavigate
						// 
						this.grdNavigate.AllowUserToAddRows = false;
						// The user cannot add, delete or resize rows in the table list; its rows
						// come only from FillTable and ReloadTables.
						this.grdNavigate.AllowUserToDeleteRows = false;
						this.grdNavigate.AllowUserToResizeColumns = false;
						this.grdNavigate.AllowUserToResizeRows = false;
						this.grdNavigate.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
						this.grdNavigate.BackgroundColor = System.Drawing.SystemColors.Window;
						this.grdNavigate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
						this.grdNavigate.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
						this.colTables});
						this.grdNavigate.ContextMenuStrip = this.ctmNavigate;
						this.grdNavigate.Dock = System.Windows.Forms.DockStyle.Left;
						this.grdNavigate.Location = new System.Drawing.Point(0, 0);
						// With MultiSelect off and CellSelect, at most one table name is selected.
						// The handlers read that name from SelectedCells[0].
						this.grdNavigate.MultiSelect = false;
						this.grdNavigate.Name = "grdNavigate";
						this.grdNavigate.RowHeadersVisible = false;
						this.grdNavigate.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
						this.grdNavigate.Size = new System.Drawing.Size(186, 423);
						this.grdNavigate.TabIndex = 0;
						// Any change of selection, by mouse, keyboard or code, loads the newly
						// selected table into grdDetails.
						this.grdNavigate.SelectionChanged += new System.EventHandler(this.grdNavigate_SelectionChanged);
						// 
						// colTables
						// 
						this.colTables.HeaderText = "Table";
						this.colTables.Name = "colTables";
						// Table names are never edited in place; a table is changed only through
						// the menu commands.
						this.colTables.ReadOnly = true;
						// 
						// ctmNavigate
						// 
						this.ctmNavigate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.mnuEditTable,
						this.mnuDeleteTable,
						this.toolStripMenuItem1,
						this.mnuExportTable,
						this.mnuImportTable});
						this.ctmNavigate.Name = "ctmNavigate";
						this.ctmNavigate.Size = new System.Drawing.Size(134, 98);
						// Before the menu shows, the right-clicked table is selected, so the menu
						// commands act on it.
						this.ctmNavigate.Opening += new System.ComponentModel.CancelEventHandler(this.ctmNavigate_Opening);
						// 
						// mnuEditTable
						// 
						this.mnuEditTable.Name = "mnuEditTable";
						this.mnuEditTable.Size = new System.Drawing.Size(133, 22);
						this.mnuEditTable.Text = "&Edit table";
						this.mnuEditTable.Visible = false;
						this.mnuEditTable.Click += new System.EventHandler(this.mnuEditTable_Click);
						// 
						// mnuDeleteTable
						// 
						this.mnuDeleteTable.Name = "mnuDeleteTable";
						this.mnuDeleteTable.Size = new System.Drawing.Size(133, 22);
						this.mnuDeleteTable.Text = "&Delete table";
						this.mnuDeleteTable.Click += new System.EventHandler(this.mnuDeleteTable_Click);
						// 
						// toolStripMenuItem1
						// 
						this.toolStripMenuItem1.Name = "toolStripMenuItem1";
						this.toolStripMenuItem1.Size = new System.Drawing.Size(130, 6);
						// 
						// mnuExportTable
						// 
						this.mnuExportTable.Name = "mnuExportTable";
						this.mnuExportTable.Size = new System.Drawing.Size(133, 22);
						this.mnuExportTable.Text = "E&xport table";
						this.mnuExportTable.Click += new System.EventHandler(this.mnuExportTable_Click);
						// 
						// mnuImportTable
						// 
						this.mnuImportTable.Name = "mnuImportTable";
						this.mnuImportTable.Size = new System.Drawing.Size(133, 22);
						this.mnuImportTable.Text = "&Import table";
						this.mnuImportTable.Click += new System.EventHandler(this.mnuImportTable_Click);
						// 
						// spltMain
						// 
						this.spltMain.Location = new System.Drawing.Point(186, 0);
						this.spltMain.Name = "spltMain";
						this.spltMain.Size = new System.Drawing.Size(3, 423);
						this.spltMain.TabIndex = 1;
						this.spltMain.TabStop = false;
						// 
						// grdDetails
						// 
						this.grdDetails.AllowUserToAddRows = false;
						// Rows cannot be added or deleted here; the only change this grid makes to
						// the database is a single cell edit.
						this.grdDetails.AllowUserToDeleteRows = false;
						this.grdDetails.AllowUserToOrderColumns = true;
						this.grdDetails.AllowUserToResizeRows = false;
						// FillTableDetails switches this sizing off while it fills the grid and
						// restores AllCells when done.
						this.grdDetails.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
						this.grdDetails.BackgroundColor = System.Drawing.SystemColors.Window;
						this.grdDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
						this.grdDetails.Dock = System.Windows.Forms.DockStyle.Fill;
						this.grdDetails.Location = new System.Drawing.Point(189, 0);
						// Single-cell selection keeps SelectedCells[0] the one cell that Copy
						// reads.
						this.grdDetails.MultiSelect = false;
						this.grdDetails.Name = "grdDetails";
						this.grdDetails.RowHeadersVisible = false;
						this.grdDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
						this.grdDetails.Size = new System.Drawing.Size(553, 423);
						this.grdDetails.TabIndex = 2;
						// The two handlers work as a pair: CellBeginEdit keeps the old value in
						// the cell's Tag, and CellEndEdit compares against it, writes the change
						// and clears it.
						this.grdDetails.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grdDetails_CellBeginEdit);
						this.grdDetails.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdDetails_CellEndEdit);
						// 
						// TemplateForm
						// 
						this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
						this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						this.ClientSize = new System.Drawing.Size(742, 423);
						// The fill-docked grdDetails is added first, so the left-docked table list
						// and the splitter take their space first and grdDetails gets the rest.
						this.Controls.Add(this.grdDetails);
						this.Controls.Add(this.spltMain);
						this.Controls.Add(this.grdNavigate);
						this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
						this.Name = "TemplateForm";
						// TemplateForm_Load replaces this title with the file name.
						this.Text = "Empty text";
						this.Load += new System.EventHandler(this.TemplateForm_Load);
						((System.ComponentModel.ISupportInitialize)(this.grdNavigate)).EndInit();
						this.ctmNavigate.ResumeLayout(false);
						((System.ComponentModel.ISupportInitialize)(this.grdDetails)).EndInit();
						this.ResumeLayout(false);

				}

        /* TemplateForm : Event */

      
        public event EventHandler MenuRefreshRequested;
        
        /* TemplateForm : Constructors & Properties */
         
        public TemplateForm(string fileName)
        {
            // fileName must be set before FillTable, which opens the database from it. FillTable
            // catches its own errors and reports them in a message, so a failed open leaves
            // success false and the creator should check Success. When at least one table was
            // listed, the first table's rows are loaded so the details grid starts filled.
            this.fileName = fileName;
            InitializeComponent();
            success = FillTable();
            if(grdNavigate.Rows.Count > 0)
            {
                FillTableDetails(grdNavigate.Rows[0].Cells[0].Value.ToString());
            }
        }
        
        /* TemplateForm : Members */
        
        public bool Success
        {
            get
            {
                return this.success;
            }
        }
        /// <summary>
        /// Set once by the constructor from FillTable's result.
        /// </summary>
        private readonly bool success;
        
        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }
        /// <summary>
        /// Path of the open file. It becomes the window title and is passed to SummaryForm.
        /// </summary>
        private readonly string fileName;
        
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
        }
        /// <summary>
        /// Set by every change made through this form: cell edits, table deletes, imports and
        /// summary edits. It is cleared only by a successful SaveRecord, or by answering No in
        /// CloseAction.
        /// </summary>
        private bool isDirty;

        public MSIHelper.Database Database
        {
            get
            {
                return this.database;
            }
        }
        /// <summary>
        /// Created by FillTable in transacted mode and disposed by CloseAction when the window
        /// closes.
        /// </summary>
        private MSIHelper.Database database;

        
        /// <summary>
        /// True while FillTableDetails rebuilds grdDetails, so CellEndEdit writes nothing back
        /// during the rebuild.
        /// </summary>
        private bool populatingTable = false;
        /// <summary>
        /// Opened by ShowSummary on first use and kept until SaveRecord or CloseAction persists and
        /// releases it.
        /// </summary>
        private MSIHelper.SummaryInformation information = null;
        
        /* TemplateForm : Event Handling */

       
         private void grdNavigate_SelectionChanged(object sender, EventArgs e)
        {
            // The table loaded is the selected one, which edits and exports also name, whether it
            // was chosen with the mouse or the keyboard. A row still being added has no name yet.
            string tableName;
            
            if(grdNavigate.SelectedCells.Count > 0 && grdNavigate.SelectedCells[0].Value != null)
            {
                tableName = grdNavigate.SelectedCells[0].Value.ToString();
                FillTableDetails(tableName);
            }
        }
        private void mnuImportTable_Click(object sender, EventArgs e)
        {
            // Same as choosing import from the host's commands: the chosen file is imported and
            // its table selected.
            Import();
        }

        private void grdDetails_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The old value is kept in the cell's Tag. CellEndEdit uses it to skip edits that
            // change nothing, as the key when no other column can be matched, and to restore the
            // cell after a failed write. Binary and object cells also keep their bytes in Tag, but
            // they are read-only, so no edit starts on them.
            grdDetails[e.ColumnIndex, e.RowIndex].Tag = grdDetails[e.ColumnIndex, e.RowIndex].Value;
        }

        private void grdDetails_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Edits ended by the grid being cleared and refilled are not written to the database.
            if(populatingTable)
            {
                return;
            }

            // An edit that leaves the value equal to the old one issues no query.
            if(grdDetails[e.ColumnIndex, e.RowIndex].Value.Equals(grdDetails[e.ColumnIndex, e.RowIndex].Tag))
            {
                return;
            }

            DataGridViewRow dataGridViewRow = grdDetails.Rows[e.RowIndex];
            // The selected table is the one whose rows FillTableDetails loaded into grdDetails.
            string tableName = grdNavigate.SelectedCells[0].Value.ToString();
            string validationKey = string.Empty;
            string columns = string.Empty; 
            // The values that the ? markers in validationKey stand for, in order.
            System.Collections.Generic.List<string> keyValues = new System.Collections.Generic.List<string>();

            // This loop builds two strings from the columns that carry a type tag. The first is
            // the select list of every tagged column, in grid order. The second is a WHERE clause
            // matching each string or integer column, other than the edited one, to the row's
            // current value. Binary and object columns are left out of the WHERE, because their
            // cells show placeholder text, not data.
            for(int i = 0; i < grdDetails.Columns.Count; i++)
            {
                Utility.ColumnTag columnTag = grdDetails.Columns[i].Tag as Utility.ColumnTag;
                if(columnTag != null)
                {
                    if(e.ColumnIndex != i)
                    {
                        if(columnTag.Type == Utility.MSIColumnType.String || columnTag.Type == Utility.MSIColumnType.TemporaryString
                        || columnTag.Type == Utility.MSIColumnType.Integer || columnTag.Type == Utility.MSIColumnType.TemporaryInteger)
                        {
                            // Values go in as ? markers, as text that an integer column reads as its
                            // number. Column names are quoted with backticks.
                            validationKey += "`" + grdDetails.Columns[i].HeaderText + "` = ? AND "; 
                            keyValues.Add(Convert.ToString(dataGridViewRow.Cells[i].Value));
                        }
                    }
                    // The first name goes in bare and each later one follows a comma, so a
                    // two-column table gives "`A`, `B`".
                    if(string.IsNullOrEmpty(columns))
                    {
                        columns = "`" + grdDetails.Columns[i].HeaderText + "`";
                    }
                    else
                    {
                        columns += ", `" + grdDetails.Columns[i].HeaderText + "`";
                    }
                }
            }
            // For example "`A` = ? AND `B` = ? AND " trims to "`A` = ? AND `B` = ? AND", and
            // removing the four characters of " AND" leaves "`A` = ? AND `B` = ?".
            validationKey = validationKey.Trim();

            if(!string.IsNullOrEmpty(validationKey))
            {
                validationKey = validationKey.Remove(validationKey.Length - (" AND").Length);
            }
            else
            {
                // With no other string or integer column to match on, the row is found by the
                // edited column's own old value, taken from Tag. In a one-column table where A
                // changes from x to y, the key becomes "`A` = ?" with x as its value. An edited
                // column without a type tag ends the edit with nothing written.
                Utility.ColumnTag columnTag = grdDetails.Columns[e.ColumnIndex].Tag as Utility.ColumnTag;
                if(columnTag != null)
                {
                    if(columnTag.Type == Utility.MSIColumnType.String || columnTag.Type == Utility.MSIColumnType.TemporaryString
                    || columnTag.Type == Utility.MSIColumnType.Integer || columnTag.Type == Utility.MSIColumnType.TemporaryInteger)
                    {
                        validationKey = "`" + grdDetails.Columns[e.ColumnIndex].HeaderText + "` = ?";
                        keyValues.Add(Convert.ToString(dataGridViewRow.Cells[e.ColumnIndex].Tag));
                    }          
                }
                else
                {
                    return;
                }   
            }

            // The column list and table name fill the GET_COLUMNS_FROM_TABLE format, and the WHERE
            // clause is appended. Its ? markers are filled from keyRecord when the view is
            // executed.
            string query = string.Format(MSIHelper.MSIQuery.GET_COLUMNS_FROM_TABLE, columns, tableName) + " WHERE " + validationKey; 

            MSIHelper.View view = null;
            MSIHelper.Record record = null;
            // One field per key value. Record fields are numbered from 1, so list entry i goes
            // into field i + 1.
            MSIHelper.Record keyRecord = new MSIHelper.Record(keyValues.Count);
            try
            {
                for(int i = 0; i < keyValues.Count; i++)
                {
                    keyRecord.SetString(i + 1, keyValues[i]);
                }
                view = database.OpenView(query);
                view.Execute(keyRecord);
                // Only the first matching row is fetched and changed.
                record = view.Fetch();
                
                // If no row matched, nothing is written, and the window does not become dirty.
                if(record != null && record.FieldCount > 0)
                {
                    // The select list follows grid order, so field e.ColumnIndex + 1 is the edited
                    // column when every column carries a type tag. The new value is set as text,
                    // like the key values. MSIMODIFY_REPLACE writes the record back through the
                    // view, and the change stays pending in the transaction until SaveRecord
                    // commits.
                    record.SetString((e.ColumnIndex + 1), grdDetails[e.ColumnIndex, e.RowIndex].Value.ToString());
                    view.Modify(MSIHelper.MSIMODIFY.MSIMODIFY_REPLACE, record);
                    isDirty = true;
                    OnMenuRefreshRequested();
                }
            }
            catch(Exception exception)
            { 
                Utility.ExceptionHandelling.HandleException(exception, Utility.SeverityType.ContinueNoMessage);
                // On failure the cell shows its old value again. The message is the view's own
                // error text when the view was opened, otherwise the exception's message.
                grdDetails[e.ColumnIndex, e.RowIndex].Value = grdDetails[e.ColumnIndex, e.RowIndex].Tag;
                if(view != null)
                {
                    string error = view.GetError();
                    MessageBox.Show(error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // The key record, the fetched record and the view are released whether or not the
                // write succeeded.
                keyRecord.Dispose();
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
            // Cleared so that the next edit of this cell starts from its own old value.
            grdDetails[e.ColumnIndex, e.RowIndex].Tag = null;
        }

        private void ctmNavigate_Opening(object sender, CancelEventArgs e)
        {
            // The mouse position is converted to the form's client coordinates and used as grid
            // coordinates. These agree because grdNavigate sits at the client origin, at Location
            // (0, 0) and docked left. A right-click on a table cell selects that cell, and through
            // SelectionChanged its table is loaded before the menu shows. A click outside any cell
            // cancels the menu.
            DataGridView.HitTestInfo hittest = grdNavigate.HitTest(this.PointToClient(Control.MousePosition).X, this.PointToClient(Control.MousePosition).Y);
            if(hittest.RowIndex >= 0 && hittest.ColumnIndex >= 0)
            {
                grdNavigate.ClearSelection();
                grdNavigate[hittest.ColumnIndex, hittest.RowIndex].Selected = true;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void mnuEditTable_Click(object sender, EventArgs e)
        {
            EditTable();
        }

        private void mnuDeleteTable_Click(object sender, EventArgs e)
        {
            // DeleteTable asks for confirmation itself before dropping the table.
            DeleteTable();
        }

        private void mnuExportTable_Click(object sender, EventArgs e)
        {
            // The chosen path is split into directory and file name, the two arguments
            // Database.Export takes, and the selected table is written there.
            SaveFileDialog sFileDialog = new SaveFileDialog();
            sFileDialog.Filter = "Windows Installer File  ( *.idt )|*.idt|Text File  ( *.txt )|*.txt|All Files ( *.* )|*.*";
            if(sFileDialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(sFileDialog.FileName);
                try
                {
                    string tableName = grdNavigate.SelectedCells[0].Value.ToString();
                    database.Export(tableName, fileInfo.Directory.FullName, fileInfo.Name);
                    MessageBox.Show("Table exported successfully.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch(Exception exception)
                {
                    // Any failure, including the selected-cell read, is logged without a message
                    // and then reported with one fixed error text.
                    Utility.ExceptionHandelling.HandleException(exception, Utility.SeverityType.ContinueNoMessage);
                    MessageBox.Show("Table export failed.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        
        private void TemplateForm_Load(object sender, EventArgs e)
        {
            // Runs once, when the form first loads, and titles the window with the full file path.
            this.Text = fileName;
        }
        
        /* TemplateForm : Event Trigging */
        
        protected internal virtual void OnMenuRefreshRequested()
        {
            // With no subscriber, nothing happens. Callers raise this after each change to the
            // dirty state, the selection or the table list.
            if(MenuRefreshRequested != null)
            {
                MenuRefreshRequested(this, EventArgs.Empty);
            }
        }
        
        /* TemplateForm : Utility Functions */
        
        public bool CloseAction()
        {
            // Returns whether the window may close. A clean window closes without a question. Yes
            // saves, No closes without committing the database, and Cancel keeps the window open.
            bool returnValue = true;
            if(isDirty == true)
            {
                DialogResult result = MessageBox.Show("Do you want to save record?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if(result == DialogResult.Yes)
                {
                    // A save that fails leaves the window dirty, and it stays open.
                    SaveRecord();
                    // For example, if Commit throws, isDirty stays true, so this returns false and
                    // OnClosing cancels the close.
                    returnValue = !isDirty;
                }
                else if(result == DialogResult.No)
                {
                    // Any summary information still open is persisted and released before the
                    // window is marked clean.
                    if(information != null)
                    {
                        information.Persist();
                        information.Dispose();
                        information = null;
                    }
                    isDirty = false;
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
            }
            // The database and the summary information are disposed only when closing goes ahead.
            // A cancelled close keeps them open for further use.
            if(returnValue && database != null)
            {
                // The table list may still move its selection as the window goes.
                grdNavigate.SelectionChanged -= grdNavigate_SelectionChanged;
                if(information != null)
                {
                    information.Dispose();
                }
                database.Dispose();
            }
            // Listeners are told on every call, whether or not the window closes.
            OnMenuRefreshRequested();
            return returnValue;
        }
        
        public void SaveRecord()
        {
            // The summary information is persisted and released before database.Commit, so its
            // write comes ahead of the commit.
            try
            {
                if(information != null)
                {
                    information.Persist();
                    information.Dispose();
                    information = null;
                }
                database.Commit();
                // Reached only when Commit returned. A failure skips it and leaves isDirty set,
                // which CloseAction relies on after asking to save.
                isDirty = false;
                MessageBox.Show("Information saved successfully.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch(Exception e)
            {
                Utility.ExceptionHandelling.HandleException(e, Utility.SeverityType.ContinueNoMessage);
                MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Raised after success and failure alike, so listeners see the current dirty state.
            OnMenuRefreshRequested();
        }
		
        private bool FillTable()
        {
            MSIHelper.View view = null;
            MSIHelper.Record record = null;
            try
            {
                // MSIDBOPEN_TRANSACT keeps every change pending until database.Commit in
                // SaveRecord.
                database = new MSIHelper.Database(fileName, MSIHelper.MSIDBOPEN.MSIDBOPEN_TRANSACT);
                // Each record from GET_TABLES carries one table name in field 1, and each becomes
                // one row of the list.
                view = database.OpenView(MSIHelper.MSIQuery.GET_TABLES);
                view.Execute();
                record = view.Fetch();
                // Each record is cleared and released before the next Fetch. Fetch returns null
                // after the last row, which ends the loop.
                while(record != null)
                {
                    grdNavigate.Rows.Add(record.GetString(1));
                    record.ClearData();
                    record.Dispose();
                    record = view.Fetch();
                }
                // True only when the database opened and every table was listed. Any exception is
                // shown and gives false.
                return true;
            }
            catch(Exception e)
            {
                Utility.ExceptionHandelling.HandleException(e, Utility.SeverityType.ContinueNoMessage);
                MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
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
            return false;
        }

        private void ReloadTables()
        {
            // Rebuilds the list from the database after a delete or an import. The caller then
            // chooses which table to select.
            grdNavigate.Rows.Clear();
            
            MSIHelper.View view = null;
            MSIHelper.Record record = null;
            try
            {
                view = database.OpenView(MSIHelper.MSIQuery.GET_TABLES);
                view.Execute();
                record = view.Fetch();
                while(record != null)
                {
                    grdNavigate.Rows.Add(record.GetString(1));
                    record.ClearData();
                    record.Dispose();
                    record = view.Fetch();
                }
            }
            catch(Exception e)
            {
                Utility.ExceptionHandelling.HandleException(e, Utility.SeverityType.ContinueNoMessage);
                MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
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
        
        private static string GetTableName(string name)
        {
            StreamReader file = null;
            try
            {
                file = new StreamReader(name);
                // The first two lines of an .idt file hold the column names and types.
                file.ReadLine();
                file.ReadLine();
                // Only the third line is used. For a third line "Property<tab>Property", the
                // result is "Property".
                string line = file.ReadLine();
                if(!string.IsNullOrEmpty(line))
                {
                    // The table name is the first tab-separated field of the file's third line. An
                    // unreadable or short file gives an empty string.
                    return line.Split('\t')[0];
                }
            }
            catch(Exception exception)
            {
                Utility.ExceptionHandelling.HandleException(exception, Utility.SeverityType.ContinueNoMessage);
            }
            finally
            {
                if(file != null)
                {
                    file.Close();
                }
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Rebuilds grdDetails for one table with two queries. The first lists the table's column
        /// names and creates one grid column for each. The second selects those columns in the same
        /// order and adds one grid row per record.
        /// </summary>
        private void FillTableDetails(string table)
        {
            // Column widths are not recomputed while cells are filled; AllCells is restored at the
            // end and sizes them once.
            grdDetails.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            // Set before the grid is cleared, so CellEndEdit writes nothing back while rows and
            // columns are removed and added.
            populatingTable = true;
            MSIHelper.View view = null;
            MSIHelper.Record record = null;
            grdDetails.Rows.Clear();
            grdDetails.Columns.Clear();
            
            try
            {
                string query = string.Format(MSIHelper.MSIQuery.GET_COLUMNS, table);
                // Counts the column names. The count bounds the per-row loop below, so every grid
                // column gets a value.
                int columns = 0;
                
                view = database.OpenView(query);
                view.Execute();
                record = view.Fetch();
                string columnNames = string.Empty;
                while(record != null)
                {
                    string columnName = record.GetString(1);
                    grdDetails.Columns.Add(columnName, columnName);
                    columnNames += ", `" + columnName + "`"; 
                    record.ClearData();
                    record.Dispose();
                    record = view.Fetch();
                    columns++;
                }
                // The first view is closed and released before the second is opened in the same
                // variable.
                view.Close();
                view.Dispose();

                // columnNames starts with a comma, for example ", `A`, `B`". Trim(',') removes
                // that leading comma and leaves " `A`, `B`" for the select list.
                query = string.Format(MSIHelper.MSIQuery.GET_COLUMNS_FROM_TABLE, columnNames.Trim(','), table);
                view = database.OpenView(query);
                view.Execute();
                record = view.Fetch();
                // Type tags are given to the columns while the first row is filled, and only then.
                // A table with no rows leaves its columns without tags.
                bool tagAssigned = false;
                while(record != null)
                {
                    int row = grdDetails.Rows.Add(1);
                    for(int i = 0; i < columns; i++)
                    {
                        try
                        {
                            // The types come from the second view's MSICOLINFO_TYPES record, one
                            // type string per selected column at field i + 1. ColumnTag turns that
                            // string into an MSIColumnType.
                            MSIHelper.Record cinfoRecord = view[MSIHelper.MSICOLINFO.MSICOLINFO_TYPES];
                            string type = cinfoRecord.GetString(i + 1);
                            cinfoRecord.ClearData();
                            cinfoRecord.Dispose();

                            Utility.ColumnTag columntag = new Utility.ColumnTag(type);
                            if(!tagAssigned)
                            {
                                grdDetails.Columns[i].Tag = columntag;
                            }
                            // String columns keep their text, and integer columns keep the value
                            // GetInteger returns.
                            if(columntag.Type == Utility.MSIColumnType.String || columntag.Type == Utility.MSIColumnType.TemporaryString)
                            {
                                grdDetails.Rows[row].Cells[i].Value = record.GetString(i + 1);
                            }
                            else if(columntag.Type == Utility.MSIColumnType.Integer || columntag.Type == Utility.MSIColumnType.TemporaryInteger)
                            {
                                grdDetails.Rows[row].Cells[i].Value = record.GetInteger(i + 1);
                            }
                            else if(columntag.Type == Utility.MSIColumnType.Binary)
                            {
                                // Binary and temporary object data are read as bytes into the
                                // cell's Tag, shown as placeholder text and made read-only, so
                                // CellBeginEdit never overwrites that Tag.
                                byte[] data = record.GetStream(i + 1);
                                grdDetails.Rows[row].Cells[i].Value = "[Binary data]";
                                grdDetails.Rows[row].Cells[i].Tag = data;
                                grdDetails.Rows[row].Cells[i].ReadOnly = true;
                            }
                            else if(columntag.Type == Utility.MSIColumnType.TemporaryObject)
                            {
                                byte[] data = record.GetStream(i + 1);
                                grdDetails.Rows[row].Cells[i].Value = "[Object]";
                                grdDetails.Rows[row].Cells[i].Tag = data;
                                grdDetails.Rows[row].Cells[i].ReadOnly = true;
                            }
                        }
                        catch(Exception exc)
                        {
                            // A failure on one cell shows "[Binary data]" there, and filling goes
                            // on with the next cell.
                            Utility.ExceptionHandelling.HandleException(exc, Utility.SeverityType.ContinueNoMessage);
                            grdDetails.Rows[row].Cells[i].Value = "[Binary data]";
                        }
                    }  
                    // From the second row on, the column tags are left as the first row set them.
                    tagAssigned = true;
                    record.ClearData();
                    record.Dispose();
                    record = view.Fetch();
                }
            }
            catch(Exception e)
            {
                Utility.ExceptionHandelling.HandleException(e, Utility.SeverityType.ContinueNoMessage);
                MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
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
            
            // Reached after errors too, because the catch above takes every exception, so the flag
            // and the sizing mode are restored.
            populatingTable = false;
            grdDetails.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
        }

        /* TemplateForm : IEditHelper Members */
        
        public bool CanCut
        {
            get
            {
                // Cutting needs a text box editing control with some text selected.
                if(grdDetails.EditingControl != null && grdDetails.EditingControl as DataGridViewTextBoxEditingControl != null
                && (grdDetails.EditingControl as DataGridViewTextBoxEditingControl).SelectionLength > 0)
                {
                    return true;
                }
                return false; 
            }    
        }
        
        public bool CanCopy
        {
            get
            {
                // Copy is possible while a details cell is being edited or selected, and otherwise
                // while a table name is selected.
                if(grdDetails.EditingControl != null || grdDetails.SelectedCells.Count > 0)
                {
                    return true;
                }
                else if(grdNavigate.SelectedCells.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        
        public bool CanPaste
        {
            get
            {
                // Any active editing control allows paste; Paste then acts only on a text box.
                if(grdDetails.EditingControl != null)
                {
                    return true;
                }
                return false;
            }    
        }
        
        public bool CanDelete
        {
            get
            {
                if(grdDetails.EditingControl != null && grdDetails.EditingControl as DataGridViewTextBoxEditingControl != null
                && (grdDetails.EditingControl as DataGridViewTextBoxEditingControl).SelectionLength > 0)
                {
                    return true;
                }
                return false;
            }
        }   
        
        public void Copy()
        {
            // Copy takes the first source that applies: the text in the cell being edited, then
            // the selected details cell, then the selected table name.
            if(grdDetails.EditingControl != null)
            {
                if(grdDetails.EditingControl as DataGridViewTextBoxEditingControl != null)
                {
                    (grdDetails.EditingControl as DataGridViewTextBoxEditingControl).Copy();
                }
            }
            else if(grdDetails.SelectedCells.Count > 0)
            {
                // Convert.ToString turns a null cell into empty text, and SetClipboardText then
                // clears the clipboard.
                SetClipboardText(Convert.ToString(grdDetails.SelectedCells[0].Value));
            }
            else if(grdNavigate.SelectedCells.Count > 0)
            {
                // The selected table name is copied as text.
                Clipboard.SetText(grdNavigate.SelectedCells[0].Value.ToString()); 
            }
        }
        
        public void Cut()
        {
            // Only the text selected in the cell being edited is cut; grid cells themselves are
            // never cut.
            if(grdDetails.EditingControl != null && grdDetails.EditingControl as DataGridViewTextBoxEditingControl != null)
            {
                (grdDetails.EditingControl as DataGridViewTextBoxEditingControl).Cut();
            }
        }
        
        public void Paste()
        {
            // Pastes into the cell being edited; the value is written to the database when the
            // edit ends.
            if(grdDetails.EditingControl != null && grdDetails.EditingControl as DataGridViewTextBoxEditingControl != null)
            {
                (grdDetails.EditingControl as DataGridViewTextBoxEditingControl).Paste();
            }
        }
        
        public void Delete()
        {
            if(grdDetails.EditingControl != null && grdDetails.EditingControl as DataGridViewTextBoxEditingControl != null)
            {
                // The selected text is removed with Cut and the earlier clipboard text is then put
                // back, or the clipboard emptied if it held none, so the removed text does not stay
                // on the clipboard.
                string clipBoardText = Clipboard.GetText();
                (grdDetails.EditingControl as DataGridViewTextBoxEditingControl).Cut();
                SetClipboardText(clipBoardText);
            }
        }

        /// <summary>
        /// SetText takes no empty text, so empty text empties the clipboard.
        /// </summary>
        private static void SetClipboardText(string text)
        {
            // Text from Clipboard.GetText or Convert.ToString is never null, so only its length is
            // checked.
            if(text.Length > 0)
            {
                Clipboard.SetText(text);
            }
            else
            {
                Clipboard.Clear();
            }
        }

        /* TemplateForm : IEditHelper Members End */
        
        /* TemplateForm : IExportImport Members */
        
        public bool CanEditTable
        {
            get
            {
                // The table commands need a selected table name.
                if(grdNavigate.SelectedCells.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        
        public bool CanDeleteTable
        {
            get
            {
                if(grdNavigate.SelectedCells.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        
        public void EditTable()
        {
        }
        
        public void DeleteTable()
        {
            // The table name is read before the confirmation, so the question can name it.
            string tableName = grdNavigate.SelectedCells[0].Value.ToString();
            if(MessageBox.Show("Are you sure you want to delete table '" + tableName + "'.", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // The DELETE_TABLE format is filled with the table name.
                string query = string.Format(MSIHelper.MSIQuery.DELETE_TABLE, tableName);
                MSIHelper.View view = null;
                try
                {
                    view = database.OpenView(query);
                    view.Execute();
                    // After the drop, the list is reloaded and the first remaining table is
                    // selected, and the window becomes dirty until the change is saved.
                    ReloadTables();
                    if(grdNavigate.RowCount > 0)
                    {
                        grdNavigate[0, 0].Selected = true;
                    }
                    isDirty = true;
                    OnMenuRefreshRequested();
                }
                catch(Exception exception)
                {
                    Utility.ExceptionHandelling.HandleException(exception, Utility.SeverityType.ContinueNoMessage);
                    if(view != null)
                    {
                        // When the view was opened, its own error text explains the failure;
                        // otherwise the exception's message is shown.
                        string error = view.GetError();
                        MessageBox.Show(error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    if(view != null)
                    {
                        view.Close();
                        view.Dispose();
                    }
                }
                
            }
        }
        
        public void ShowSummary()
        {
            if(information == null)
            {
                // Opened once and reused by later calls until SaveRecord or CloseAction releases
                // it, so edits made across several SummaryForm sessions are saved together.
                information = new MSIHelper.SummaryInformation(database, 18); 
            }
            SummaryForm summaryForm = new SummaryForm(information, fileName);
            summaryForm.ShowDialog();
            // A change made in SummaryForm makes this window dirty as well, so saving or closing
            // will persist it.
            if(summaryForm.IsDirty == true)
            {
                isDirty = true;
                OnMenuRefreshRequested(); 
            }
            summaryForm.Dispose();
        }
        
        public void ShowDialogForm()
        {
            // The preview dialog receives this form, and the call blocks until the dialog closes.
            DialogPreviewForm dialogForm = new DialogPreviewForm(this);
            dialogForm.ShowDialog();
        }

        public void ICECheck()
        {
            // The check dialog receives this form and runs modally.
            ICECheckForm iceForm = new ICECheckForm(this);
            iceForm.ShowDialog();
        }
        
        public void Import()
        {
            OpenFileDialog oFileDialog = new OpenFileDialog();
            oFileDialog.Filter = "Windows Installer File  ( *.idt )|*.idt|Text File  ( *.txt )|*.txt|All Files ( *.* )|*.*";
            oFileDialog.Multiselect = false;
            if(oFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(oFileDialog.FileName);
                    // The chosen path is split into directory and file name for Database.Import.
                    // The table list is then reloaded, so it includes the imported table.
                    database.Import(fileInfo.Directory.FullName, fileInfo.Name);
                    ReloadTables();
                    isDirty = true;
                    // The table name is read from the imported file so its row can be selected. An
                    // empty name matches no row, and the selection is left as ReloadTables left
                    // it.
                    string tableName = GetTableName(fileInfo.FullName);
                    for(int i = 0; i < grdNavigate.Rows.Count; i++)
                    {
                        if(grdNavigate.Rows[i].Cells[0].Value.ToString().Equals(tableName))
                        {
                            grdNavigate.ClearSelection();
                            grdNavigate.Rows[i].Cells[0].Selected = true;
                            // The imported table's rows are loaded explicitly, so grdDetails shows
                            // them even when the selection change does not reload them.
                            FillTableDetails(tableName);
                            break;
                        }
                    }
                    OnMenuRefreshRequested();
                }
                catch(Exception exception)
                {
                    Utility.ExceptionHandelling.HandleException(exception, Utility.SeverityType.ContinueNoMessage);
                    // Any failure, from the import or the reload, is reported with one fixed
                    // message.
                    MessageBox.Show("Table import failed.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        
        public void Export()
        {
            ExportForm exportForm = new ExportForm(this);
            // The export dialog receives this form and runs modally.
            exportForm.ShowDialog();
        }

        /* TemplateForm : IExportImport Members End */

        /* TemplateForm : Overriden Function */
        
        protected override void OnClosing(CancelEventArgs e)
        {
            // Every close attempt goes through CloseAction. A false result cancels the close and
            // keeps the database open.
            e.Cancel = !CloseAction();
            base.OnClosing(e);
        }

        /* TemplateForm : Overriden Function Ends */
	}
}
