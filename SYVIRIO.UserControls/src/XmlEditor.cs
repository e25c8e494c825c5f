/*
 * A text editor control with a toolbar for copying, pasting, font choice, word wrap and an
 * optional XML check. The owner calls one of the Initialize overloads, which fills the font lists,
 * sets tab width, the read-only state and XML mode, and clears the dirty flag. Text edits set the
 * dirty flag, and caret moves refresh the line and column labels. In XML mode the text box's
 * Validating event wraps the text in a fixed root element and parses it, and any parse error is
 * stored on the error provider. AddErrors and ClearErrors then read or reset that error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MELRERO.Core;

namespace SYVIRIO.UserControls
{
    public class XmlEditor : UserControl
    {
        /// <summary>
        /// Lets only the first focus entry move the caret to the start, so later entries keep the
        /// user's caret.
        /// </summary>
        private bool _previouslyEntered;
        /// <summary>
        /// Set by every TextChanged event, including text set from code, and cleared only by
        /// Initialize or the IsDirty setter.
        /// </summary>
        private bool _isDirty;
        private bool _isXml;

        public XmlEditor()
        {
            InitializeComponent();
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Setting text here raises TextChanged, which marks the editor dirty, unless IsDirty is
        /// reset afterwards.
        /// </summary>
        public string XmlText
        {
            get { return txtXml.Text; }
            set
            {
                txtXml.Text = value;
                UpdatePosition();
            }
        }

        /// <summary>
        /// Adds the text box's current error, if any, to the caller's list; the list is left
        /// unchanged when no error is set.
        /// </summary>
        public void AddErrors(ICollection<string> errorList)
        {
            Argument.NotNull(errorList, nameof(errorList));

            string error = errorProvider.GetError(txtXml);
            if ( !string.IsNullOrWhiteSpace(error) )
            {
                errorList.Add(error);
            }
        }

        public void Initialize(bool isReadOnly, bool isXmlSpecific)
        {
            InitializeFontList();
            NativeMethods.SetTabWidth(txtXml, 3);
            UpdatePosition();
            _isDirty = false;
            txtXml.ReadOnly = isReadOnly;
            _isXml = isXmlSpecific;
            btnCheckXml.Visible = _isXml;
        }

        /// <summary>
        /// The text is assigned before the dirty flag is cleared, because the assignment raises
        /// TextChanged and would otherwise leave the editor marked dirty.
        /// </summary>
        public void Initialize(string initialText, bool isReadOnly, bool isXmlSpecific)
        {
            InitializeFontList();
            NativeMethods.SetTabWidth(txtXml, 3);
            txtXml.Text = initialText;
            UpdatePosition();
            _isDirty = false;
            txtXml.ReadOnly = isReadOnly;
            _isXml = isXmlSpecific;
            btnCheckXml.Visible = _isXml;
        }

        /// <summary>
        /// Selecting the size and the font raises the combo boxes' change handlers, which apply
        /// them to the text box. First throws if no "8" entry exists in the size list. If the text
        /// box's current family is not among the installed families, fontIndex stays -1 and no font
        /// is selected.
        /// </summary>
        private void InitializeFontList()
        {
            cboFontSize.SelectedItem = cboFontSize.Items.Cast<string>().First(s => s == "8");

            int fontIndex = -1;
            foreach ( FontFamily font in FontFamily.Families )
            {
                int newIndex = cboFontList.Items.Add(font.Name);
                if ( font.Name == txtXml.Font.FontFamily.Name )
                {
                    fontIndex = newIndex;
                }
            }

            cboFontList.SelectedIndex = fontIndex;
        }

        private static string IsWellFormedXml(string rule)
        {
            using ( StringReader tr = new StringReader(string.Format(CultureInfo.InvariantCulture, "<sdp:SoftwareDistributionPackage SchemaVersion=\"1.2\" " +
                                                                                                  "xmlns=\"http://www.w3.org/2001/XMLSchema\" " +
                                                                                                  "xmlns:smc=\"http://schemas.microsoft.com/sms/2005/04/CorporatePublishing/SystemsManagementCatalog.xsd\" " +
                                                                                                  "xmlns:bar=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/BaseApplicabilityRules.xsd\" " +
                                                                                                  "xmlns:bt=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/BaseTypes.xsd\" " +
                                                                                                  "xmlns:cmd=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/CommandLineInstallation.xsd\" " +
                                                                                                  "xmlns:lar=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/LogicalApplicabilityRules.xsd\" " +
                                                                                                  "xmlns:msi=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/MsiInstallation.xsd\" " +
                                                                                                  "xmlns:msiar=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/MsiApplicabilityRules.xsd\" " +
                                                                                                  "xmlns:msp=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/MspInstallation.xsd\" " +
                                                                                                  "xmlns:sdp=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/SoftwareDistributionPackage.xsd\" " +
                                                                                                  "xmlns:uei=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/UpdateExeInstallation.xsd\" " +
                                                                                                  "xmlns:usp=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/UpdateServicesPackage.xsd\" " +
                                                                                                  "xmlns:drv=\"http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/WindowsDriver.xsd\" " +
                                                                                                  "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" > " +
                                                                                                  "{0}</sdp:SoftwareDistributionPackage>", rule)) )
            {
                using ( XmlTextReader textReader = new XmlTextReader(tr) )
                {
                    try
                    {
                        // Reading every node is what runs the well-formedness check; nothing is
                        // kept.
                        while ( textReader.Read() )
                        {
                        }
                        return null;
                    }
                    catch ( XmlException e )
                    {
                        return e.Message;
                    }
                }
            }
        }

        public void ClearErrors()
        {
            errorProvider.SetError(txtXml, string.Empty);
        }

        /// <summary>
        /// Changing WordWrap can recreate the native text box handle, so the tab width is set again
        /// afterwards.
        /// </summary>
        private void OnBtnWordWrapClick(object sender, EventArgs e)
        {
            btnWordWrap.Checked = !btnWordWrap.Checked;
            txtXml.WordWrap = btnWordWrap.Checked;
            NativeMethods.SetTabWidth(txtXml, 3);
        }

        /// <summary>
        /// Raises Validating on the selectable child controls, which runs the XML check on the text
        /// box and shows any error.
        /// </summary>
        private void OnCheckXmlClick(object sender, EventArgs e)
        {
            ValidateChildren(ValidationConstraints.Selectable);
        }

        /// <summary>
        /// The whole text is selected so the user sees what was copied; the clipboard receives the
        /// full text as Unicode.
        /// </summary>
        private void OnCopyAllClick(object sender, EventArgs e)
        {
            txtXml.Focus();
            txtXml.SelectionStart = 0;
            txtXml.SelectionLength = txtXml.TextLength;
            Clipboard.SetData(DataFormats.UnicodeText, txtXml.Text);
        }

        /// <summary>
        /// Keeps the current point size and changes only the family; the sender is the font list
        /// combo box.
        /// </summary>
        private void OnFontChanged(object sender, EventArgs e)
        {
            string fontName = (sender as ToolStripComboBox).SelectedItem as string;
            txtXml.Font = new Font(fontName, txtXml.Font.SizeInPoints);
        }

        /// <summary>
        /// The size items are parsed as whole numbers with the invariant culture, so each item must
        /// be plain digits.
        /// </summary>
        private void OnFontSizeChanged(object sender, EventArgs e)
        {
            int newSize = int.Parse(cboFontSize.SelectedItem.ToString(), CultureInfo.InvariantCulture);
            txtXml.Font = new Font(txtXml.Font.FontFamily, newSize);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Replaces all text with the clipboard's text, which raises TextChanged and marks the
        /// editor dirty.
        /// </summary>
        private void OnReplaceAllClick(object sender, EventArgs e)
        {
            txtXml.Focus();
            txtXml.SelectionStart = 0;
            txtXml.SelectionLength = txtXml.TextLength;
            txtXml.Text = Clipboard.GetText();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            _isDirty = true;
        }

        private void OnTextBoxEnter(object sender, EventArgs e)
        {
            if ( !_previouslyEntered )
            {
                _previouslyEntered = true;
                txtXml.SelectionStart = 0;
                txtXml.SelectionLength = 0;
            }
        }

        private void OnTextKeyUp(object sender, KeyEventArgs e)
        {
            UpdatePosition();
        }

        private void OnTextMouseUp(object sender, MouseEventArgs e)
        {
            UpdatePosition();
        }

        private void OnXmlValidated(object sender, EventArgs e)
        {
            if ( _isXml )
            {
                errorProvider.SetError(txtXml, string.Empty);
            }
        }

        /// <summary>
        /// Runs only in XML mode. Cancelling keeps focus in the text box until the text parses.
        /// </summary>
        private void OnXmlValidating(object sender, CancelEventArgs e)
        {
            if ( _isXml )
            {
                string isWellFormed = IsWellFormedXml(txtXml.Text);
                if ( isWellFormed != null )
                {
                    e.Cancel = true;

                    const string find = "line 1 position ";
                    int index = isWellFormed.IndexOf(find, StringComparison.OrdinalIgnoreCase);
                    if ( index >= 0 )
                    {
                        int nextSpace = isWellFormed.IndexOf(" ", index + 16, StringComparison.OrdinalIgnoreCase);
                        if ( nextSpace > index )
                        {
                            isWellFormed = isWellFormed.Remove(index + 7, nextSpace - index - 6);
                        }
                    }

                    errorProvider.SetError(txtXml, isWellFormed);
                }
            }
        }

        /// <summary>
        /// Both values are 1-based and use the selection start as the caret. Example: in "ab\r\ncd"
        /// with the caret at index 5, the line index is 1, so line is 2, the first char of that
        /// line is 4, and column is 5 - 4 + 1 = 2.
        /// </summary>
        private void UpdatePosition()
        {
            int line = txtXml.GetLineFromCharIndex(txtXml.SelectionStart) + 1;
            int column = txtXml.SelectionStart - txtXml.GetFirstCharIndexFromLine(line - 1) + 1;

            lblLineNumber.Text = line.ToString(CultureInfo.InvariantCulture);
            lblColumnNumber.Text = column.ToString(CultureInfo.InvariantCulture);
        }

        #region Designer Generated Code

        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar and text box and loads their layout, images and font size items from
        /// resources. It wires TextChanged, Enter, KeyUp, MouseUp, Validating and Validated on the
        /// text box to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XmlEditor));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopyAll = new System.Windows.Forms.ToolStripButton();
            this.btnReplaceAll = new System.Windows.Forms.ToolStripButton();
            this.btnCheckXml = new System.Windows.Forms.ToolStripButton();
            this.btnWordWrap = new System.Windows.Forms.ToolStripButton();
            this.cboFontList = new System.Windows.Forms.ToolStripComboBox();
            this.cboFontSize = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.lblLineNumber = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.lblColumnNumber = new System.Windows.Forms.ToolStripLabel();
            this.txtXml = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopyAll,
            this.btnReplaceAll,
            this.btnCheckXml,
            this.btnWordWrap,
            this.cboFontList,
            this.cboFontSize,
            this.toolStripLabel1,
            this.lblLineNumber,
            this.toolStripLabel2,
            this.lblColumnNumber});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnCopyAll
            // 
            this.btnCopyAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnCopyAll, "btnCopyAll");
            this.btnCopyAll.Name = "btnCopyAll";
            this.btnCopyAll.Click += new System.EventHandler(this.OnCopyAllClick);
            // 
            // btnReplaceAll
            // 
            this.btnReplaceAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnReplaceAll, "btnReplaceAll");
            this.btnReplaceAll.Name = "btnReplaceAll";
            this.btnReplaceAll.Click += new System.EventHandler(this.OnReplaceAllClick);
            // 
            // btnCheckXml
            // 
            this.btnCheckXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnCheckXml, "btnCheckXml");
            this.btnCheckXml.Name = "btnCheckXml";
            this.btnCheckXml.Click += new System.EventHandler(this.OnCheckXmlClick);
            // 
            // btnWordWrap
            // 
            this.btnWordWrap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnWordWrap, "btnWordWrap");
            this.btnWordWrap.Name = "btnWordWrap";
            this.btnWordWrap.Click += new System.EventHandler(this.OnBtnWordWrapClick);
            // 
            // cboFontList
            // 
            this.cboFontList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontList.Name = "cboFontList";
            resources.ApplyResources(this.cboFontList, "cboFontList");
            this.cboFontList.SelectedIndexChanged += new System.EventHandler(this.OnFontChanged);
            // 
            // cboFontSize
            // 
            this.cboFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontSize.Items.AddRange(new object[] {
            resources.GetString("cboFontSize.Items"),
            resources.GetString("cboFontSize.Items1"),
            resources.GetString("cboFontSize.Items2"),
            resources.GetString("cboFontSize.Items3"),
            resources.GetString("cboFontSize.Items4"),
            resources.GetString("cboFontSize.Items5"),
            resources.GetString("cboFontSize.Items6"),
            resources.GetString("cboFontSize.Items7"),
            resources.GetString("cboFontSize.Items8"),
            resources.GetString("cboFontSize.Items9"),
            resources.GetString("cboFontSize.Items10")});
            this.cboFontSize.Name = "cboFontSize";
            resources.ApplyResources(this.cboFontSize, "cboFontSize");
            this.cboFontSize.SelectedIndexChanged += new System.EventHandler(this.OnFontSizeChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // lblLineNumber
            // 
            this.lblLineNumber.Name = "lblLineNumber";
            resources.ApplyResources(this.lblLineNumber, "lblLineNumber");
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // lblColumnNumber
            // 
            this.lblColumnNumber.Name = "lblColumnNumber";
            resources.ApplyResources(this.lblColumnNumber, "lblColumnNumber");
            // 
            // txtXml
            // 
            this.txtXml.AcceptsReturn = true;
            this.txtXml.AcceptsTab = true;
            this.txtXml.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtXml, "txtXml");
            this.txtXml.HideSelection = false;
            this.txtXml.Name = "txtXml";
            this.txtXml.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.txtXml.Enter += new System.EventHandler(this.OnTextBoxEnter);
            this.txtXml.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextKeyUp);
            this.txtXml.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTextMouseUp);
            this.txtXml.Validating += new System.ComponentModel.CancelEventHandler(this.OnXmlValidating);
            this.txtXml.Validated += new System.EventHandler(this.OnXmlValidated);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtXml, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // XmlEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "XmlEditor";
            this.Load += new System.EventHandler(this.OnLoad);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopyAll;
        private System.Windows.Forms.ToolStripButton btnReplaceAll;
        private System.Windows.Forms.ToolStripButton btnCheckXml;
        private System.Windows.Forms.ToolStripComboBox cboFontList;
        private System.Windows.Forms.ToolStripComboBox cboFontSize;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel lblLineNumber;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel lblColumnNumber;
        /// <summary>
        /// Holds the edited text; multiline settings come from resources, and it accepts Return and
        /// Tab so they insert characters instead of moving focus.
        /// </summary>
        private System.Windows.Forms.TextBox txtXml;
        /// <summary>
        /// Holds the single XML parse error shown beside the text box; AddErrors reads it and
        /// ClearErrors and OnXmlValidated reset it.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStripButton btnWordWrap;

        #endregion
    }
}
