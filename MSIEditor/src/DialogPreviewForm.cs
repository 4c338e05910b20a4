/*
 * Lists the rows read from the installer database's Dialog table in a tree and lets the user show
 * or hide a live preview of the selected dialog. A UI preview object is opened in the constructor.
 * It is disposed by Hide, by a double-click on the shown node, or by closing the form, and it is
 * reopened when a dialog is shown again. Each node's Tag holds a bool that is true only while that
 * node's dialog is the one previewed. RefreshButtons casts it to enable Show or Hide, so every
 * node must carry a bool Tag.
 */
#region using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using MSIEditor.Utility;
using MSIHelper;

#endregion


namespace MSIEditor
{
    public partial class DialogPreviewForm : Form
    {
        private TreeView tvwList;
        private Button btnView;
        private Button btnCancel;
        private Button btnHide;
        private ImageList imageList1;

        /// <summary>
        /// Supplies the database whose Dialog table is listed and whose preview is opened; it is
        /// kept for the form's lifetime.
        /// </summary>
        private readonly TemplateForm templateForm;
        /// <summary>
        /// Null while no preview is open; OpenDialog creates a new one when it finds null, so it
        /// must be set back to null after each Dispose.
        /// </summary>
        private UIPreview preview;

        public DialogPreviewForm(TemplateForm templateForm)
        {
            this.templateForm = templateForm;
            InitializeComponent();
            // The preview is opened at once, so showing the first dialog needs no extra setup; it
            // stays open until a hide or OnClosed disposes it.
            preview = templateForm.Database.EnableUIPreview();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The null check covers a preview that was hidden before the form closed and never
            // reopened.
            if(preview != null)
            {
                preview.Dispose();
            }
        }

        private void RefreshButtons()
        {
            // With no selection both buttons keep their last state; otherwise Show is enabled only
            // for a node not currently previewed and Hide only for the one that is.
            if(tvwList.SelectedNode != null)
            {
                btnView.Enabled = !((bool) tvwList.SelectedNode.Tag);
                btnHide.Enabled = ((bool) tvwList.SelectedNode.Tag);
            }
        }

        private void OpenDialog()
        {
            if(tvwList.SelectedNode != null)
            {
                // Clearing every flag first keeps at most one node marked as shown, since the
                // preview displays one dialog at a time.
                for(int i=0; i<tvwList.Nodes.Count; i++)
                {
                    tvwList.Nodes[i].Tag = false;
                }
                if(preview == null)
                {
                    preview = templateForm.Database.EnableUIPreview();
                }
                // The node text is the value read from the first field of a fetched row, used here
                // as the dialog name.
                preview.PreviewDialog(tvwList.SelectedNode.Text);
                tvwList.SelectedNode.Tag = true;
            }
        }

        /// <summary>
        /// Runs the column query built from "Dialog" and the given table name and adds one
        /// top-level node per fetched row, its text taken from field 1 according to that column's
        /// type; for example an integer column holding 5 gives the node "5", and types other than
        /// string, integer, binary and object give an empty node.
        /// </summary>
        private void FillTableDetails(string table)
        {
            MSIHelper.View view = null;
            Record record = null;
            try
            {
                string sql = string.Format(MSIQuery.GET_COLUMNS_FROM_TABLE, "Dialog", table);
                view = templateForm.Database.OpenView(sql);
                view.Execute();
                record = view.Fetch();
                
                while(record != null)
                {
                    try
                    {
                        // The column type comes from the view's column-info record, not from the
                        // row itself, and that record is released as soon as its first field is
                        // read.
                        Record typeRecord = view[MSICOLINFO.MSICOLINFO_TYPES];
                        string columnType = typeRecord.GetString(1);
                        typeRecord.ClearData();
                        typeRecord.Dispose();

                        ColumnTag tag = new ColumnTag(columnType);
                        string data = string.Empty;
                        if(tag.Type == MSIColumnType.String || tag.Type == MSIColumnType.TemporaryString)
                        {
                            data = record.GetString(1);
                        }
                        else if(tag.Type == MSIColumnType.Integer || tag.Type == MSIColumnType.TemporaryInteger)
                        {
                            data = record.GetInteger(1).ToString();
                        }
                        else if(tag.Type == MSIColumnType.Binary)
                        {
                            data = "[Binary data]";
                        }
                        else if(tag.Type == MSIColumnType.TemporaryObject)
                        {
                            data = "[Object]";
                        }

                        // Every node starts unflagged, so the bool cast in RefreshButtons and the
                        // double-click handler holds for it.
                        TreeNode node = tvwList.Nodes.Add(data);
                        node.Tag = false;
                    }
                    catch(Exception exception)
                    {
                        // A failing row is logged without a message and skipped; the loop still
                        // releases it and fetches the next one.
                        ExceptionHandelling.HandleException(exception, SeverityType.ContinueNoMessage);
                    }

                    record.ClearData();
                    record.Dispose();
                    record = view.Fetch();
                }
            }
            catch(Exception exception)
            {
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

        private void btnView_Click(object sender, EventArgs e)
        {
            OpenDialog();
            RefreshButtons();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally, and OnClosed then
            // disposes the preview.
            DialogResult = DialogResult.Cancel;
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            if(preview != null)
            {
                preview.Dispose();
                preview = null;
                // No dialog is shown now, so every node can be shown again.
                for(int i=0; i<tvwList.Nodes.Count; i++)
                {
                    tvwList.Nodes[i].Tag = false;
                }
                RefreshButtons();
            }
        }

        private void tvwList_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if(!((bool) e.Node.Tag))
            {
                // Shows it as the Show button does, so only this node is marked as shown.
                OpenDialog();
            }
            else
            {
                // A double-click on the node already shown closes the preview and clears only that
                // node's flag.
                if(preview != null)
                {
                    preview.Dispose();
                    preview = null;
                    tvwList.SelectedNode.Tag = false;
                }
            }
            RefreshButtons();
        }

        private void tvwList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            RefreshButtons();
        }

        private void tvwList_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void tvwList_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            RefreshButtons();
        }

        private void DialogPreviewForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The image list hands out a copy, which is released once the icon is made.
                using(Bitmap bm = (Bitmap) imageList1.Images[0])
                {
                    // The form icon is built from the first image in the list, the same image the
                    // tree nodes use.
                    this.Icon = System.Drawing.Icon.FromHandle(bm.GetHicon());
                }
            }
            catch(Exception exception)
            {
                ExceptionHandelling.HandleException(exception);
            }
            // The tree is filled on Load, after the controls exist; errors are reported inside
            // FillTableDetails.
            FillTableDetails("Dialog");
        }
    }
}
