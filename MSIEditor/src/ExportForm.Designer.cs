namespace MSIEditor
{
    partial class ExportForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.lbxTables = new System.Windows.Forms.ListView();
            this.colTables = new System.Windows.Forms.ColumnHeader();
            this.gbxSelectTables = new System.Windows.Forms.GroupBox();
            this.btnInvert = new System.Windows.Forms.Button();
            this.btnUnselectAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.gbxOther = new System.Windows.Forms.GroupBox();
            this.lblExtension = new System.Windows.Forms.Label();
            this.cbxExtension = new System.Windows.Forms.ComboBox();
            this.lblSelectFolder = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.gbxSelectTables.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.gbxOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbxTables
            // 
            this.lbxTables.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lbxTables.CheckBoxes = true;
            this.lbxTables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTables});
            this.lbxTables.Location = new System.Drawing.Point(12, 21);
            this.lbxTables.Name = "lbxTables";
            this.lbxTables.Size = new System.Drawing.Size(292, 225);
            this.lbxTables.TabIndex = 0;
            this.lbxTables.UseCompatibleStateImageBehavior = false;
            this.lbxTables.View = System.Windows.Forms.View.Details;
            // 
            // colTables
            // 
            this.colTables.Text = "Tables";
            this.colTables.Width = 287;
            // 
            // gbxSelectTables
            // 
            this.gbxSelectTables.Controls.Add(this.btnInvert);
            this.gbxSelectTables.Controls.Add(this.btnUnselectAll);
            this.gbxSelectTables.Controls.Add(this.btnSelectAll);
            this.gbxSelectTables.Controls.Add(this.lbxTables);
            this.gbxSelectTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxSelectTables.Location = new System.Drawing.Point(0, 0);
            this.gbxSelectTables.Name = "gbxSelectTables";
            this.gbxSelectTables.Size = new System.Drawing.Size(312, 286);
            this.gbxSelectTables.TabIndex = 0;
            this.gbxSelectTables.TabStop = false;
            this.gbxSelectTables.Text = "Select tables you want to export";
            // 
            // btnInvert
            // 
            this.btnInvert.Location = new System.Drawing.Point(212, 257);
            this.btnInvert.Name = "btnInvert";
            this.btnInvert.Size = new System.Drawing.Size(94, 23);
            this.btnInvert.TabIndex = 3;
            this.btnInvert.Text = "&Invert selection";
            this.btnInvert.UseVisualStyleBackColor = true;
            this.btnInvert.Click += new System.EventHandler(this.btnInvert_Click);
            // 
            // btnUnselectAll
            // 
            this.btnUnselectAll.Location = new System.Drawing.Point(112, 257);
            this.btnUnselectAll.Name = "btnUnselectAll";
            this.btnUnselectAll.Size = new System.Drawing.Size(94, 23);
            this.btnUnselectAll.TabIndex = 2;
            this.btnUnselectAll.Text = "&Unselect all";
            this.btnUnselectAll.UseVisualStyleBackColor = true;
            this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(12, 257);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(94, 23);
            this.btnSelectAll.TabIndex = 1;
            this.btnSelectAll.Text = "&Select all";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 286);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(625, 42);
            this.pnlBottom.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(320, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(229, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.gbxSelectTables);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(312, 286);
            this.pnlLeft.TabIndex = 0;
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.gbxOther);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRight.Location = new System.Drawing.Point(312, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(313, 286);
            this.pnlRight.TabIndex = 1;
            // 
            // gbxOther
            // 
            this.gbxOther.Controls.Add(this.lblExtension);
            this.gbxOther.Controls.Add(this.cbxExtension);
            this.gbxOther.Controls.Add(this.lblSelectFolder);
            this.gbxOther.Controls.Add(this.btnBrowse);
            this.gbxOther.Controls.Add(this.txtPath);
            this.gbxOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxOther.Location = new System.Drawing.Point(0, 0);
            this.gbxOther.Name = "gbxOther";
            this.gbxOther.Size = new System.Drawing.Size(313, 286);
            this.gbxOther.TabIndex = 0;
            this.gbxOther.TabStop = false;
            this.gbxOther.Text = "Other option";
            // 
            // lblExtension
            // 
            this.lblExtension.AutoSize = true;
            this.lblExtension.Location = new System.Drawing.Point(15, 78);
            this.lblExtension.Name = "lblExtension";
            this.lblExtension.Size = new System.Drawing.Size(85, 13);
            this.lblExtension.TabIndex = 3;
            this.lblExtension.Text = "Select extension";
            // 
            // cbxExtension
            // 
            this.cbxExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxExtension.FormattingEnabled = true;
            this.cbxExtension.Items.AddRange(new object[] {
            ".idt",
            ".txt"});
            this.cbxExtension.Location = new System.Drawing.Point(150, 75);
            this.cbxExtension.Name = "cbxExtension";
            this.cbxExtension.Size = new System.Drawing.Size(158, 21);
            this.cbxExtension.TabIndex = 4;
            // 
            // lblSelectFolder
            // 
            this.lblSelectFolder.AutoSize = true;
            this.lblSelectFolder.Location = new System.Drawing.Point(15, 21);
            this.lblSelectFolder.Name = "lblSelectFolder";
            this.lblSelectFolder.Size = new System.Drawing.Size(225, 13);
            this.lblSelectFolder.TabIndex = 0;
            this.lblSelectFolder.Text = "Select folder where  you want to e&xport tables.";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(274, 44);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(34, 20);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(33, 44);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(235, 20);
            this.txtPath.TabIndex = 1;
            // 
            // ExportForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(625, 328);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export tables";
            this.Load += new System.EventHandler(this.ExportForm_Load);
            this.gbxSelectTables.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.gbxOther.ResumeLayout(false);
            this.gbxOther.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
