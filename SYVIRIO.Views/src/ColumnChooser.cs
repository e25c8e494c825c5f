/*
 * Pops up a borderless panel at the mouse cursor for one DataGridExt, where the user can show or
 * hide columns, switch horizontal and vertical grid lines, and size columns to fit. Each change is
 * applied to the grid at once, and the panel only tracks whether anything changed. The form and
 * every nested control have MouseLeave hooked, and each leave checks whether the cursor is really
 * outside the client area. If it is, the grid settings are saved under "chooser" when changes were
 * made, and the form closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using MELRERO.Core;
using SYVIRIO.Views.Properties;
using Application = System.Windows.Application;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridGridLinesVisibility = System.Windows.Controls.DataGridGridLinesVisibility;
using Visibility = System.Windows.Visibility;

namespace SYVIRIO.Views
{
    public class ColumnChooser : SmsCustomDialog
    {
        internal static readonly Dictionary<string, int> Margins =
            new Dictionary<string, int>
                {{"gridPackages", 0}, {"vendorPackages", 75}, {"gridWSUS", 0}};

        /// <summary>
        /// The grid that is edited live; its columns, line visibility and saving are all reached
        /// through this reference.
        /// </summary>
        readonly DataGridExt _dataGrid;
        /// <summary>
        /// True only while OnShown fills the controls from the grid, so the handlers don't treat
        /// that setup as user edits.
        /// </summary>
        bool _loading;
        /// <summary>
        /// Set by any edit, fit sizing included; it decides whether CloseDialog saves.
        /// </summary>
        bool _changesMade;
        /// <summary>
        /// Set only when a check change found a matching column and changed its Visibility.
        /// </summary>
        bool _columnVisibilityChanged;
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private CheckedListBox columnList;
        private CheckBox chkVerticalLines;
        private CheckBox chkHorizontalLines;
        private GroupBox groupBox1;
        private Label label2;
        private Label label3;
        private GroupBox groupBox2;

        public ColumnChooser(DataGridExt dataGrid)
        {
            InitializeComponent();
            _dataGrid = dataGrid;
        }

        public bool ColumnVisibilityChanged
        {
            get { return _columnVisibilityChanged; }
        }

        void OnShown(object sender, EventArgs e)
        {
            _loading = true;
            // Vertical lines count as on for Vertical or All, horizontal for Horizontal or All;
            // setting Checked raises CheckedChanged, which _loading turns into a no-op.
            chkVerticalLines.Checked = _dataGrid.GridLinesVisibility == DataGridGridLinesVisibility.Vertical ||
                                       _dataGrid.GridLinesVisibility == DataGridGridLinesVisibility.All;
            chkHorizontalLines.Checked = _dataGrid.GridLinesVisibility == DataGridGridLinesVisibility.Horizontal ||
                                         _dataGrid.GridLinesVisibility == DataGridGridLinesVisibility.All;
            columnList.Items.Clear();
            int maxWidth = 0;
            // Headers are cast to string, so every grid column needs a string or null header. The
            // selection column, under its resource name or "_Selected", and unlicensed columns are
            // left out, and the rest are sorted by header.
            foreach (DataGridColumn column in
                from column in _dataGrid.Columns
                where
                    (string) column.Header != XamlResources.Selected && (string) column.Header != "_Selected" && DataGridExt.IsLicensed(column)
                orderby (string) column.Header
                select column)
            {
                columnList.Items.Add(column.Header, column.Visibility == Visibility.Visible);
                Size size = TextRenderer.MeasureText((string)column.Header, Font);
                maxWidth = Math.Max(maxWidth, size.Width);
            }
            // Only a minimum size is set: the longest header width plus 20 pixels, and one item
            // height per column plus 4.
            columnList.MinimumSize = new Size(maxWidth + 20, columnList.GetItemHeight(0) * columnList.Items.Count + 4);

            int xPos = Cursor.Position.X;
            int yPos = Cursor.Position.Y; 
            int rightX = xPos + Width;
            int bottomY = yPos + Height;
            Rectangle working = Screen.FromControl(this).WorkingArea;
            int left = working.Right < rightX ? xPos - (rightX - working.Right) : xPos;
            int top = working.Bottom < bottomY ? yPos - (bottomY - working.Bottom) : yPos;
            // Uses the same cursor placement as the catalog dialog: pulled back inside the working
            // area, then 5 pixels up and left.
            Location = new Point(left - 5, top - 5);
            _loading = false;
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue is the state being set.
        /// The column is matched by header text and the first match wins; unchecking sets Hidden
        /// rather than Collapsed.
        /// </summary>
        void OnColumnCheckboxCheckedChanged(object sender, ItemCheckEventArgs e)
        {
            if (_loading)
                return;
            _changesMade = true;
            var selected = (string)columnList.Items[e.Index];
            DataGridColumn column = _dataGrid.Columns.FirstOrDefault(col => (string)col.Header == selected);
            if (column != null)
            {
                column.Visibility = e.NewValue == CheckState.Checked ? Visibility.Visible : Visibility.Hidden;
                _columnVisibilityChanged = true;
            }
        }

        /// <summary>
        /// Works out the new four-way line setting from the current one and the toggled axis. For
        /// example, Vertical with horizontal checked becomes All, and All with vertical unchecked
        /// becomes Horizontal. A request the state already meets, such as checking horizontal while
        /// Horizontal, leaves the value unchanged.
        /// </summary>
        void HandleGridLines(bool isHorizontal, bool isChecked)
        {
            DataGridGridLinesVisibility vis = _dataGrid.GridLinesVisibility, newVis = _dataGrid.GridLinesVisibility;
            if (isHorizontal)
            {
                if (isChecked)
                {
                    switch (vis)
                    {
                        case DataGridGridLinesVisibility.None:
                            newVis = DataGridGridLinesVisibility.Horizontal;
                            break;
                        case DataGridGridLinesVisibility.Vertical:
                            newVis = DataGridGridLinesVisibility.All;
                            break;
                    }
                }
                else
                {
                    switch (vis)
                    {
                        case DataGridGridLinesVisibility.All:
                            newVis = DataGridGridLinesVisibility.Vertical;
                            break;
                        case DataGridGridLinesVisibility.Horizontal:
                            newVis = DataGridGridLinesVisibility.None;
                            break;
                    }
                }
            }
            else
            {
                if (isChecked)
                {
                    switch (vis)
                    {
                        case DataGridGridLinesVisibility.Horizontal:
                            newVis = DataGridGridLinesVisibility.All;
                            break;
                        case DataGridGridLinesVisibility.None:
                            newVis = DataGridGridLinesVisibility.Vertical;
                            break;
                    }
                }
                else
                {
                    switch (vis)
                    {
                        case DataGridGridLinesVisibility.All:
                            newVis = DataGridGridLinesVisibility.Horizontal;
                            break;
                        case DataGridGridLinesVisibility.Vertical:
                            newVis = DataGridGridLinesVisibility.None;
                            break;
                    }
                }
            }
            _dataGrid.GridLinesVisibility = newVis;
        }

        void OnGridLineToggle(object sender, EventArgs e)
        {
            if (_loading)
                return;
            _changesMade = true;
            // The sender decides the axis; any sender other than the horizontal checkbox is
            // treated as vertical.
            bool isH = sender == chkHorizontalLines;
            HandleGridLines(isH, isH ? chkHorizontalLines.Checked : chkVerticalLines.Checked);
        }

        /// <summary>
        /// The one Close call in this class; a panel opened and left untouched writes nothing.
        /// </summary>
        void CloseDialog()
        {
            if ( _changesMade)
                _dataGrid.SaveGridSettings("chooser");
            Close();
        }

        /// <summary>
        /// Sizing applies straight to the grid and counts as a change, so the resulting widths are
        /// saved on close.
        /// </summary>
        void OnSizeAllColumnsToFitClick(object sender, EventArgs e)
        {
            _dataGrid.SizeAllColumnsToFit();
            _changesMade = true;
        }

        void OnSizeColumnToFitClick(object sender, EventArgs e)
        {
            _dataGrid.SizeColumnToFit();
            _changesMade = true;
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ControlCollection.ControlAdded event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.ControlEventArgs that contains the event data.</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Hooking each control added to the form, with all its descendants, lets a leave from
            // any of them start the outside-the-form check.
            Argument.NotNull(e, "e");
            SubscribeEvents(e.Control);
            base.OnControlAdded(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ControlCollection.ControlRemoved event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.ControlEventArgs that contains the event data.</param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            Argument.NotNull(e, "e");
            UnsubscribeEvents(e.Control);
            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Recurses through the whole subtree, and the ControlAdded and ControlRemoved hooks keep
        /// controls added or removed later, at any depth, in step. Subscribe and Unsubscribe must
        /// stay mirror images.
        /// </summary>
        void SubscribeEvents(Control control)
        {
            control.MouseLeave += ControlMouseLeave;
            control.ControlAdded += ControlControlAdded;
            control.ControlRemoved += ControlControlRemoved;
            foreach (Control child in control.Controls)
                SubscribeEvents(child);
        }

        void UnsubscribeEvents(Control control)
        {
            control.MouseLeave -= ControlMouseLeave;
            control.ControlAdded -= ControlControlAdded;
            control.ControlRemoved -= ControlControlRemoved;
            foreach (Control child in control.Controls)
                UnsubscribeEvents(child);
        }

        void ControlControlAdded(object sender, ControlEventArgs e)
        {
            SubscribeEvents(e.Control);
        }

        void ControlControlRemoved(object sender, ControlEventArgs e)
        {
            UnsubscribeEvents(e.Control);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseLeave event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // The form also gets MouseLeave when the pointer moves onto one of its child controls,
            // so the position test, not the event, decides whether to close.
            CheckMouseLeave();
            base.OnMouseLeave(e);
        }

        void ControlMouseLeave(object sender, EventArgs e)
        {
            CheckMouseLeave();
        }

        void CheckMouseLeave()
        {
            // The client rectangle shrinks by 1 pixel on each side before the test. For a 200 by
            // 100 client area the accepted points are x 1 to 198 and y 1 to 98, so a cursor on the
            // outermost pixel counts as outside.
            System.Drawing.Point clientCoord = PointToClient(Cursor.Position);
            if (!Rectangle.Inflate(ClientRectangle, -1, -1).Contains(clientCoord))
            {
                OnMouseLeftFrom();
            }
        }

        void OnMouseLeftFrom()
        {
            CloseDialog();
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnChooser));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkVerticalLines = new System.Windows.Forms.CheckBox();
            this.chkHorizontalLines = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.columnList = new System.Windows.Forms.CheckedListBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.groupBox2);
            this.flowLayoutPanel1.Controls.Add(this.chkVerticalLines);
            this.flowLayoutPanel1.Controls.Add(this.chkHorizontalLines);
            this.flowLayoutPanel1.Controls.Add(this.groupBox1);
            this.flowLayoutPanel1.Controls.Add(this.columnList);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Click += new System.EventHandler(this.OnSizeColumnToFitClick);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Click += new System.EventHandler(this.OnSizeAllColumnsToFitClick);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // chkVerticalLines
            // 
            resources.ApplyResources(this.chkVerticalLines, "chkVerticalLines");
            this.chkVerticalLines.Name = "chkVerticalLines";
            this.chkVerticalLines.UseVisualStyleBackColor = true;
            this.chkVerticalLines.CheckedChanged += new System.EventHandler(this.OnGridLineToggle);
            // 
            // chkHorizontalLines
            // 
            resources.ApplyResources(this.chkHorizontalLines, "chkHorizontalLines");
            this.chkHorizontalLines.Name = "chkHorizontalLines";
            this.chkHorizontalLines.UseVisualStyleBackColor = true;
            this.chkHorizontalLines.CheckedChanged += new System.EventHandler(this.OnGridLineToggle);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // columnList
            // 
            resources.ApplyResources(this.columnList, "columnList");
            this.columnList.BackColor = System.Drawing.SystemColors.Control;
            this.columnList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.columnList.CheckOnClick = true;
            this.columnList.FormattingEnabled = true;
            this.columnList.Name = "columnList";
            this.columnList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnColumnCheckboxCheckedChanged);
            // 
            // ColumnChooser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ColumnChooser";
            this.Shown += new System.EventHandler(this.OnShown);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
