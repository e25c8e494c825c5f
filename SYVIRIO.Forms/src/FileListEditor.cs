using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Component for managing a list of files.
    /// </summary>
    /// <remarks>
    /// <para>Used for such things as managing lists of files to download, or associate with a license key.</para>
    /// <para>The FileListEditor <see cref="Instructions"/> property should always be set.</para>
    /// <para>The FileListEditor <see cref="IsDirty"/> property should be checked to see if the list has been modified.</para>
    /// <para>Use the FileListEditor <see cref="AddErrors(ICollection{string})"/> method to validate and add any error messages to a collection. Call this from your forms 
    /// <see cref="UserControls.STControls.STForm.AddErrors(ICollection{string})"/> method.</para>
    /// </remarks>
    public sealed partial class FileListEditor : UserControls.STControls.STUserControl
    {
        /// <summary>
        /// This is set only by user adds and removes, or by the owner through IsDirty. Nothing in
        /// this control ever resets it.
        /// </summary>
        private bool _isDirty;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FileListEditor"/> class.
        /// </summary>
        public FileListEditor()
        {
            InitializeComponent();
        }
        #endregion // Constructors

        #region Public Properties
        /// <summary>
        /// Gets or sets the instructions that should be displayed above the file list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string Instructions
        {
            get
            {
                return lblInstructions.Text;
            }
            set
            {
                lblInstructions.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FileListEditor"/> content is dirty.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }

        /// <summary>
        /// Gets the list of user specified files.
        /// </summary>
        /// <remarks>The returned list is a copy; modifying it does not change the file list.</remarks>
        public IList<string> UserFiles
        {
            get
            {
                // convert to the concrete type here because we do not want the caller modifying the collection directly
                return this.listUserFiles.Items.Cast<string>().ToList();
            }
        }
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Adds any errors to the specified error collection.
        /// </summary>
        /// <param name="errorList">The error collection to which to add any errors.</param>
        public void AddErrors(ICollection<string> errorList)
        {
            // Existence is checked again here because listed files may have been deleted since
            // they were added. The error text replaces any earlier error on the list box, and it
            // is empty when every file exists.
            Argument.NotNull(errorList, "errorList");

            ValidateFiles();

            string error = errorProvider.GetError(listUserFiles);
            if (!string.IsNullOrWhiteSpace(error))
            {
                errorList.Add(error);
            }
        }

        /// <summary>
        /// Sets the file list contents.
        /// </summary>
        /// <param name="fileList">The list of files.</param>
        public void SetFileList(IReadOnlyList<string> fileList)
        {
            Argument.NotNull(fileList, "fileList");

            // clear out whatever is there
            this.listUserFiles.Items.Clear();
            
            // walk the incoming list and add to the list box control
            foreach (string file in fileList)
            {
                this.listUserFiles.Items.Add(file);
            }
        }
        #endregion // Public Methods

        #region Private Types
        private enum FileAddStatus
        {
            NotFound,
            InList,
            Added
        }
        #endregion // Private Types

        #region Private Methods
        /// <summary>
        /// The file must exist when it is added and must not already be listed. Each rejection
        /// shows a modal error and leaves the list and IsDirty unchanged. IsDirty is set only when
        /// an item is actually added.
        /// </summary>
        private FileAddStatus AddFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.FileNotFound, fileName);
                TaskDialog.ShowOkError(ParentForm, msg);
                return FileAddStatus.NotFound;
            }

            // Duplicates are detected case-insensitively, so "C:\a.txt" and "c:\A.TXT" count as
            // the same file. Only the exact text is compared, so two spellings of the same path
            // that differ other than by case are both accepted.
            if (this.listUserFiles.Items.Cast<string>().Contains(fileName, StringComparer.OrdinalIgnoreCase))
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.FileIsInList_1, fileName);
                TaskDialog.ShowOkError(ParentForm, msg);
                return FileAddStatus.InList;
            }

            this.listUserFiles.Items.Add(fileName);
            IsDirty = true;
            return FileAddStatus.Added;
        }

        private void OnBtnAddClick(object sender, EventArgs e)
        {
            FileAddStatus status = AddFile(this.txtFileName.Text);
            // The text box is cleared when the file was added or was already in the list. On
            // NotFound it keeps the text so the user can correct the typed path.
            if (status != FileAddStatus.NotFound)
            {
                this.txtFileName.Text = string.Empty;
            }
        }

        private void OnBtnBrowseClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Properties.Resources.AllFilesFilter;
                dialog.FilterIndex = 0;
                dialog.RestoreDirectory = true;
                dialog.Multiselect = true;
                // CheckFileExists makes the dialog reject names of files that do not exist.
                // AddFile still checks again before adding.
                dialog.CheckFileExists = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // add all the selected files
                    foreach (string file in dialog.FileNames)
                    {
                        // The result is ignored here: each file that is missing or already listed
                        // shows its own error, and the remaining selected files are still added.
                        AddFile(file);
                    }
                }
            }
        }

        /// <summary>
        /// Selected indices are copied into a new list before removing, because removing items
        /// changes the live selection. Removing from the highest index down keeps the lower indices
        /// valid: with selections 1 and 3, removing 1 first would shift the old item 3 to index 2.
        /// </summary>
        private void OnBtnRemoveClick(object sender, EventArgs e)
        {
            // got to go in reverse order, so that we are removing item X from the list and not item X after we have removed one
            List <int> selectedItems = new List<int>(listUserFiles.SelectedIndices);
            foreach(int i in selectedItems.OrderByDescending(i => i))
            {
                this.listUserFiles.Items.RemoveAt(i);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Enter adds the typed file. Unlike the Add button, the text is selected instead of
        /// cleared, whatever the outcome. Setting Handled stops the Enter key from being processed
        /// further.
        /// </summary>
        private void OnTxtFileNameKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                AddFile(this.txtFileName.Text);
                this.txtFileName.SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// sets the error for each invalid file found in <see cref="listUserFiles"/>
        /// </summary>
        private void ValidateFiles()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string file in this.listUserFiles.Items)
            {
                if (!File.Exists(file))
                {
                    // There is one line per missing file. AddErrors adds the combined text as a
                    // single entry.
                    sb.AppendLine(string.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.FileNotFound, file));
                }
            }
            this.errorProvider.SetError(listUserFiles, sb.ToString());
        }
        #endregion // Private Methods
    }
}
