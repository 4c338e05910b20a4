namespace MSIEditor
{
    partial class DialogPreviewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogPreviewForm));
            this.tvwList = new System.Windows.Forms.TreeView();
            this.btnView = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHide = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvwList
            // 
            this.tvwList.HideSelection = false;
            this.tvwList.ImageKey = "formViewIcon.gif";
            this.tvwList.ImageList = this.imageList1;
            this.tvwList.Location = new System.Drawing.Point(2, 3);
            this.tvwList.Name = "tvwList";
            this.tvwList.SelectedImageIndex = 0;
            this.tvwList.Size = new System.Drawing.Size(282, 248);
            this.tvwList.TabIndex = 0;
            this.tvwList.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwList_NodeMouseDoubleClick);
            this.tvwList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwList_AfterSelect);
            this.tvwList.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwList_NodeMouseClick);
            this.tvwList.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvwList_BeforeSelect);
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(290, 171);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(113, 23);
            this.btnView.TabIndex = 1;
            this.btnView.Text = "&Show dialog";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(290, 228);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(113, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHide
            // 
            this.btnHide.Location = new System.Drawing.Point(290, 200);
            this.btnHide.Name = "btnHide";
            this.btnHide.Size = new System.Drawing.Size(113, 23);
            this.btnHide.TabIndex = 3;
            this.btnHide.Text = "&Hide dialog";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "formViewIcon.gif");
            // 
            // DialogPreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 253);
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.tvwList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DialogPreviewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dialog Preview";
            this.Load += new System.EventHandler(this.DialogPreviewForm_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
