/*
 * Lets the user view and change the summary fields of one SummaryInformation object that the
 * caller holds. The Load handler copies each field into a control. Along the way it shows dates
 * the pickers cannot display as MinDate, turns Security into a list index, and splits Template
 * into a platform selection and a language text. OK runs ValidateForm and then SaveRecord.
 * SaveRecord parses the three numbers first, then writes back each field whose control differs and
 * sets isDirty for each write. Cancel writes nothing, and IsDirty reports whether any write took
 * place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MSIEditor.Utility;
using MSIHelper;

namespace MSIEditor
{
    /// <summary>
    /// Dialog that edits a SummaryInformation object in place. Changes are written to it only when
    /// OK succeeds, and IsDirty reports whether any field was changed.
    /// </summary>
    public class SummaryForm : Form
    {
        /// <summary>
        /// The object being shown and edited. SaveRecord writes into it directly, so the changes
        /// are seen through the caller's own reference and nothing is returned.
        /// </summary>
        private readonly SummaryInformation information;
        /// <summary>
        /// Used only to build the window caption in the Load handler.
        /// </summary>
        private readonly string fileName;
        /// <summary>
        /// This is set by SaveRecord and never cleared. A number that does not parse fails OK
        /// before any field is changed.
        /// </summary>
        private bool isDirty;

        private System.ComponentModel.IContainer components;
        private Label lblTitle;
        private TextBox txtTitle;
        private TextBox txtAuthor;
        private Label lblAuthor;
        private TextBox txtApplication;
        private Label lblApplication;
        private TextBox txtCharacter;
        private Label lblCharacter;
        private TextBox txtCodePage;
        private Label lblCodePage;
        private TextBox txtComments;
        private Label lblComments;
        private CheckBox chkCompressed;
        private DateTimePicker dtpCreated;
        private Label lblCreated;
        private CheckBox chkAdministrativeImage;
        private TextBox txtKeywords;
        private Label lblKeyWords;
        private TextBox txtLastAuthor;
        private Label lblLastAuthor;
        private TextBox txtPages;
        private Label lblPages;
        private Label lblPrinted;
        private TextBox txtRevision;
        private Label lblRevision;
        private DateTimePicker dtpPrinted;
        private ComboBox cbxSecurity;
        private Label lblSecurity;
        private DateTimePicker dtpSaved;
        private Label lblSaved;
        private CheckBox chkShortFileNames;
        private TextBox txtSubject;
        private Label lblSubject;
        private TextBox txtLanguage;
        private Label lblPlatform;
        private Button btnOk;
        private Button btnCancel;
        private Label lblLanguage;
        private ComboBox cbxPlatform;
        private Button btnNewGuid;

        /// <summary>
        /// Both arguments are stored before InitializeComponent runs. The controls are filled
        /// later, by the Load handler, when the form is first shown.
        /// </summary>
        public SummaryForm(SummaryInformation information, string fileName)
        {
            this.information = information;
            this.fileName = fileName;

            InitializeComponent();
        }

        private void SummaryForm_Load(object sender, EventArgs e)
        {
            // A null fileName concatenates as empty text, which gives the caption "Summary
            // information - []".
            Text = "Summary information - [" + fileName + "]";

            try
            {
                chkAdministrativeImage.Checked = information.AdministrativeImage;
                txtApplication.Text = information.Application;
                txtAuthor.Text = information.Author;
                // Characters, CodePage and Pages are shown as plain decimal text. SaveRecord
                // compares against these same ToString forms to decide whether a number changed.
                txtCharacter.Text = information.Characters.ToString();
                txtCodePage.Text = information.CodePage.ToString();
                txtComments.Text = information.Comments;
                chkCompressed.Checked = information.Compressed;

                // Assigning a DateTimePicker a Value outside MinDate..MaxDate throws. An
                // out-of-range date is therefore shown as MinDate, which SaveRecord treats as "not
                // set".
                if (information.Created < dtpCreated.MaxDate && information.Created > dtpCreated.MinDate)
                    dtpCreated.Value = information.Created;
                else
                    dtpCreated.Value = dtpCreated.MinDate;
                // The Tag keeps the stored date, including one the picker could not display.
                dtpCreated.Tag = information.Created;
                txtKeywords.Text = information.Keywords;
                txtLastAuthor.Text = information.LastAuthor;
                txtPages.Text = information.Pages.ToString();

                if (information.Printed < dtpPrinted.MaxDate && information.Printed > dtpPrinted.MinDate)
                    dtpPrinted.Value = information.Printed;
                else
                    dtpPrinted.Value = dtpPrinted.MinDate;
                dtpPrinted.Tag = information.Printed;
                txtRevision.Text = information.Revision;

                if (information.Saved < dtpSaved.MaxDate && information.Saved > dtpSaved.MinDate)
                    dtpSaved.Value = information.Saved;
                else
                    dtpSaved.Value = dtpSaved.MinDate;
                dtpSaved.Tag = information.Saved;
                // The stored values 0, 2 and 4 are the three items. A value beyond them throws,
                // and the fields after this one stay unloaded.
                cbxSecurity.SelectedIndex = information.Security / 2;
                chkShortFileNames.Checked = information.ShortFileNames;
                txtSubject.Text = information.Subject;

                // The Template is expected as "platform;language", for example "Intel;1033".
                // Without a ';', Split(';')[1] throws, and Title is never loaded.
                if (!String.IsNullOrEmpty(information.Template))
                {
                    // If the platform is not one of the list items, the selection stays unchanged.
                    cbxPlatform.SelectedItem = information.Template.Split(';')[0];
                    // Only the text between the first and second ';' reaches the language box, so
                    // "Intel;1033;x" shows 1033.
                    txtLanguage.Text = information.Template.Split(';')[1];
                }
                txtTitle.Text = information.Title;
            }
            catch(Exception ex)
            {
                // A failure here leaves every control after the failing one at its designer
                // default, so OK is turned off and those defaults are never saved.
                ex.HandleException( SeverityType.ContinueMessage );
                // Cancel stays enabled, so the user can still leave the dialog without anything
                // being written.
                btnOk.Enabled = false;
            }
        }
        /// <summary>
        /// Setting DialogResult on a modal form closes it. The SummaryInformation object is not
        /// touched here, and isDirty keeps whatever earlier OK attempts set.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Method to save summary information record
        /// </summary>
        /// <returns></returns>
        private bool SaveRecord()
        {
            // Fields are written one at a time inside this block. An exception raised after the
            // parsing, such as from Equals called on a null string property, leaves the fields
            // written before it changed and isDirty possibly set.
            try
            {
                // The numbers are parsed before any field is written, so text that is no number
                // changes nothing.
                int characters = Int32.Parse(txtCharacter.Text);
                // Int32.Parse accepts surrounding white space but throws on any other non-numeric
                // text or on values outside the Int32 range. For example, "3000000000" raises an
                // OverflowException, which the catch below reports.
                int codePage = Int32.Parse(txtCodePage.Text);
                int pages = Int32.Parse(txtPages.Text);

                //Save Application
                if (!information.Application.Equals(txtApplication.Text.Trim()))
                {
                    // The comparison uses trimmed text, but the untrimmed text is stored. Leading
                    // or trailing spaces alone do not count as a change. When they come with
                    // another edit, the spaces are saved.
                    information.Application = txtApplication.Text;
                    isDirty = true;
                }

                //Save Author
                if (!information.Author.Equals(txtAuthor.Text.Trim()))
                {
                    information.Author = txtAuthor.Text;
                    isDirty = true;
                }

                //Save Character
                if (!information.Characters.ToString().Equals(txtCharacter.Text.Trim()))
                {
                    information.Characters = characters;
                    isDirty = true;
                }

                //Save code page
                if (!information.CodePage.ToString().Equals(txtCodePage.Text.Trim()))
                {
                    information.CodePage = codePage;
                    isDirty = true;
                }

                //save comments
                if (!information.Comments.Equals(txtComments.Text.Trim()))
                {
                    information.Comments = txtComments.Text;
                    isDirty = true;
                }

                //save keyword
                if (!information.Keywords.Equals(txtKeywords.Text.Trim()))
                {
                    information.Keywords = txtKeywords.Text;
                    isDirty = true;
                }

                //Save last author
                if (!information.LastAuthor.Equals(txtLastAuthor.Text.Trim()))
                {
                    information.LastAuthor = txtLastAuthor.Text;
                    isDirty = true;
                }

                //save number of pages
                if (!information.Pages.ToString().Equals(txtPages.Text.Trim()))
                {
                    information.Pages = pages;
                    isDirty = true;
                }

                //save revision
                if (!information.Revision.Equals(txtRevision.Text.Trim()))
                {
                    information.Revision = txtRevision.Text;
                    isDirty = true;
                }

                //save security
                if (!information.Security.Equals(cbxSecurity.SelectedIndex * 2))
                {
                    information.Security = cbxSecurity.SelectedIndex * 2;
                    isDirty = true;
                }

                //save subject
                if (!information.Subject.Equals(txtSubject.Text.Trim()))
                {
                    information.Subject = txtSubject.Text;
                    isDirty = true;
                }

                //save title
                if (!information.Title.Equals(txtTitle.Text.Trim()))
                {
                    information.Title = txtTitle.Text;
                    isDirty = true;
                }

                // Words is rebuilt from the three checkboxes. Any other bits in the stored value
                // are kept.
                SOURCETYPE words = (SOURCETYPE) information.Words & ~(SOURCETYPE.SOURCETYPE_SHORTFILENAMES | SOURCETYPE.SOURCETYPE_ADMINIMAGE | SOURCETYPE.SOURCETYPE_COMPRESSED);
                if (chkShortFileNames.Checked)
                    words |= SOURCETYPE.SOURCETYPE_SHORTFILENAMES;

                if (chkAdministrativeImage.Checked)
                    words |= SOURCETYPE.SOURCETYPE_ADMINIMAGE;

                if (chkCompressed.Checked)
                    words |= SOURCETYPE.SOURCETYPE_COMPRESSED;

                // If the checkbox states match the three bits already in Words, the rebuilt value
                // equals the stored one and nothing is written.
                if (!information.Words.Equals((int)words))
                {
                    information.Words = (int)words;
                    isDirty = true;
                }

                //save template
                string template;
                // With no platform selected, the stored platform is kept, and "Intel" is assumed
                // when none is stored. For example, x64 with language 1033 gives "x64;1033", and
                // no selection with language 1033 and no stored template gives "Intel;1033".
                if (cbxPlatform.SelectedIndex != -1)
                    template = cbxPlatform.SelectedItem.ToString();
                else if (information.Template.Contains(";"))
                    template = information.Template.Split(';')[0];
                else
                    template = "Intel";
                // The separator is always added, even when the language box is empty, so Intel
                // with no language gives "Intel;".
                template = template + ";" + txtLanguage.Text.Trim();
                // The same trimmed string is used for both the comparison and the write, so a
                // value written here compares equal on the next OK.
                if (!information.Template.Equals(template.Trim()))
                {
                    information.Template = template.Trim();
                    isDirty = true;
                }

                //Save date saved
                if (information.Saved != dtpSaved.Value && dtpSaved.MinDate != dtpSaved.Value)
                {
                    // A picker left at MinDate is the placeholder for an unset or out-of-range
                    // date, so the stored date is kept. The same rule applies to Created and
                    // Printed.
                    information.Saved = dtpSaved.Value;
                    isDirty = true;
                }

                //Save date created
                if (information.Created != dtpCreated.Value && dtpCreated.MinDate != dtpCreated.Value)
                {
                    information.Created = dtpCreated.Value;
                    isDirty = true;
                }

                //Save date printed
                if (information.Printed != dtpPrinted.Value && dtpPrinted.MinDate != dtpPrinted.Value)
                {
                    information.Printed = dtpPrinted.Value;
                    isDirty = true;
                }
                // Returning true lets btnOk_Click set DialogResult, which closes the modal dialog.
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException( SeverityType.ContinueMessage );
                // On failure the dialog stays open, so the user can correct the input and press OK
                // again.
                MessageBox.Show(
                    "Unable to save summary information.",
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand );
            }
            return false;
        }
        
        /// <summary>
        /// Returns true in every case, so the number parsing in SaveRecord is the only step that
        /// can stop OK.
        /// </summary>
        private bool ValidateForm()
        {
            return true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The && short-circuits, so SaveRecord runs only when ValidateForm returns true.
            if (ValidateForm() && SaveRecord())
            {
                // Setting DialogResult closes the dialog when it is shown modally. When SaveRecord
                // fails, this line is skipped and the form stays open.
                DialogResult = DialogResult.OK;
            }
        }

        public bool IsDirty
        {
            // After Cancel this can still be true, if an earlier OK attempt wrote some fields
            // before failing.
            get { return isDirty; }
        }

        private void btnNewGuid_Click(object sender, EventArgs e)
        {
            // This produces an upper-case GUID in braces, for example
            // "{1B4E28BA-2FA1-11D2-883F-0016D3CCA427}". Only the text box changes; nothing is
            // stored until OK.
            txtRevision.Text = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
        }

        /// <summary>
        /// The base disposal also disposes the child controls added in InitializeComponent.
        /// components is disposed only when it has been assigned.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the Click and Load handlers. Both combo boxes
        /// use DropDownList, so only list items can be selected. The Security items, in order, are
        /// indices 0 to 2, which the Load handler and SaveRecord map to stored values 0, 2 and 4.
        /// Neither button is set as AcceptButton or given a DialogResult, so the dialog closes only
        /// through their Click handlers or the window's close box. An &amp; in a label's text sets
        /// its Alt-key mnemonic, which moves focus to the control with the next TabIndex.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.txtTitle = new TextBox();
            this.txtAuthor = new TextBox();
            this.lblAuthor = new Label();
            this.txtApplication = new TextBox();
            this.lblApplication = new Label();
            this.txtCharacter = new TextBox();
            this.lblCharacter = new Label();
            this.txtCodePage = new TextBox();
            this.lblCodePage = new Label();
            this.txtComments = new TextBox();
            this.lblComments = new Label();
            this.chkCompressed = new CheckBox();
            this.dtpCreated = new DateTimePicker();
            this.lblCreated = new Label();
            this.chkAdministrativeImage = new CheckBox();
            this.txtKeywords = new TextBox();
            this.lblKeyWords = new Label();
            this.txtLastAuthor = new TextBox();
            this.lblLastAuthor = new Label();
            this.txtPages = new TextBox();
            this.lblPages = new Label();
            this.lblPrinted = new Label();
            this.txtRevision = new TextBox();
            this.lblRevision = new Label();
            this.dtpPrinted = new DateTimePicker();
            this.cbxSecurity = new ComboBox();
            this.lblSecurity = new Label();
            this.dtpSaved = new DateTimePicker();
            this.lblSaved = new Label();
            this.chkShortFileNames = new CheckBox();
            this.txtSubject = new TextBox();
            this.lblSubject = new Label();
            this.txtLanguage = new TextBox();
            this.lblPlatform = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.lblLanguage = new Label();
            this.cbxPlatform = new ComboBox();
            this.btnNewGuid = new Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new Point(318, 242);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(27, 13);
            this.lblTitle.TabIndex = 36;
            this.lblTitle.Text = "&Title";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new Point(376, 239);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new Size(215, 20);
            this.txtTitle.TabIndex = 37;
            // 
            // txtAuthor
            // 
            this.txtAuthor.Location = new Point(79, 61);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new Size(215, 20);
            this.txtAuthor.TabIndex = 4;
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new Point(21, 64);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new Size(38, 13);
            this.lblAuthor.TabIndex = 3;
            this.lblAuthor.Text = "&Author";
            // 
            // txtApplication
            // 
            this.txtApplication.Location = new Point(79, 35);
            this.txtApplication.Name = "txtApplication";
            this.txtApplication.Size = new Size(215, 20);
            this.txtApplication.TabIndex = 2;
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new Point(21, 38);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new Size(59, 13);
            this.lblApplication.TabIndex = 1;
            this.lblApplication.Text = "A&pplication";
            // 
            // txtCharacter
            // 
            this.txtCharacter.Location = new Point(79, 87);
            this.txtCharacter.Name = "txtCharacter";
            this.txtCharacter.Size = new Size(215, 20);
            this.txtCharacter.TabIndex = 6;
            // 
            // lblCharacter
            // 
            this.lblCharacter.AutoSize = true;
            this.lblCharacter.Location = new Point(21, 90);
            this.lblCharacter.Name = "lblCharacter";
            this.lblCharacter.Size = new Size(53, 13);
            this.lblCharacter.TabIndex = 5;
            this.lblCharacter.Text = "Cha&racter";
            // 
            // txtCodePage
            // 
            this.txtCodePage.BackColor = SystemColors.Window;
            this.txtCodePage.Location = new Point(79, 113);
            this.txtCodePage.Name = "txtCodePage";
            this.txtCodePage.Size = new Size(215, 20);
            this.txtCodePage.TabIndex = 8;
            // 
            // lblCodePage
            // 
            this.lblCodePage.AutoSize = true;
            this.lblCodePage.Location = new Point(21, 116);
            this.lblCodePage.Name = "lblCodePage";
            this.lblCodePage.Size = new Size(59, 13);
            this.lblCodePage.TabIndex = 7;
            this.lblCodePage.Text = "Code &page";
            // 
            // txtComments
            // 
            this.txtComments.Location = new Point(79, 139);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.ScrollBars = ScrollBars.Both;
            this.txtComments.Size = new Size(215, 70);
            this.txtComments.TabIndex = 10;
            // 
            // lblComments
            // 
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new Point(21, 142);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new Size(56, 13);
            this.lblComments.TabIndex = 9;
            this.lblComments.Text = "C&omments";
            // 
            // chkCompressed
            // 
            this.chkCompressed.AutoSize = true;
            this.chkCompressed.Location = new Point(79, 215);
            this.chkCompressed.Name = "chkCompressed";
            this.chkCompressed.Size = new Size(84, 17);
            this.chkCompressed.TabIndex = 11;
            this.chkCompressed.Text = "Co&mpressed";
            this.chkCompressed.UseVisualStyleBackColor = true;
            // 
            // dtpCreated
            // 
            this.dtpCreated.CustomFormat = "dd/MM/yyyy hh:mm tt";
            this.dtpCreated.Format = DateTimePickerFormat.Custom;
            this.dtpCreated.Location = new Point(79, 238);
            this.dtpCreated.Name = "dtpCreated";
            this.dtpCreated.Size = new Size(215, 20);
            this.dtpCreated.TabIndex = 13;
            // 
            // lblCreated
            // 
            this.lblCreated.AutoSize = true;
            this.lblCreated.Location = new Point(21, 242);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new Size(44, 13);
            this.lblCreated.TabIndex = 12;
            this.lblCreated.Text = "Create&d";
            // 
            // chkAdministrativeImage
            // 
            this.chkAdministrativeImage.AutoSize = true;
            this.chkAdministrativeImage.Location = new Point(79, 12);
            this.chkAdministrativeImage.Name = "chkAdministrativeImage";
            this.chkAdministrativeImage.Size = new Size(122, 17);
            this.chkAdministrativeImage.TabIndex = 0;
            this.chkAdministrativeImage.Text = "Administrative &image";
            this.chkAdministrativeImage.UseVisualStyleBackColor = true;
            // 
            // txtKeywords
            // 
            this.txtKeywords.Location = new Point(79, 264);
            this.txtKeywords.Name = "txtKeywords";
            this.txtKeywords.Size = new Size(215, 20);
            this.txtKeywords.TabIndex = 15;
            // 
            // lblKeyWords
            // 
            this.lblKeyWords.AutoSize = true;
            this.lblKeyWords.Location = new Point(21, 267);
            this.lblKeyWords.Name = "lblKeyWords";
            this.lblKeyWords.Size = new Size(53, 13);
            this.lblKeyWords.TabIndex = 14;
            this.lblKeyWords.Text = "&Keywords";
            // 
            // txtLastAuthor
            // 
            this.txtLastAuthor.Location = new Point(376, 9);
            this.txtLastAuthor.Name = "txtLastAuthor";
            this.txtLastAuthor.Size = new Size(215, 20);
            this.txtLastAuthor.TabIndex = 17;
            // 
            // lblLastAuthor
            // 
            this.lblLastAuthor.AutoSize = true;
            this.lblLastAuthor.Location = new Point(318, 12);
            this.lblLastAuthor.Name = "lblLastAuthor";
            this.lblLastAuthor.Size = new Size(60, 13);
            this.lblLastAuthor.TabIndex = 16;
            this.lblLastAuthor.Text = "&Last author";
            // 
            // txtPages
            // 
            this.txtPages.Location = new Point(376, 35);
            this.txtPages.Name = "txtPages";
            this.txtPages.Size = new Size(215, 20);
            this.txtPages.TabIndex = 19;
            // 
            // lblPages
            // 
            this.lblPages.AutoSize = true;
            this.lblPages.Location = new Point(318, 38);
            this.lblPages.Name = "lblPages";
            this.lblPages.Size = new Size(37, 13);
            this.lblPages.TabIndex = 18;
            this.lblPages.Text = "Pa&ges";
            // 
            // lblPrinted
            // 
            this.lblPrinted.AutoSize = true;
            this.lblPrinted.Location = new Point(318, 63);
            this.lblPrinted.Name = "lblPrinted";
            this.lblPrinted.Size = new Size(40, 13);
            this.lblPrinted.TabIndex = 20;
            this.lblPrinted.Text = "Printed";
            // 
            // txtRevision
            // 
            this.txtRevision.Location = new Point(376, 86);
            this.txtRevision.Name = "txtRevision";
            this.txtRevision.Size = new Size(168, 20);
            this.txtRevision.TabIndex = 23;
            // 
            // lblRevision
            // 
            this.lblRevision.AutoSize = true;
            this.lblRevision.Location = new Point(318, 89);
            this.lblRevision.Name = "lblRevision";
            this.lblRevision.Size = new Size(48, 13);
            this.lblRevision.TabIndex = 22;
            this.lblRevision.Text = "Revision";
            // 
            // dtpPrinted
            // 
            this.dtpPrinted.CustomFormat = "dd/MM/yyyy hh:mm tt";
            this.dtpPrinted.Format = DateTimePickerFormat.Custom;
            this.dtpPrinted.Location = new Point(376, 60);
            this.dtpPrinted.Name = "dtpPrinted";
            this.dtpPrinted.Size = new Size(215, 20);
            this.dtpPrinted.TabIndex = 21;
            // 
            // cbxSecurity
            // 
            this.cbxSecurity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSecurity.Items.AddRange(new object[] {
                "No Restriction",
                "Read-only recommended",
                "Read-only enforced"});
            this.cbxSecurity.Location = new Point(376, 138);
            this.cbxSecurity.Name = "cbxSecurity";
            this.cbxSecurity.Size = new Size(215, 21);
            this.cbxSecurity.TabIndex = 28;
            // 
            // lblSecurity
            // 
            this.lblSecurity.AutoSize = true;
            this.lblSecurity.Location = new Point(318, 141);
            this.lblSecurity.Name = "lblSecurity";
            this.lblSecurity.Size = new Size(45, 13);
            this.lblSecurity.TabIndex = 27;
            this.lblSecurity.Text = "Security";
            // 
            // dtpSaved
            // 
            this.dtpSaved.CustomFormat = "dd/MM/yyyy hh:mm tt";
            this.dtpSaved.Format = DateTimePickerFormat.Custom;
            this.dtpSaved.Location = new Point(376, 112);
            this.dtpSaved.Name = "dtpSaved";
            this.dtpSaved.Size = new Size(215, 20);
            this.dtpSaved.TabIndex = 26;
            // 
            // lblSaved
            // 
            this.lblSaved.AutoSize = true;
            this.lblSaved.Location = new Point(318, 115);
            this.lblSaved.Name = "lblSaved";
            this.lblSaved.Size = new Size(38, 13);
            this.lblSaved.TabIndex = 25;
            this.lblSaved.Text = "Saved";
            // 
            // chkShortFileNames
            // 
            this.chkShortFileNames.AutoSize = true;
            this.chkShortFileNames.Location = new Point(376, 164);
            this.chkShortFileNames.Name = "chkShortFileNames";
            this.chkShortFileNames.Size = new Size(101, 17);
            this.chkShortFileNames.TabIndex = 29;
            this.chkShortFileNames.Text = "Short file names";
            this.chkShortFileNames.UseVisualStyleBackColor = true;
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new Point(376, 187);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new Size(215, 20);
            this.txtSubject.TabIndex = 31;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new Point(318, 190);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new Size(43, 13);
            this.lblSubject.TabIndex = 30;
            this.lblSubject.Text = "Subject";
            // 
            // txtLanguage
            // 
            this.txtLanguage.Location = new Point(528, 213);
            this.txtLanguage.Name = "txtLanguage";
            this.txtLanguage.Size = new Size(63, 20);
            this.txtLanguage.TabIndex = 35;
            // 
            // lblPlatform
            // 
            this.lblPlatform.AutoSize = true;
            this.lblPlatform.Location = new Point(318, 216);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Size = new Size(45, 13);
            this.lblPlatform.TabIndex = 32;
            this.lblPlatform.Text = "Platform";
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(219, 297);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 38;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(321, 297);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new Point(470, 216);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new Size(55, 13);
            this.lblLanguage.TabIndex = 34;
            this.lblLanguage.Text = "Language";
            // 
            // cbxPlatform
            // 
            this.cbxPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxPlatform.FormattingEnabled = true;
            this.cbxPlatform.Items.AddRange(new object[] {
                "Intel",
                "IA64",
                "AMD64",
                "x64"});
            this.cbxPlatform.Location = new Point(376, 213);
            this.cbxPlatform.Name = "cbxPlatform";
            this.cbxPlatform.Size = new Size(88, 21);
            this.cbxPlatform.TabIndex = 33;
            // 
            // btnNewGuid
            // 
            this.btnNewGuid.Location = new Point(550, 86);
            this.btnNewGuid.Name = "btnNewGuid";
            this.btnNewGuid.Size = new Size(41, 20);
            this.btnNewGuid.TabIndex = 24;
            this.btnNewGuid.Text = "New";
            this.btnNewGuid.UseVisualStyleBackColor = true;
            this.btnNewGuid.Click += new EventHandler(this.btnNewGuid_Click);
            // 
            // SummaryForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(615, 328);
            this.Controls.Add(this.btnNewGuid);
            this.Controls.Add(this.cbxPlatform);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtLanguage);
            this.Controls.Add(this.lblPlatform);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.chkShortFileNames);
            this.Controls.Add(this.dtpSaved);
            this.Controls.Add(this.lblSaved);
            this.Controls.Add(this.cbxSecurity);
            this.Controls.Add(this.lblSecurity);
            this.Controls.Add(this.dtpPrinted);
            this.Controls.Add(this.txtRevision);
            this.Controls.Add(this.lblRevision);
            this.Controls.Add(this.lblPrinted);
            this.Controls.Add(this.txtPages);
            this.Controls.Add(this.lblPages);
            this.Controls.Add(this.txtLastAuthor);
            this.Controls.Add(this.lblLastAuthor);
            this.Controls.Add(this.txtKeywords);
            this.Controls.Add(this.lblKeyWords);
            this.Controls.Add(this.chkAdministrativeImage);
            this.Controls.Add(this.lblCreated);
            this.Controls.Add(this.dtpCreated);
            this.Controls.Add(this.chkCompressed);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.txtCodePage);
            this.Controls.Add(this.lblCodePage);
            this.Controls.Add(this.txtCharacter);
            this.Controls.Add(this.lblCharacter);
            this.Controls.Add(this.txtApplication);
            this.Controls.Add(this.lblApplication);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SummaryForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Summary";
            this.Load += new EventHandler(this.SummaryForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
