/*
 * A confirmation dialog that asks whether to delete or expire bundles and which related updates to
 * include. The caller passes in counts, a list of excluded item names and the mode. OnLoadAsync
 * then picks captions, selects a default option and hides the options that do not apply. Each
 * radio change rebuilds the confirmation text, using UpdateCount for the number of affected
 * updates. After Yes or No sets DialogResult and closes the form, the caller reads ButtonChoice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Branding;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using static SYVIRIO.UserControls.DevExpressExtensions;

namespace SYVIRIO.Forms
{
	public sealed class QueryDeleteBundles : STForm
	{
		private readonly int _bundleCount;
		private readonly int _bundledCount;
		/// <summary>
		/// Enumerated again on each use (Any, foreach, Count), so a lazy sequence is re-evaluated
		/// every time.
		/// </summary>
		private readonly IEnumerable<string> _excluded;
		private readonly bool _expireOnly;
		private readonly bool _someApproved;
		private readonly int _uniqueUnbundledUpdates;

		/// <summary>
		/// Disposed in Dispose when disposing is true.
		/// </summary>
		private IContainer components = null;

		private STLayoutControl lcQueryDeleteBundles;
		private STLayoutControlGroup layoutGroupQueryDeleteBundles;
		private STLabel lblExplainList;
		private DevExpress.XtraLayout.LayoutControlItem lcLblExplainList;
		private DevExpress.XtraEditors.ListBoxControl listToExclude;
		private DevExpress.XtraLayout.LayoutControlItem lcListToExclude;
		private STLabel lblButtons;
		private DevExpress.XtraLayout.LayoutControlItem lcLblButtons;
		private STRadioButton rbBundlesOnly;
		private STRadioButton rbBundlesAndUnlistedUpdates;
		private STRadioButton rbBundlesAndAllUpdates;
		private DevExpress.XtraLayout.LayoutControlItem lcRbBundlesAndAllUpdates;
		private DevExpress.XtraLayout.LayoutControlItem lcRbBundlesAndUnlistedUpdates;
		private DevExpress.XtraLayout.LayoutControlItem lcRbBundlesOnly;
		private STLabel lblConfirm;
		private DevExpress.XtraLayout.LayoutControlItem lcLblConfirm;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
		private STSimpleButton btnNo;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnNo;
		private STSimpleButton btnYes;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnYes;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
		private STLayoutControlGroup layoutGroupExclusions;

		public QueryDeleteBundles(bool expireOnly,
			int bundleCount,
			int uniqueUnbundledUpdates,
			int bundledCount,
			IEnumerable<string> excluded,
			bool someApproved) : base()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			_bundleCount = bundleCount;
			_uniqueUnbundledUpdates = uniqueUnbundledUpdates;
			_bundledCount = bundledCount;
			_expireOnly = expireOnly;
			_excluded = excluded;
			_someApproved = someApproved;
		}

		#region Properties

		/// <summary>
		/// Returns the first checked option in the order bundles-only, unlisted, all. It returns
		/// None when no option is checked.
		/// </summary>
		public ButtonChoice ButtonChoice
		{
			get
			{
				if (rbBundlesOnly.Checked)
				{
					return ButtonChoice.BundlesOnly;
				}
				else if (rbBundlesAndUnlistedUpdates.Checked)
				{
					return ButtonChoice.BundlesAndUnlistedUpdates;
				}
				else if (rbBundlesAndAllUpdates.Checked)
				{
					return ButtonChoice.BundlesAndAllUpdates;
				}

				return ButtonChoice.None;
			}
		}

		#endregion

		protected override Task OnLoadAsync()
		{
			// In expire mode lblConfirm is not set here. It is filled by OnRadioCheckedChanged
			// when the Checked assignment below raises CheckedChanged.
			if (_expireOnly)
			{
				rbBundlesOnly.Text = Resources.ExpireBundlesOnly;
				if (_bundleCount > 0)
				{
					rbBundlesOnly.Checked = true;
					lblExplainList.Text = Resources.ExplainExpireExclusionsWithBundles;
					rbBundlesAndUnlistedUpdates.Text = Resources.ExpireBundlesAndUnlistedUpdates;
					rbBundlesAndAllUpdates.Text = Resources.ExpireBundlesAndAllUpdates;
				}
				else // no bundles
				{
					// With no bundles, the bundles-only option is hidden and the unlisted-updates
					// option becomes the default.
					rbBundlesAndUnlistedUpdates.Checked = true;
					lcRbBundlesOnly.SetVisibility(false);
					lblExplainList.Text = Resources.ExplainExpireExclusionsWithoutBundles;
					rbBundlesAndUnlistedUpdates.Text = Resources.ExpireUnlistedUpdates;
					rbBundlesAndAllUpdates.Text = Resources.ExpireAllUpdates;
				}
			}
			else
			{
				// Delete mode hides the all-updates option, so at most two choices remain.
				rbBundlesOnly.Checked = true;
				lcRbBundlesAndAllUpdates.SetVisibility(false);
				rbBundlesOnly.Text = Resources.DeleteBundlesOnly;
				if (_bundleCount > 0)
				{
					lblExplainList.Text = Resources.ExplainDeleteExclusionsWithBundles;
					// Runs after the Checked assignment above, so this text replaces whatever the
					// change handler wrote.
					lblConfirm.Text = string.Format(CultureInfo.CurrentCulture, Resources.ConfirmBundleDelete_2, _bundleCount, UpdateCount());
					rbBundlesAndUnlistedUpdates.Text = Resources.DeleteBundlesAndUpdates;
				}
				else
				{
					lblExplainList.Text = Resources.ExplainDeleteExclusionsWithoutBundles;
					lblConfirm.Text = Resources.ConfirmDeleteWithoutBundles;
					rbBundlesAndUnlistedUpdates.Text = Resources.DeleteUnlistedUpdates;
				}
			}


			if (_excluded.Any())
			{
				foreach (var item in _excluded)
				{
					listToExclude.Items.Add(item);
				}
			}
			// The exclusion list and its explanation are shown only when there is at least one
			// excluded item.
			layoutGroupExclusions.SetVisibility(_excluded.Any());

			if (_expireOnly)
			{
				// In expire mode the unlisted-updates option is offered only when some items are
				// excluded.
				lcRbBundlesAndUnlistedUpdates.SetVisibility(_excluded.Any());
			}
			return Task.CompletedTask;
		}

		protected override Task OnShownAsync()
		{
			this.BringToFront();

			return Task.CompletedTask;
		}

		protected override void SetResources()
		{
			SetIcon(Icons.Product);

			Text = Resources.ConfirmationTitle;
			lblButtons.Text = string.Format(CultureInfo.CurrentCulture, Resources.BundleSelection_3,
				_bundleCount, _bundledCount, _uniqueUnbundledUpdates);
		}

		private void OnNoClicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnRadioCheckedChanged(object sender, EventArgs e)
		{
			// Expire mode always uses the expire message. Delete mode uses the without-bundles
			// message when the bundle count is zero, and the bundle-delete message otherwise.
			var confirmMessage = _bundleCount == 0 ?
						_expireOnly ? Resources.ConfirmBundleExpire_2 : Resources.ConfirmDeleteWithoutBundles :
						_expireOnly ? Resources.ConfirmBundleExpire_2 : Resources.ConfirmBundleDelete_2;
			string warning = string.Empty;
			if (_expireOnly)
			{
				if (_someApproved)
				{
					// The approval warning comes first, then the expire confirmation, each on its
					// own line ahead of the formatted message.
					warning = Resources.SomeUpdatesAreApproved + Environment.NewLine;
				}

				warning = warning + Resources.ConfirmExpire + Environment.NewLine;
			}

			// The format receives the bundle count and the selected update count. A message
			// without placeholders simply ignores them.
			lblConfirm.Text = warning + string.Format(CultureInfo.CurrentCulture, confirmMessage, _bundleCount, UpdateCount());
		}

		private void OnYesClicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// For example, with 10 bundled, 4 unbundled and 3 excluded items: bundles-only gives 4,
		/// unlisted gives 10 + 4 - 3 = 11, and all gives 14. When no option is checked, the last
		/// branch applies.
		/// </summary>
		private int UpdateCount()
		{
			if (rbBundlesOnly.Checked)
			{
				return _uniqueUnbundledUpdates;
			}
			else if (rbBundlesAndUnlistedUpdates.Checked)
			{
				return _bundledCount + _uniqueUnbundledUpdates - _excluded.Count();
			}
			else
			{
				return _bundledCount + _uniqueUnbundledUpdates;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// All three radio buttons share RadioGroupIndex 1, so checking one unchecks the others.
		/// Each one routes CheckedChanged to OnRadioCheckedChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new ComponentResourceManager(typeof(QueryDeleteBundles));
			this.lcQueryDeleteBundles = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.btnYes = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnNo = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lblConfirm = new SYVIRIO.UserControls.STControls.STLabel();
			this.rbBundlesOnly = new SYVIRIO.UserControls.STControls.STRadioButton();
			this.rbBundlesAndUnlistedUpdates = new SYVIRIO.UserControls.STControls.STRadioButton();
			this.rbBundlesAndAllUpdates = new SYVIRIO.UserControls.STControls.STRadioButton();
			this.lblButtons = new SYVIRIO.UserControls.STControls.STLabel();
			this.listToExclude = new DevExpress.XtraEditors.ListBoxControl();
			this.lblExplainList = new SYVIRIO.UserControls.STControls.STLabel();
			this.layoutGroupQueryDeleteBundles = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcLblButtons = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcRbBundlesAndAllUpdates = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcRbBundlesOnly = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcRbBundlesAndUnlistedUpdates = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblConfirm = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcBtnYes = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnNo = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.layoutGroupExclusions = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcListToExclude = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblExplainList = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.lcQueryDeleteBundles)).BeginInit();
			this.lcQueryDeleteBundles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rbBundlesOnly.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbBundlesAndUnlistedUpdates.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbBundlesAndAllUpdates.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.listToExclude)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupQueryDeleteBundles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRbBundlesAndAllUpdates)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRbBundlesOnly)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRbBundlesAndUnlistedUpdates)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblConfirm)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnYes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnNo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupExclusions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcListToExclude)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblExplainList)).BeginInit();
			this.SuspendLayout();
			// 
			// lcQueryDeleteBundles
			// 
			this.lcQueryDeleteBundles.AllowCustomization = false;
			resources.ApplyResources(this.lcQueryDeleteBundles, "lcQueryDeleteBundles");
			this.lcQueryDeleteBundles.Controls.Add(this.btnYes);
			this.lcQueryDeleteBundles.Controls.Add(this.btnNo);
			this.lcQueryDeleteBundles.Controls.Add(this.lblConfirm);
			this.lcQueryDeleteBundles.Controls.Add(this.rbBundlesOnly);
			this.lcQueryDeleteBundles.Controls.Add(this.rbBundlesAndUnlistedUpdates);
			this.lcQueryDeleteBundles.Controls.Add(this.rbBundlesAndAllUpdates);
			this.lcQueryDeleteBundles.Controls.Add(this.lblButtons);
			this.lcQueryDeleteBundles.Controls.Add(this.listToExclude);
			this.lcQueryDeleteBundles.Controls.Add(this.lblExplainList);
			this.lcQueryDeleteBundles.Name = "lcQueryDeleteBundles";
			this.lcQueryDeleteBundles.OptionsView.UseDefaultDragAndDropRendering = false;
			this.lcQueryDeleteBundles.Root = this.layoutGroupQueryDeleteBundles;
			// 
			// btnYes
			// 
			this.btnYes.AutoWidthInLayoutControl = true;
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.btnYes, "btnYes");
			this.btnYes.Name = "btnYes";
			this.btnYes.StyleController = this.lcQueryDeleteBundles;
			this.btnYes.Click += new System.EventHandler(this.OnYesClicked);
			// 
			// btnNo
			// 
			this.btnNo.AutoWidthInLayoutControl = true;
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.btnNo, "btnNo");
			this.btnNo.Name = "btnNo";
			this.btnNo.StyleController = this.lcQueryDeleteBundles;
			this.btnNo.Click += new System.EventHandler(this.OnNoClicked);
			// 
			// lblConfirm
			// 
			resources.ApplyResources(this.lblConfirm, "lblConfirm");
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.StyleController = this.lcQueryDeleteBundles;
			// 
			// rbBundlesOnly
			// 
			this.rbBundlesOnly.CausesValidation = false;
			resources.ApplyResources(this.rbBundlesOnly, "rbBundlesOnly");
			this.rbBundlesOnly.Name = "rbBundlesOnly";
			this.rbBundlesOnly.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
			this.rbBundlesOnly.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.rbBundlesOnly.Properties.Appearance.Options.UseBackColor = true;
			this.rbBundlesOnly.Properties.AutoWidth = true;
			this.rbBundlesOnly.Properties.Caption = resources.GetString("rbBundlesOnly.Properties.Caption");
			this.rbBundlesOnly.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.rbBundlesOnly.Properties.RadioGroupIndex = 1;
			this.rbBundlesOnly.StyleController = this.lcQueryDeleteBundles;
			this.rbBundlesOnly.TabStop = false;
			this.rbBundlesOnly.CheckedChanged += new System.EventHandler(this.OnRadioCheckedChanged);
			// 
			// rbBundlesAndUnlistedUpdates
			// 
			this.rbBundlesAndUnlistedUpdates.CausesValidation = false;
			resources.ApplyResources(this.rbBundlesAndUnlistedUpdates, "rbBundlesAndUnlistedUpdates");
			this.rbBundlesAndUnlistedUpdates.Name = "rbBundlesAndUnlistedUpdates";
			this.rbBundlesAndUnlistedUpdates.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
			this.rbBundlesAndUnlistedUpdates.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.rbBundlesAndUnlistedUpdates.Properties.Appearance.Options.UseBackColor = true;
			this.rbBundlesAndUnlistedUpdates.Properties.AutoWidth = true;
			this.rbBundlesAndUnlistedUpdates.Properties.Caption = resources.GetString("rbBundlesAndUnlistedUpdates.Properties.Caption");
			this.rbBundlesAndUnlistedUpdates.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.rbBundlesAndUnlistedUpdates.Properties.RadioGroupIndex = 1;
			this.rbBundlesAndUnlistedUpdates.StyleController = this.lcQueryDeleteBundles;
			this.rbBundlesAndUnlistedUpdates.TabStop = false;
			this.rbBundlesAndUnlistedUpdates.CheckedChanged += new System.EventHandler(this.OnRadioCheckedChanged);
			// 
			// rbBundlesAndAllUpdates
			// 
			this.rbBundlesAndAllUpdates.CausesValidation = false;
			resources.ApplyResources(this.rbBundlesAndAllUpdates, "rbBundlesAndAllUpdates");
			this.rbBundlesAndAllUpdates.Name = "rbBundlesAndAllUpdates";
			this.rbBundlesAndAllUpdates.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
			this.rbBundlesAndAllUpdates.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.rbBundlesAndAllUpdates.Properties.Appearance.Options.UseBackColor = true;
			this.rbBundlesAndAllUpdates.Properties.AutoWidth = true;
			this.rbBundlesAndAllUpdates.Properties.Caption = resources.GetString("rbBundlesAndAllUpdates.Properties.Caption");
			this.rbBundlesAndAllUpdates.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.rbBundlesAndAllUpdates.Properties.RadioGroupIndex = 1;
			this.rbBundlesAndAllUpdates.StyleController = this.lcQueryDeleteBundles;
			this.rbBundlesAndAllUpdates.TabStop = false;
			this.rbBundlesAndAllUpdates.CheckedChanged += new System.EventHandler(this.OnRadioCheckedChanged);
			// 
			// lblButtons
			// 
			resources.ApplyResources(this.lblButtons, "lblButtons");
			this.lblButtons.Name = "lblButtons";
			this.lblButtons.StyleController = this.lcQueryDeleteBundles;
			// 
			// listToExclude
			// 
			resources.ApplyResources(this.listToExclude, "listToExclude");
			this.listToExclude.Name = "listToExclude";
			this.listToExclude.StyleController = this.lcQueryDeleteBundles;
			// 
			// lblExplainList
			// 
			resources.ApplyResources(this.lblExplainList, "lblExplainList");
			this.lblExplainList.Name = "lblExplainList";
			this.lblExplainList.StyleController = this.lcQueryDeleteBundles;
			// 
			// layoutGroupQueryDeleteBundles
			// 
			resources.ApplyResources(this.layoutGroupQueryDeleteBundles, "layoutGroupQueryDeleteBundles");
			this.layoutGroupQueryDeleteBundles.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutGroupQueryDeleteBundles.GroupBordersVisible = false;
			this.layoutGroupQueryDeleteBundles.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblButtons,
            this.lcRbBundlesAndAllUpdates,
            this.lcRbBundlesOnly,
            this.lcRbBundlesAndUnlistedUpdates,
            this.lcLblConfirm,
            this.emptySpaceItem1,
            this.lcBtnYes,
            this.lcBtnNo,
            this.emptySpaceItem3,
            this.layoutGroupExclusions});
			this.layoutGroupQueryDeleteBundles.Name = "layoutGroupQueryDeleteBundles";
			this.layoutGroupQueryDeleteBundles.Size = new System.Drawing.Size(227, 321);
			this.layoutGroupQueryDeleteBundles.TextVisible = false;
			// 
			// lcLblButtons
			// 
			this.lcLblButtons.Control = this.lblButtons;
			this.lcLblButtons.Location = new System.Drawing.Point(0, 158);
			this.lcLblButtons.Name = "lcLblButtons";
			this.lcLblButtons.Size = new System.Drawing.Size(207, 17);
			this.lcLblButtons.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblButtons.TextVisible = false;
			// 
			// lcRbBundlesAndAllUpdates
			// 
			this.lcRbBundlesAndAllUpdates.Control = this.rbBundlesAndAllUpdates;
			this.lcRbBundlesAndAllUpdates.Location = new System.Drawing.Point(0, 223);
			this.lcRbBundlesAndAllUpdates.Name = "lcRbBundlesAndAllUpdates";
			this.lcRbBundlesAndAllUpdates.Size = new System.Drawing.Size(207, 24);
			this.lcRbBundlesAndAllUpdates.TextSize = new System.Drawing.Size(0, 0);
			this.lcRbBundlesAndAllUpdates.TextVisible = false;
			// 
			// lcRbBundlesOnly
			// 
			this.lcRbBundlesOnly.Control = this.rbBundlesOnly;
			this.lcRbBundlesOnly.Location = new System.Drawing.Point(0, 175);
			this.lcRbBundlesOnly.Name = "lcRbBundlesOnly";
			this.lcRbBundlesOnly.Size = new System.Drawing.Size(207, 24);
			this.lcRbBundlesOnly.TextSize = new System.Drawing.Size(0, 0);
			this.lcRbBundlesOnly.TextVisible = false;
			// 
			// lcRbBundlesAndUnlistedUpdates
			// 
			this.lcRbBundlesAndUnlistedUpdates.Control = this.rbBundlesAndUnlistedUpdates;
			this.lcRbBundlesAndUnlistedUpdates.Location = new System.Drawing.Point(0, 199);
			this.lcRbBundlesAndUnlistedUpdates.Name = "lcRbBundlesAndUnlistedUpdates";
			this.lcRbBundlesAndUnlistedUpdates.Size = new System.Drawing.Size(207, 24);
			this.lcRbBundlesAndUnlistedUpdates.TextSize = new System.Drawing.Size(0, 0);
			this.lcRbBundlesAndUnlistedUpdates.TextVisible = false;
			// 
			// lcLblConfirm
			// 
			this.lcLblConfirm.Control = this.lblConfirm;
			this.lcLblConfirm.Location = new System.Drawing.Point(0, 257);
			this.lcLblConfirm.Name = "lcLblConfirm";
			this.lcLblConfirm.Size = new System.Drawing.Size(207, 17);
			this.lcLblConfirm.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblConfirm.TextVisible = false;
			// 
			// emptySpaceItem1
			// 
			this.emptySpaceItem1.AllowHotTrack = false;
			this.emptySpaceItem1.Location = new System.Drawing.Point(0, 247);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(207, 10);
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcBtnYes
			// 
			this.lcBtnYes.Control = this.btnYes;
			resources.ApplyResources(this.lcBtnYes, "lcBtnYes");
			this.lcBtnYes.Location = new System.Drawing.Point(49, 274);
			this.lcBtnYes.Name = "lcBtnYes";
			this.lcBtnYes.Size = new System.Drawing.Size(79, 27);
			this.lcBtnYes.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnYes.TextVisible = false;
			// 
			// lcBtnNo
			// 
			this.lcBtnNo.Control = this.btnNo;
			resources.ApplyResources(this.lcBtnNo, "lcBtnNo");
			this.lcBtnNo.Location = new System.Drawing.Point(128, 274);
			this.lcBtnNo.Name = "lcBtnNo";
			this.lcBtnNo.Size = new System.Drawing.Size(79, 27);
			this.lcBtnNo.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnNo.TextVisible = false;
			// 
			// emptySpaceItem3
			// 
			this.emptySpaceItem3.AllowHotTrack = false;
			this.emptySpaceItem3.Location = new System.Drawing.Point(0, 274);
			this.emptySpaceItem3.Name = "emptySpaceItem3";
			this.emptySpaceItem3.Size = new System.Drawing.Size(49, 27);
			this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
			// 
			// layoutGroupExclusions
			// 
			resources.ApplyResources(this.layoutGroupExclusions, "layoutGroupExclusions");
			this.layoutGroupExclusions.GroupBordersVisible = false;
			this.layoutGroupExclusions.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem2,
            this.lcListToExclude,
            this.lcLblExplainList});
			this.layoutGroupExclusions.Location = new System.Drawing.Point(0, 0);
			this.layoutGroupExclusions.Name = "layoutGroupExclusions";
			this.layoutGroupExclusions.Size = new System.Drawing.Size(207, 158);
			// 
			// emptySpaceItem2
			// 
			this.emptySpaceItem2.AllowHotTrack = false;
			this.emptySpaceItem2.Location = new System.Drawing.Point(0, 148);
			this.emptySpaceItem2.Name = "emptySpaceItem2";
			this.emptySpaceItem2.Size = new System.Drawing.Size(207, 10);
			this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcListToExclude
			// 
			this.lcListToExclude.Control = this.listToExclude;
			this.lcListToExclude.Location = new System.Drawing.Point(0, 69);
			this.lcListToExclude.Name = "lcListToExclude";
			this.lcListToExclude.Size = new System.Drawing.Size(207, 79);
			this.lcListToExclude.TextSize = new System.Drawing.Size(0, 0);
			this.lcListToExclude.TextVisible = false;
			// 
			// lcLblExplainList
			// 
			this.lcLblExplainList.Control = this.lblExplainList;
			this.lcLblExplainList.Location = new System.Drawing.Point(0, 0);
			this.lcLblExplainList.Name = "lcLblExplainList";
			this.lcLblExplainList.Size = new System.Drawing.Size(207, 69);
			this.lcLblExplainList.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblExplainList.TextVisible = false;
			// 
			// QueryDeleteBundles
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcQueryDeleteBundles);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QueryDeleteBundles";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.lcQueryDeleteBundles)).EndInit();
			this.lcQueryDeleteBundles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rbBundlesOnly.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbBundlesAndUnlistedUpdates.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbBundlesAndAllUpdates.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.listToExclude)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupQueryDeleteBundles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRbBundlesAndAllUpdates)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRbBundlesOnly)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcRbBundlesAndUnlistedUpdates)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblConfirm)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnYes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnNo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupExclusions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcListToExclude)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblExplainList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
