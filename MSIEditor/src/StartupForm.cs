/*
 * Hosts one TemplateForm per opened package as MDI children and routes each menu command to the
 * active one. Open keeps a new window only when it reports Success. It then subscribes the
 * window's MenuRefreshRequested and FormClosed to the same refresh handler that child activation
 * and the opening of the Edit and Table menus use. RefreshMenus enables items from the active
 * window's state. The click handlers cast ActiveMdiChild without a null check and rely on those
 * items being disabled when no window is active.
 */
using System;
using System.Windows.Forms;

namespace MSIEditor
{
    /// <summary>
    /// The main window: an MDI parent holding one TemplateForm per open file. Its menus act on the
    /// active window through IEditHelper and IExportImport, and are refreshed whenever a window
    /// asks for it, is activated or closes.
    /// </summary>
    public class StartupForm : Form
    {
        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuOpen;
        private ToolStripMenuItem mnuSave;
        private ToolStripMenuItem mnuClose;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuEdit;
        private ToolStripMenuItem mnuCut;
        private ToolStripMenuItem mnuCopy;
        private ToolStripMenuItem mnuPaste;
        private ToolStripMenuItem mnuDelete;
        private ToolStripMenuItem mnuTable;
        private ToolStripMenuItem mnuDeleteTable;
        private ToolStripMenuItem mnuExportTables;
        private ToolStripMenuItem mnuImportTable;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuSummary;
        private ToolStripMenuItem mnuDialogPreview;
        private ToolStripMenuItem mnuICECheck;

        public StartupForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the items exist; with no window yet, Save, Close,
            // Edit, Table and Tools start disabled.
            RefreshMenus();
        }

