/*
 * Shows deployment profiles in a grid with add, edit, delete and close buttons. OnLoadAsync binds
 * the grid to _profiles and fills it, and each add, edit or delete ends by reloading the whole
 * list from a new ISccmCommands object built from the stored factory and connection. Edit and
 * delete map the grid selection back to a list entry by its Name. A profile whose Id is Guid.Empty
 * cannot be deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms;

public sealed class DeploymentProfileLibrary
    : STForm
{
    /// <summary>
    /// Used with _sccmConnection to create a short-lived ISccmCommands for each load or delete,
    /// disposed straight after.
    /// </summary>
    private readonly ISccmCommandsFactory _commandsFactory;
    private readonly ISccmConnection _sccmConnection;
    private IContainer? components;
    private STLayoutControl lcProfileLibrary;
    private STLayoutControlGroup Root;
    private STGridControl profileGrid;
    private STGridView gridView;
    private LayoutControlItem lciProfileGrid;
    private EmptySpaceItem emptySpaceItem1;
    private SimpleButton btnAddProfile;
    private SimpleButton btnEditProfile;
    private SimpleButton btnDeleteProfile;
    private SimpleButton btnClose;
    private STGridColumn colDescription;
    private STGridColumn colLastModified;
    private STGridColumn colName;
    private LayoutControlItem lciBtnAddProfile;
    private LayoutControlItem lciBtnEditProfile;
    private LayoutControlItem lciBtnDeleteProfile;
    private LayoutControlItem lciBtnClose;
    private EmptySpaceItem emptySpaceItem3;
    /// <summary>
    /// The grid's data source for the life of the form; LoadDeploymentProfiles clears and refills
    /// it in place rather than replacing it.
    /// </summary>
    private readonly BindingList<DeploymentProfile> _profiles = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentProfileLibrary"/>
    /// class.
    /// </summary>
    /// <param name="commandsFactory">
    /// The factory object used to create commands.
    /// </param>
    /// <param name="sccmConnection">
    /// The connection configuration used to create WMI connections.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// Thrown if any argument is <c>null</c>.
    /// </exception>
    public DeploymentProfileLibrary(ISccmCommandsFactory commandsFactory,
        ISccmConnection sccmConnection)
    {
        Argument.NotNull(commandsFactory, nameof(commandsFactory));
        Argument.NotNull(sccmConnection, nameof(sccmConnection));

        _commandsFactory = commandsFactory;
        _sccmConnection = sccmConnection;

        // Creates profileGrid and the buttons that the load overrides and click handlers use.
        InitializeComponent();
    }

    /// <inheritdoc />
    protected override void LoadLayout()
    {
        profileGrid.SetDefaultAppearance();
    }

    /// <inheritdoc />
    protected override Task OnLoadAsync()
    {
        // Binding comes before the first load, so the refresh at the end of LoadDeploymentProfiles
        // redraws rows that are already bound.
        profileGrid.DataSource = _profiles;
        LoadDeploymentProfiles();

        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override Task OnShownAsync()
    {
        // Used to calculates optimal widths of grid columns and remain flexible when data changes
        // and columns are rearranged.
        profileGrid.BestFitColumns();

        return Task.CompletedTask;
    }

    /// <summary>
    /// A profile whose Id equals Guid.Empty counts as in use, and delete refuses it.
    /// </summary>
    private static bool IsInUse(DeploymentProfile profile)
    {
        return profile.Id.Equals(Guid.Empty);
    }

    private void BtnAddProfileClick(object sender, EventArgs e)
    {
        // Reloads whatever the creator dialog did, so the grid matches the stored profiles even if
        // nothing changed.
        DialogPresenter.ShowDeploymentProfileCreator(_commandsFactory, _sccmConnection);
        LoadDeploymentProfiles();
    }

    private void BtnCloseClick(object sender, EventArgs e)
    {
        Close();
    }

    private void BtnDeleteProfileClick(object sender, EventArgs e)
    {
        var profile = GetDeploymentProfileBySelection();
        if (profile is null)
            return;

        // The error dialog is owned by this form, and the delete command is never created.
        if (IsInUse(profile))
        {
            TaskDialog.ShowOkError(this, Resources.CannotDeleteProfileUsedByScheduledTask);
            return;
        }

        using (ISccmCommands commands = _commandsFactory.CreateSccmCommands(_sccmConnection))
        {
            commands.DeleteDeploymentProfile(profile);
        }

        LoadDeploymentProfiles();
    }

    private void BtnEditProfileClick(object sender, EventArgs e)
    {
        var profile = GetDeploymentProfileBySelection();
        if (profile is null)
            return;

        DialogPresenter.ShowDeploymentProfileEditor(profile, _commandsFactory, _sccmConnection);
        LoadDeploymentProfiles();
    }

    private DeploymentProfile? GetDeploymentProfileBySelection()
    {
        DeploymentProfile? selectedProfile = null;

        // Returns null when nothing usable is focused or selected, and the edit and delete
        // handlers then do nothing.
        if (profileGrid.FocusedView is not GridView gridView)
            return selectedProfile;

        var selectedRows = gridView.GetSelectedRows();

        if (selectedRows.Length == 0)
            return selectedProfile;

        var column = gridView.Columns.ColumnByFieldName("Name");
        var name = (string)gridView.GetRowCellValue(selectedRows[0], column);

        // Only the first selected row is used; an ordinal match on Name means a duplicate name
        // resolves to the earliest entry in _profiles.
        selectedProfile = _profiles.First(profiles => profiles.Name.Equals(name, StringComparison.Ordinal));

        return selectedProfile;
    }

    private void LoadDeploymentProfiles()
    {
        _profiles.Clear();

        IReadOnlyList<DeploymentProfile> profiles;

        using (ISccmCommands commands =
               _commandsFactory.CreateSccmCommands(_sccmConnection))
        {
            profiles = commands.FindDeploymentProfiles();
        }

        // Turning notifications off stops the grid reacting to each Add; the single
        // RefreshDataSource below redraws once after all rows are in.
        _profiles.RaiseListChangedEvents = false;
        foreach (var deploymentProfile in profiles)
        {
            _profiles.Add(deploymentProfile);
        }

        _profiles.RaiseListChangedEvents = true;
        profileGrid.RefreshDataSource();
        ProfileGridClick();
    }

    private void ProfileGridClick()
    {
        // This only enables the edit and delete buttons; with no rows they keep whatever state
        // they already had.
        if (profileGrid.FocusedView is GridView { DataRowCount: > 0 })
        {
            btnDeleteProfile.Enabled = true;
            btnEditProfile.Enabled = true;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// BeginInit and EndInit bracket all property setup so layout runs once at the end. The button
    /// row sits at y=338: add, edit and delete at x 0, 72 and 144, then a spacer from 219 that is
    /// 300 wide, which puts close at 519, just under the grid's width of 590.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(DeploymentProfileLibrary));
        lcProfileLibrary = new STLayoutControl();
        btnClose = new SimpleButton();
        btnDeleteProfile = new SimpleButton();
        profileGrid = new STGridControl();
        gridView = new STGridView();
        colDescription = new STGridColumn();
        colLastModified = new STGridColumn();
        colName = new STGridColumn();
        btnEditProfile = new SimpleButton();
        btnAddProfile = new SimpleButton();
        Root = new STLayoutControlGroup();
        lciProfileGrid = new LayoutControlItem();
        emptySpaceItem1 = new EmptySpaceItem();
        lciBtnAddProfile = new LayoutControlItem();
        lciBtnEditProfile = new LayoutControlItem();
        lciBtnDeleteProfile = new LayoutControlItem();
        lciBtnClose = new LayoutControlItem();
        emptySpaceItem3 = new EmptySpaceItem();
        ((ISupportInitialize)lcProfileLibrary).BeginInit();
        lcProfileLibrary.SuspendLayout();
        ((ISupportInitialize)profileGrid).BeginInit();
        ((ISupportInitialize)gridView).BeginInit();
        ((ISupportInitialize)Root).BeginInit();
        ((ISupportInitialize)lciProfileGrid).BeginInit();
        ((ISupportInitialize)emptySpaceItem1).BeginInit();
        ((ISupportInitialize)lciBtnAddProfile).BeginInit();
        ((ISupportInitialize)lciBtnEditProfile).BeginInit();
        ((ISupportInitialize)lciBtnDeleteProfile).BeginInit();
        ((ISupportInitialize)lciBtnClose).BeginInit();
        ((ISupportInitialize)emptySpaceItem3).BeginInit();
        SuspendLayout();
        // 
        // lcProfileLibrary
        // 
        lcProfileLibrary.AllowCustomization = false;
        resources.ApplyResources(lcProfileLibrary, "lcProfileLibrary");
        lcProfileLibrary.Controls.Add(btnClose);
        lcProfileLibrary.Controls.Add(btnDeleteProfile);
        lcProfileLibrary.Controls.Add(profileGrid);
        lcProfileLibrary.Controls.Add(btnEditProfile);
        lcProfileLibrary.Controls.Add(btnAddProfile);
        lcProfileLibrary.Name = "lcProfileLibrary";
        lcProfileLibrary.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1098, 188, 650, 400);
        lcProfileLibrary.Root = Root;
        // 
        // btnClose
        // 
        resources.ApplyResources(btnClose, "btnClose");
        btnClose.Name = "btnClose";
        btnClose.StyleController = lcProfileLibrary;
        btnClose.Click += new EventHandler(BtnCloseClick);
        // 
        // btnDeleteProfile
        // 
        resources.ApplyResources(btnDeleteProfile, "btnDeleteProfile");
        btnDeleteProfile.Name = "btnDeleteProfile";
        btnDeleteProfile.StyleController = lcProfileLibrary;
        btnDeleteProfile.Click += new EventHandler(BtnDeleteProfileClick);
        // 
        // profileGrid
        // 
        profileGrid.DataSource = typeof(DeploymentProfile);
        resources.ApplyResources(profileGrid, "profileGrid");
        profileGrid.MainView = gridView;
        profileGrid.Name = "profileGrid";
        profileGrid.ViewCollection.AddRange(new BaseView[] { gridView });
        // 
        // gridView
        // 
        gridView.Columns.AddRange(new GridColumn[] { colDescription, colLastModified, colName });
        gridView.GridControl = profileGrid;
        gridView.Name = "gridView";
        gridView.OptionsView.GroupDrawMode = DevExpress.XtraGrid.Views.Grid.GroupDrawMode.Default;
        gridView.OptionsView.ShowGroupPanel = false;
        // 
        // colDescription
        // 
        colDescription.FieldName = "Description";
        colDescription.GroupInterval = ColumnGroupInterval.DisplayText;
        colDescription.ImagePadding = 3;
        colDescription.Name = "colDescription";
        colDescription.OptionsColumn.AllowEdit = false;
        colDescription.SortMode = ColumnSortMode.Custom;
        resources.ApplyResources(colDescription, "colDescription");
        // 
        // colLastModified
        // 
        colLastModified.FieldName = "LastModified";
        colLastModified.GroupInterval = ColumnGroupInterval.DisplayText;
        colLastModified.ImagePadding = 3;
        colLastModified.Name = "colLastModified";
        colLastModified.OptionsColumn.AllowEdit = false;
        colLastModified.OptionsColumn.ReadOnly = true;
        colLastModified.SortMode = ColumnSortMode.Custom;
        resources.ApplyResources(colLastModified, "colLastModified");
        // 
        // colName
        // 
        colName.FieldName = "Name";
        colName.GroupInterval = ColumnGroupInterval.DisplayText;
        colName.ImagePadding = 3;
        colName.Name = "colName";
        colName.OptionsColumn.AllowEdit = false;
        colName.SortMode = ColumnSortMode.Custom;
        resources.ApplyResources(colName, "colName");
        // 
        // btnEditProfile
        // 
        resources.ApplyResources(btnEditProfile, "btnEditProfile");
        btnEditProfile.Name = "btnEditProfile";
        btnEditProfile.StyleController = lcProfileLibrary;
        btnEditProfile.Click += new EventHandler(BtnEditProfileClick);
        // 
        // btnAddProfile
        // 
        resources.ApplyResources(btnAddProfile, "btnAddProfile");
        btnAddProfile.Name = "btnAddProfile";
        btnAddProfile.StyleController = lcProfileLibrary;
        btnAddProfile.Click += new EventHandler(BtnAddProfileClick);
        // 
        // Root
        // 
        resources.ApplyResources(Root, "Root");
        Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        Root.GroupBordersVisible = false;
        Root.Items.AddRange(new BaseLayoutItem[] { lciProfileGrid, emptySpaceItem1, lciBtnAddProfile, lciBtnEditProfile, lciBtnDeleteProfile, lciBtnClose, emptySpaceItem3 });
        Root.Name = "Root";
        Root.Size = new Size(610, 384);
        Root.TextVisible = false;
        // 
        // lciProfileGrid
        // 
        lciProfileGrid.Control = profileGrid;
        lciProfileGrid.Location = new Point(0, 0);
        lciProfileGrid.Name = "lciProfileGrid";
        lciProfileGrid.Size = new Size(590, 323);
        lciProfileGrid.TextSize = new Size(0, 0);
        lciProfileGrid.TextVisible = false;
        // 
        // emptySpaceItem1
        // 
        emptySpaceItem1.AllowHotTrack = false;
        emptySpaceItem1.Location = new Point(0, 323);
        emptySpaceItem1.Name = "emptySpaceItem1";
        emptySpaceItem1.Size = new Size(590, 15);
        emptySpaceItem1.TextSize = new Size(0, 0);
        // 
        // lciBtnAddProfile
        // 
        lciBtnAddProfile.Control = btnAddProfile;
        lciBtnAddProfile.Location = new Point(0, 338);
        lciBtnAddProfile.Name = "lciBtnAddProfile";
        lciBtnAddProfile.Size = new Size(72, 26);
        lciBtnAddProfile.TextSize = new Size(0, 0);
        lciBtnAddProfile.TextVisible = false;
        // 
        // lciBtnEditProfile
        // 
        lciBtnEditProfile.Control = btnEditProfile;
        lciBtnEditProfile.Location = new Point(72, 338);
        lciBtnEditProfile.Name = "lciBtnEditProfile";
        lciBtnEditProfile.Size = new Size(72, 26);
        lciBtnEditProfile.TextSize = new Size(0, 0);
        lciBtnEditProfile.TextVisible = false;
        // 
        // lciBtnDeleteProfile
        // 
        lciBtnDeleteProfile.Control = btnDeleteProfile;
        lciBtnDeleteProfile.Location = new Point(144, 338);
        lciBtnDeleteProfile.Name = "lciBtnDeleteProfile";
        lciBtnDeleteProfile.Size = new Size(75, 26);
        lciBtnDeleteProfile.TextSize = new Size(0, 0);
        lciBtnDeleteProfile.TextVisible = false;
        // 
        // lciBtnClose
        // 
        lciBtnClose.Control = btnClose;
        lciBtnClose.Location = new Point(519, 338);
        lciBtnClose.Name = "lciBtnClose";
        lciBtnClose.Size = new Size(71, 26);
        lciBtnClose.TextSize = new Size(0, 0);
        lciBtnClose.TextVisible = false;
        // 
        // emptySpaceItem3
        // 
        emptySpaceItem3.AllowHotTrack = false;
        emptySpaceItem3.Location = new Point(219, 338);
        emptySpaceItem3.Name = "emptySpaceItem3";
        emptySpaceItem3.Size = new Size(300, 26);
        emptySpaceItem3.TextSize = new Size(0, 0);
        // 
        // this
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(lcProfileLibrary);
        IconOptions.ShowIcon = false;
        Name = nameof(DeploymentProfileLibrary);
        ((ISupportInitialize)lcProfileLibrary).EndInit();
        lcProfileLibrary.ResumeLayout(false);
        ((ISupportInitialize)profileGrid).EndInit();
        ((ISupportInitialize)gridView).EndInit();
        ((ISupportInitialize)Root).EndInit();
        ((ISupportInitialize)lciProfileGrid).EndInit();
        ((ISupportInitialize)emptySpaceItem1).EndInit();
        ((ISupportInitialize)lciBtnAddProfile).EndInit();
        ((ISupportInitialize)lciBtnEditProfile).EndInit();
        ((ISupportInitialize)lciBtnDeleteProfile).EndInit();
        ((ISupportInitialize)lciBtnClose).EndInit();
        ((ISupportInitialize)emptySpaceItem3).EndInit();
        ResumeLayout(false);
    }
}