        private void InitializeComponent()
        {
            this.mnuMain = new MenuStrip();
            this.mnuFile = new ToolStripMenuItem();
            this.mnuOpen = new ToolStripMenuItem();
            this.mnuSave = new ToolStripMenuItem();
            this.mnuClose = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.mnuExit = new ToolStripMenuItem();
            this.mnuEdit = new ToolStripMenuItem();
            this.mnuCut = new ToolStripMenuItem();
            this.mnuCopy = new ToolStripMenuItem();
            this.mnuPaste = new ToolStripMenuItem();
            this.mnuDelete = new ToolStripMenuItem();
            this.mnuTable = new ToolStripMenuItem();
            this.mnuDeleteTable = new ToolStripMenuItem();
            this.mnuExportTables = new ToolStripMenuItem();
            this.mnuImportTable = new ToolStripMenuItem();
            this.mnuTools = new ToolStripMenuItem();
            this.mnuSummary = new ToolStripMenuItem();
            this.mnuDialogPreview = new ToolStripMenuItem();
            this.mnuICECheck = new ToolStripMenuItem();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new ToolStripItem[] {
                this.mnuFile,
                this.mnuEdit,
                this.mnuTable,
                this.mnuTools});
            this.mnuMain.Name = "mnuMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuOpen,
                this.mnuSave,
                this.mnuClose,
                this.toolStripMenuItem1,
                this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Text = "&Open...";
            this.mnuOpen.Click += new EventHandler(this.mnuOpen_Click);
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Text = "&Save";
            this.mnuSave.Click += new EventHandler(this.mnuSave_Click);
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.Text = "&Close";
            this.mnuClose.Click += new EventHandler(this.mnuClose_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuCut,
                this.mnuCopy,
                this.mnuPaste,
                this.mnuDelete});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Text = "&Edit";
            this.mnuEdit.DropDownOpening += new EventHandler(this.menus_RefreshRequested);
            this.mnuCut.Name = "mnuCut";
            this.mnuCut.Text = "Cu&t";
            this.mnuCut.Click += new EventHandler(this.mnuCut_Click);
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Text = "&Copy";
            this.mnuCopy.Click += new EventHandler(this.mnuCopy_Click);
            this.mnuPaste.Name = "mnuPaste";
            this.mnuPaste.Text = "&Paste";
            this.mnuPaste.Click += new EventHandler(this.mnuPaste_Click);
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Text = "&Delete";
            this.mnuDelete.Click += new EventHandler(this.mnuDelete_Click);
            // 
            // mnuTable
            // 
            this.mnuTable.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuDeleteTable,
                this.mnuExportTables,
                this.mnuImportTable});
            this.mnuTable.Name = "mnuTable";
            this.mnuTable.Text = "&Table";
            this.mnuTable.DropDownOpening += new EventHandler(this.menus_RefreshRequested);
            this.mnuDeleteTable.Name = "mnuDeleteTable";
            this.mnuDeleteTable.Text = "&Delete table";
            this.mnuDeleteTable.Click += new EventHandler(this.mnuDeleteTable_Click);
            this.mnuExportTables.Name = "mnuExportTables";
            this.mnuExportTables.Text = "E&xport tables...";
            this.mnuExportTables.Click += new EventHandler(this.mnuExportTables_Click);
            this.mnuImportTable.Name = "mnuImportTable";
            this.mnuImportTable.Text = "&Import table...";
            this.mnuImportTable.Click += new EventHandler(this.mnuImportTable_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuSummary,
                this.mnuDialogPreview,
                this.mnuICECheck});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Text = "T&ools";
            this.mnuSummary.Name = "mnuSummary";
            this.mnuSummary.Text = "&Summary information...";
            this.mnuSummary.Click += new EventHandler(this.mnuSummary_Click);
            this.mnuDialogPreview.Name = "mnuDialogPreview";
            this.mnuDialogPreview.Text = "&Dialog preview...";
            this.mnuDialogPreview.Click += new EventHandler(this.mnuDialogPreview_Click);
            this.mnuICECheck.Name = "mnuICECheck";
            this.mnuICECheck.Text = "&ICE check...";
            this.mnuICECheck.Click += new EventHandler(this.mnuICECheck_Click);
            // 
            // StartupForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.mnuMain);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.mnuMain;
            this.Name = "StartupForm";
            this.Text = "Easy MSI Editor";
            this.MdiChildActivate += new EventHandler(this.menus_RefreshRequested);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Menus other than File > Open and Exit need an open window; Save needs unsaved changes.
        /// </summary>
        private void RefreshMenus()
        {
            // The as cast yields null both with no child and with a child of another type; each &&
            // below then stops before a property is read through null.
            TemplateForm templateForm = ActiveMdiChild as TemplateForm;
            bool open = templateForm != null;
            mnuSave.Enabled = open && templateForm.IsDirty;
            mnuClose.Enabled = open;
            mnuEdit.Enabled = open;
            mnuCut.Enabled = open && templateForm.CanCut;
            mnuCopy.Enabled = open && templateForm.CanCopy;
            mnuPaste.Enabled = open && templateForm.CanPaste;
            mnuDelete.Enabled = open && templateForm.CanDelete;
            // Export and Import have no rule of their own: they are reachable only while Table is
            // enabled.
            mnuTable.Enabled = open;
            mnuDeleteTable.Enabled = open && templateForm.CanDeleteTable;
            // Tools needs no refresh on opening because its items have no state of their own
            // beyond this.
            mnuTools.Enabled = open;
        }

        /// <summary>
        /// Serves a window's activation, its MenuRefreshRequested and its closing, and the opening
        /// of the Edit and Table menus, whose Can... properties follow the grids' selection and
        /// editing without an event.
        /// </summary>
        private void menus_RefreshRequested(object sender, EventArgs e)
        {
            RefreshMenus();
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog oFileDialog = new OpenFileDialog();
            oFileDialog.Filter = "Windows Installer Package ( *.msi )|*.msi|All Files ( *.* )|*.*";
            if(oFileDialog.ShowDialog() == DialogResult.OK)
            {
                // A file that cannot be opened has shown its error already and gets no window.
                TemplateForm templateForm = new TemplateForm(oFileDialog.FileName);
                if(templateForm.Success)
                {
                    templateForm.MdiParent = this;
                    // Lets the window ask for a refresh when state that the menus read changes.
                    templateForm.MenuRefreshRequested += new EventHandler(this.menus_RefreshRequested);
                    // After a close, the menus follow whichever window is then active, or are
                    // disabled when none is left.
                    templateForm.FormClosed += new FormClosedEventHandler(this.menus_RefreshRequested);
                    templateForm.Show();
                }
                else
                {
                    // Releases the form that was built but never shown.
                    templateForm.Dispose();
                }
            }
        }

        /// <summary>
        /// Save is enabled only while the active child is a TemplateForm with unsaved changes, so
        /// the cast is not null here.
        /// </summary>
        private void mnuSave_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as TemplateForm).SaveRecord();
        }

        private void mnuClose_Click(object sender, EventArgs e)
        {
            ActiveMdiChild.Close();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The Edit items are enabled only for an active TemplateForm whose matching Can...
        /// property is true; the cast relies on that window implementing IEditHelper.
        /// </summary>
        private void mnuCut_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IEditHelper).Cut();
        }

        private void mnuCopy_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IEditHelper).Copy();
        }

        private void mnuPaste_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IEditHelper).Paste();
        }

        private void mnuDelete_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IEditHelper).Delete();
        }

        /// <summary>
        /// Enabled only when the active window's CanDeleteTable is true.
        /// </summary>
        private void mnuDeleteTable_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IExportImport).DeleteTable();
        }

        private void mnuExportTables_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IExportImport).Export();
        }

        private void mnuImportTable_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IExportImport).Import();
        }

        private void mnuSummary_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IExportImport).ShowSummary();
        }

        private void mnuDialogPreview_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IExportImport).ShowDialogForm();
        }

        private void mnuICECheck_Click(object sender, EventArgs e)
        {
            (ActiveMdiChild as IExportImport).ICECheck();
        }
    }
}
