/*
 * Hosts a tree list taken from the control template and fills it with the bound scheduler's
 * resource items, grouped by an optional groups source. OnApplyTemplate captures the tree list,
 * its view and a root element, then InitTreeList builds a GroupedTreeBehavior from the current
 * field-name settings, attaches it to the view, and routes the caption unbound column to group and
 * item captions. Any change to Scheduler, GroupsSource, a field name or RootValue tears the
 * behavior down and rebuilds it through InvalidateTreeList. A right click on the root decides
 * whether the row context menu applies, and opening that menu raises RowContextMenuShowing and
 * applies the actions in RowContextMenuActions. Optional group and resource cell templates are
 * combined into a read-only template selector.
 */
namespace DevExpress.Xpf.Scheduling {
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI;
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Utils;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Scheduling.Internal;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    [DXToolboxBrowsable, ToolboxTabName("DX.20.1: Scheduling")]
    public class ResourceTreeControl : SchedulerControlBase {
        /// <summary>
        /// Attached property registered with the Inherits flag in the static constructor; the
        /// instance constructor sets it on the control itself, so elements below it inherit the
        /// owning control and can read it through GetResourceTree.
        /// </summary>
        public static readonly DependencyProperty ResourceTreeProperty;
        public static ResourceTreeControl GetResourceTree(DependencyObject obj) {
            return (ResourceTreeControl)obj.GetValue(ResourceTreeProperty);
        }
        public static void SetResourceTree(DependencyObject obj, ResourceTreeControl value) {
            obj.SetValue(ResourceTreeProperty, value);
        }

        /// <summary>
        /// Read-only pair set only in OnApplyTemplate through the private keys; both are null until
        /// a template supplying PART_TreeList is applied.
        /// </summary>
        public static readonly DependencyProperty TreeListProperty;
        public static readonly DependencyProperty TreeViewProperty;
        private static readonly DependencyPropertyKey TreeListPropertyKey;
        private static readonly DependencyPropertyKey TreeViewPropertyKey;
        /// <summary>
        /// A change of Scheduler rebuilds the tree, because InitTreeList reads
        /// Scheduler.ResourceItems as the items source and does nothing while Scheduler is null.
        /// </summary>
        public static readonly DependencyProperty SchedulerProperty;
        /// <summary>
        /// Value changes and coercion go through SchedulerComponentHelper, and the constructor
        /// seeds the initial value through SchedulerComponentHelper.InitProperty.
        /// </summary>
        public static readonly DependencyProperty CommandsProperty;
        public static readonly DependencyProperty GroupsSourceProperty;
        public static readonly DependencyProperty GroupKeyFieldNameProperty;
        public static readonly DependencyProperty GroupParentFieldNameProperty;
        public static readonly DependencyProperty GroupCaptionFieldNameProperty;
        public static readonly DependencyProperty GroupCheckBoxFieldNameProperty;
        /// <summary>
        /// The three item field names default to "Group", "Visible" and "Caption", and they are
        /// handed unchanged to GroupedTreeBehavior on each rebuild.
        /// </summary>
        public static readonly DependencyProperty ItemGroupFieldNameProperty;
        public static readonly DependencyProperty ItemCheckBoxFieldNameProperty;
        public static readonly DependencyProperty ItemCaptionFieldNameProperty;
        /// <summary>
        /// Copied to TreeView.RootValue in InitTreeList, so a new value takes effect only through
        /// the rebuild that its change callback triggers.
        /// </summary>
        public static readonly DependencyProperty RootValueProperty;
        /// <summary>
        /// The six Allow flags default to true and have no change callback, so changing one does
        /// not rebuild the tree.
        /// </summary>
        public static readonly DependencyProperty AllowEditingProperty;
        public static readonly DependencyProperty AllowDragDropProperty;
        public static readonly DependencyProperty AllowResourceCreateProperty;
        public static readonly DependencyProperty AllowResourceDeleteProperty;
        public static readonly DependencyProperty AllowGroupCreateProperty;
        public static readonly DependencyProperty AllowGroupDeleteProperty;
        public static readonly DependencyProperty ShowBorderProperty;
        /// <summary>
        /// AutoExpandAllNodes has no change callback; InitTreeList reads it only when the behavior
        /// is rebuilt.
        /// </summary>
        public static readonly DependencyProperty AutoExpandAllNodesProperty;
        public static readonly DependencyProperty ShowSearchPanelModeProperty;
        public static readonly DependencyProperty RowContextMenuProperty;
        public static readonly DependencyProperty GroupCellTemplateProperty;
        public static readonly DependencyProperty ResourceCellTemplateProperty;
        /// <summary>
        /// Computed by UpdateActualCellTemplateSelector from GroupCellTemplate and
        /// ResourceCellTemplate; the private key lets only this class assign it.
        /// </summary>
        public static readonly DependencyProperty ActualCellTemplateSelectorProperty;
        private static readonly DependencyPropertyKey ActualCellTemplateSelectorPropertyKey;
        public static readonly DependencyProperty NewResourceTextProperty;
        public static readonly DependencyProperty NewGroupTextProperty;
        public static readonly DependencyProperty TreeListControlStyleProperty;
        public static readonly DependencyProperty TreeListViewStyleProperty;
        
        [Description("Gets or sets a TreeListControl style that is applied to the Resource Tree. This is a dependency property.")]
        public Style TreeListControlStyle { get { return (Style)GetValue(TreeListControlStyleProperty); } set { SetValue(TreeListControlStyleProperty, value); } }
        
        [Description("Gets or sets a TreeListView style that is applied to the Resource Tree. This is a dependency property.")]
        public Style TreeListViewStyle { get { return (Style)GetValue(TreeListViewStyleProperty); } set { SetValue(TreeListViewStyleProperty, value); } }
        
        [Category("Events")]
        public event CreateResourceSourceObjectEventHandler CreateResourceSourceObject { add { AddHandler(CreateResourceSourceObjectEvent, value); } remove { RemoveHandler(CreateResourceSourceObjectEvent, value); } }
        /// <summary>
        /// The routed events are registered with bubble routing in the static constructor and
        /// raised only through the virtual Raise methods below.
        /// </summary>
        public static readonly RoutedEvent CreateResourceSourceObjectEvent;
        [Category("Events")]
        public event CreateGroupSourceObjectEventHandler CreateGroupSourceObject { add { AddHandler(CreateGroupSourceObjectEvent, value); } remove { RemoveHandler(CreateGroupSourceObjectEvent, value); } }
        public static readonly RoutedEvent CreateGroupSourceObjectEvent;
        [Category("Events")]
        public event ResourceItemEventHandler InitNewResource { add { AddHandler(InitNewResourceEvent, value); } remove { RemoveHandler(InitNewResourceEvent, value); } }
        public static readonly RoutedEvent InitNewResourceEvent;
        [Category("Events")]
        public event ResourceTreeRowContextMenuShowingEventHandler RowContextMenuShowing { add { AddHandler(RowContextMenuShowingEvent, value); } remove { RemoveHandler(RowContextMenuShowingEvent, value); } }
        public static readonly RoutedEvent RowContextMenuShowingEvent;

        /// <summary>
        /// PART_TreeList and PART_Root are looked up in the applied template, while
        /// PART_CaptionUnboundColumn is compared with the FieldName of the column that asks for
        /// unbound data.
        /// </summary>
        internal const string PART_TreeList = "PART_TreeList";
        internal const string PART_CaptionUnboundColumn = "PART_CaptionUnboundColumn";
        internal const string PART_Root = "PART_Root";

        [Description("Gets or sets the SchedulerControl to which the current control is bound.")]
        [Category("Scheduler")]
        public SchedulerControl Scheduler {
            get { return (SchedulerControl)GetValue(SchedulerProperty); }
            set { SetValue(SchedulerProperty, value); }
        }

        #region Commands
        [Description("Provides access to the set of available resource tree commands.")]
        public ResourceTreeCommands Commands {
            get { return (ResourceTreeCommands)GetValue(CommandsProperty); }
            set { SetValue(CommandsProperty, value); }
        }
        #endregion Commands

        #region GroupsSource
        [Description("Gets or sets the data source for resource groups. This is a dependency property.")]
        [Category("Data")]
        public IEnumerable GroupsSource {
            get { return (IEnumerable)GetValue(GroupsSourceProperty); }
            set { SetValue(GroupsSourceProperty, value); }
        }
        #endregion GroupsSource

        #region GroupKeyFieldName
        [Description("Gets or sets the name of the groups source field that contains unique values. This is a dependency property.")]
        [Category("Data")]
        public string GroupKeyFieldName {
            get { return (string)GetValue(GroupKeyFieldNameProperty); }
            set { SetValue(GroupKeyFieldNameProperty, value); }
        }
        #endregion GroupKeyFieldName

        #region GroupParentFieldName
        [Description("Gets or sets the name of the source field that contains parent group values. This is a dependency property")]
        [Category("Data")]
        public string GroupParentFieldName {
            get { return (string)GetValue(GroupParentFieldNameProperty); }
            set { SetValue(GroupParentFieldNameProperty, value); }
        }
        #endregion GroupParentFieldName

        #region GroupCaptionFieldName
        [Description("Gets or sets the name of the source field that contains group captions. This is a dependency property.")]
        [Category("Data")]
        public string GroupCaptionFieldName {
            get { return (string)GetValue(GroupCaptionFieldNameProperty); }
            set { SetValue(GroupCaptionFieldNameProperty, value); }
        }
        #endregion GroupCaptionFieldName

        #region GroupCheckBoxFieldName
        [Description("Gets or sets the name of the groups source field to which check boxes embedded into rows are bound. This is a dependency property.")]
        [Category("Data")]
        public string GroupCheckBoxFieldName {
            get { return (string)GetValue(GroupCheckBoxFieldNameProperty); }
            set { SetValue(GroupCheckBoxFieldNameProperty, value); }
        }
        #endregion GroupCheckBoxFieldName

        #region ItemGroupFieldName
        [Description("")]
        [Category("Data")]
        public string ItemGroupFieldName {
            get { return (string)GetValue(ItemGroupFieldNameProperty); }
            set { SetValue(ItemGroupFieldNameProperty, value); }
        }
        #endregion

        #region ItemCheckBoxFieldName
        [Description("")]
        [Category("Data")]
        public string ItemCheckBoxFieldName {
            get { return (string)GetValue(ItemCheckBoxFieldNameProperty); }
            set { SetValue(ItemCheckBoxFieldNameProperty, value); }
        }
        #endregion

        #region ItemCaptionFieldName
        [Description("")]
        [Category("Data")]
        public string ItemCaptionFieldName {
            get { return (string)GetValue(ItemCaptionFieldNameProperty); }
            set { SetValue(ItemCaptionFieldNameProperty, value); }
        }
        #endregion

        /// <summary>
        /// Hidden from the property browser; the default is null.
        /// </summary>
        [Browsable(false)]
        public object RootValue {
            get { return GetValue(RootValueProperty); }
            set { SetValue(RootValueProperty, value); }
        }

        #region AllowEditing
        [Description("Gets or sets whether to allow end-users to rename groups and resources. This is a dependency property.")]
        [Category("Options")]
        public bool AllowEditing {
            get { return (bool)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }
        #endregion AllowEditing

        #region AllowDragDrop
        [Description("Gets or sets whether to allow end-users to drag and drop groups and resources to rearrange them. This is a dependency property.")]
        [Category("Options")]
        public bool AllowDragDrop {
            get { return (bool)GetValue(AllowDragDropProperty); }
            set { SetValue(AllowDragDropProperty, value); }
        }
        #endregion AllowDragDrop

        #region AllowResourceCreate
        [Description("Gets or sets whether to allow end-users to create resources. This is a dependency property.")]
        [Category("Options")]
        public bool AllowResourceCreate {
            get { return (bool)GetValue(AllowResourceCreateProperty); }
            set { SetValue(AllowResourceCreateProperty, value); }
        }
        #endregion AllowResourceCreate

        #region AllowResourceDelete
        [Description("Gets or sets whether to allow end-users to remove resources. This is a dependency property.")]
        [Category("Options")]
        public bool AllowResourceDelete {
            get { return (bool)GetValue(AllowResourceDeleteProperty); }
            set { SetValue(AllowResourceDeleteProperty, value); }
        }
        #endregion AllowResourceDelete

        #region AllowGroupCreate
        [Description("Gets or sets whether to allow end-users to create resource groups. This is a dependency property.")]
        [Category("Options")]
        public bool AllowGroupCreate {
            get { return (bool)GetValue(AllowGroupCreateProperty); }
            set { SetValue(AllowGroupCreateProperty, value); }
        }
        #endregion AllowGroupCreate

        #region AllowGroupDelete
        [Description("Gets or sets whether to allow end-users to remove resource groups. This is a dependency property.")]
        [Category("Options")]
        public bool AllowGroupDelete {
            get { return (bool)GetValue(AllowGroupDeleteProperty); }
            set { SetValue(AllowGroupDeleteProperty, value); }
        }
        #endregion AllowGroupDelete

        #region ShowBorder
        [Description("Gets or sets whether to show the ResourceTreeControl border. This is a dependency property.")]
        [Category("Options")]
        public bool ShowBorder {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }
        #endregion ShowBorder

        #region AutoExpandAllNodes
        [Description("Gets or sets whether all resource groups are automatically expanded when the Resource Tree is being loaded.")]
        [Category("Options")]
        public bool AutoExpandAllNodes {
            get { return (bool)GetValue(AutoExpandAllNodesProperty); }
            set { SetValue(AutoExpandAllNodesProperty, value); }
        }
        #endregion AutoExpandAllNodes

        #region ShowSearchPanelMode
        [Description("Gets or sets whether to display the search panel. This is a dependency property.")]
        public DevExpress.Xpf.Grid.ShowSearchPanelMode ShowSearchPanelMode {
            get { return (DevExpress.Xpf.Grid.ShowSearchPanelMode)GetValue(ShowSearchPanelModeProperty); }
            set { SetValue(ShowSearchPanelModeProperty, value); }
        }
        #endregion ShowSearchPanelMode

        #region RowContextMenu
        [Description("Gets or sets the row context menu. This is a dependency property.")]
        public BarPopupBase RowContextMenu {
            get { return (BarPopupBase)GetValue(RowContextMenuProperty); }
            set { SetValue(RowContextMenuProperty, value); }
        }
        /// <summary>
        /// Returns the actions of the private behavior attached to this control, and each assigned
        /// row menu binds its own behavior to this property by name, so actions added here reach
        /// whichever menu is current.
        /// </summary>
        public ObservableCollection<IControllerAction> RowContextMenuActions {
            get { return rowContextMenuControllerBehavior.Actions; }
        }
        
        /// <summary>
        /// Reverses every step for the old menu before applying it to the new one, so a replaced
        /// menu keeps no logical-child link, no action binding and no Opening handler pointing back
        /// at this control.
        /// </summary>
        void OnRowContextMenuChanged(BarPopupBase oldValue, BarPopupBase newValue) {
            if(oldValue != null) {
                RemoveLogicalChildCore(oldValue);
                ClearMenuControllerBehavior(oldValue);
                oldValue.Opening -= OnRowContextMenuOpening;
            }
            if(newValue != null) {
                AddLogicalChildCore(newValue);
                SetMenuControllerBehavior(newValue);
                newValue.Opening += OnRowContextMenuOpening;
            }
        }
        /// <summary>
        /// GetPropertyName resolves to "RowContextMenuActions" from the lambda, so the binding path
        /// follows a rename of that property. The ActionTrigger fires on the menu's Opening event
        /// with ExecuteOnce set, so the bound actions are applied at the first opening only and not
        /// again on later openings.
        /// </summary>
        void SetMenuControllerBehavior(BarPopupBase menu) {
            ContextMenuControllerBehavior behavior = new ContextMenuControllerBehavior();
            string propertyName = ExpressionHelper.GetPropertyName(() => RowContextMenuActions);
            BindingOperations.SetBinding(behavior, ControllerBehavior.ActionsProperty, new Binding(propertyName) { Source = this });
            behavior.Triggers.Add(new ActionTrigger() { EventName = "Opening", ExecuteOnce = true });
            behavior.ExecutionMode = ActionExecutionMode.OnEvent;
            Interaction.GetBehaviors(menu).Add(behavior);
        }
        /// <summary>
        /// Finds only the behavior that SetMenuControllerBehavior added, because it filters by the
        /// private nested type; First throws InvalidOperationException if no such behavior is
        /// attached. The binding is cleared after removal so the old behavior stops tracking
        /// RowContextMenuActions.
        /// </summary>
        void ClearMenuControllerBehavior(BarPopupBase menu) {
            ContextMenuControllerBehavior behavior = Interaction.GetBehaviors(menu).OfType<ContextMenuControllerBehavior>().First();
            Interaction.GetBehaviors(menu).Remove(behavior);
            BindingOperations.ClearBinding(behavior, ControllerBehavior.ActionsProperty);
        }
        /// <summary>
        /// Private subtype with no added logic, used so the behavior added to a menu can be told
        /// apart from any other ControllerBehavior attached to that same menu.
        /// </summary>
        class ContextMenuControllerBehavior : ControllerBehavior {
            public ContextMenuControllerBehavior() {
            }
        }
        /// <summary>
        /// Wraps the opening menu in the event args and raises RowContextMenuShowing; a handler
        /// that sets Cancel on the args cancels the opening by copying that value back to the
        /// menu's event.
        /// </summary>
        void OnRowContextMenuOpening(object sender, CancelEventArgs e) {
            ResourceTreeRowContextMenuShowingEventArgs args = new ResourceTreeRowContextMenuShowingEventArgs((BarPopupBase)sender);
            RaiseRowContextMenuShowing(args);
            e.Cancel = args.Cancel;
        }
        /// <summary>
        /// Attached to this control in the constructor with the OnAssociatedObjectChanged execution
        /// mode; it only stores the actions collection that the menu behaviors bind to.
        /// </summary>
        readonly ControllerBehavior rowContextMenuControllerBehavior;
        #endregion RowContextMenu

        #region CellContentTemplate
        /// <summary>
        /// Picks the cell template per cell by the type of the row object: ResourceItem rows get
        /// the resource template, and every other row gets the group template. A missing template
        /// falls back to a shared default.
        /// </summary>
        class CellContentTemplateSelector : DataTemplateSelector {
            static DataTemplate defaultCellTemplate;
            /// <summary>
            /// Built lazily on first use and cached in a static field, so all selectors and all
            /// controls share one default template: a TextEdit named PART_Editor.
            /// </summary>
            static DataTemplate GetDefaultCellTemplate() {
                if(defaultCellTemplate != null) return defaultCellTemplate;
                FrameworkElementFactory fact = new FrameworkElementFactory(typeof(TextEdit));
                fact.Name = "PART_Editor";
                defaultCellTemplate = new DataTemplate() { VisualTree = fact };
                return defaultCellTemplate;
            }
            DataTemplate groupCellTemplate;
            DataTemplate resourceCellTemplate;
            public CellContentTemplateSelector(DataTemplate groupCellTemplate, DataTemplate resourceCellTemplate) {
                this.groupCellTemplate = groupCellTemplate;
                this.resourceCellTemplate = resourceCellTemplate;
            }
            /// <summary>
            /// Casts the item to GridCellData, so it throws InvalidCastException for any other item
            /// type. For example, with only GroupCellTemplate set, group rows get that template and
            /// resource rows get the default TextEdit template.
            /// </summary>
            public override DataTemplate SelectTemplate(object item, DependencyObject container) {
                GridCellData cellData = (GridCellData)item;
                if(cellData.RowData.Row is ResourceItem)
                    return resourceCellTemplate ?? GetDefaultCellTemplate();
                else
                    return groupCellTemplate ?? GetDefaultCellTemplate();
            }
        }
        [Browsable(false)]
        public DataTemplate GroupCellTemplate {
            get { return (DataTemplate)GetValue(GroupCellTemplateProperty); }
            set { SetValue(GroupCellTemplateProperty, value); }
        }
        [Browsable(false)]
        public DataTemplate ResourceCellTemplate {
            get { return (DataTemplate)GetValue(ResourceCellTemplateProperty); }
            set { SetValue(ResourceCellTemplateProperty, value); }
        }
        public DataTemplateSelector ActualCellTemplateSelector {
            get { return (DataTemplateSelector)GetValue(ActualCellTemplateSelectorProperty); }
            private set { this.SetValue(ActualCellTemplateSelectorPropertyKey, value); }
        }
        /// <summary>
        /// With both templates null the selector is null, so the tree falls back to its own cell
        /// handling. Otherwise a new selector captures the two current templates, which is why both
        /// template properties call this method on every change.
        /// </summary>
        void UpdateActualCellTemplateSelector() {
            if(GroupCellTemplate == null && ResourceCellTemplate == null) {
                ActualCellTemplateSelector = null;
                return;
            }
            ActualCellTemplateSelector = new CellContentTemplateSelector(GroupCellTemplate, ResourceCellTemplate);
        }
        #endregion CellContentTemplate

        #region NewResourceText
        [Description("Gets or sets the name that is initially assigned to a newly created resource. This is a dependency property.")]
        public string NewResourceText {
            get { return (string)GetValue(NewResourceTextProperty); }
            set { SetValue(NewResourceTextProperty, value); }
        }
        #endregion NewResourceText

        #region NewGroupText
        [Description("Gets or sets the name that is initially assigned to a newly created resource group. This is a dependency property.")]
        public string NewGroupText {
            get { return (string)GetValue(NewGroupTextProperty); }
            set { SetValue(NewGroupTextProperty, value); }
        }
        #endregion NewGroupText

        /// <summary>
        /// Builds all dependency properties in one registrator chain. Every data-shaping property
        /// (Scheduler, GroupsSource, the group and item field names, RootValue) has a callback that
        /// calls InvalidateTreeList, RowContextMenu moves the menu's hooks, and the two cell
        /// templates refresh ActualCellTemplateSelector. Metadata for
        /// BarNameScope.IsScopeOwnerProperty is overridden to true for this control.
        /// </summary>
        static ResourceTreeControl() {
            var dProp = DependencyPropertyRegistrator<ResourceTreeControl>.New()
                .OverrideDefaultStyleKey()
                .OverrideMetadata(BarNameScope.IsScopeOwnerProperty, true)
                .RegisterAttached<DependencyObject, ResourceTreeControl>(x => GetResourceTree(x), out ResourceTreeProperty, null, null, FrameworkPropertyMetadataOptions.Inherits)
                .RegisterReadOnly(x => x.TreeList, out  TreeListPropertyKey, out TreeListProperty, null)
                .RegisterReadOnly(x => x.TreeView, out  TreeViewPropertyKey, out TreeViewProperty, null)
                .Register(x => x.Scheduler, out  SchedulerProperty, null, (x) => { x.InvalidateTreeList(); })
                .Register(x => x.Commands, out  CommandsProperty, null, (x, oldValue, newValue) => { SchedulerComponentHelper.OnPropertyChanged(x, oldValue, newValue); }, (x, value) => { return SchedulerComponentHelper.CoerceProperty(x, value, false); })
                .Register(x => x.GroupsSource, out  GroupsSourceProperty, null, (x, oldValue, newValue) => { x.InvalidateTreeList(); })
                .Register(x => x.GroupKeyFieldName, out  GroupKeyFieldNameProperty, null, (x) => { x.InvalidateTreeList(); })
                .Register(x => x.GroupParentFieldName, out  GroupParentFieldNameProperty, null, (x) => { x.InvalidateTreeList(); })
                .Register(x => x.GroupCaptionFieldName, out  GroupCaptionFieldNameProperty, null, (x) => { x.InvalidateTreeList(); })
                .Register(x => x.GroupCheckBoxFieldName, out  GroupCheckBoxFieldNameProperty, null, (x) => { x.InvalidateTreeList(); })
                .Register(x => x.ItemGroupFieldName, out  ItemGroupFieldNameProperty, "Group", (x) => { x.InvalidateTreeList(); })
                .Register(x => x.ItemCheckBoxFieldName, out  ItemCheckBoxFieldNameProperty, "Visible", (x) => { x.InvalidateTreeList(); })
                .Register(x => x.ItemCaptionFieldName, out  ItemCaptionFieldNameProperty, "Caption", (x) => { x.InvalidateTreeList(); })
                .Register(x => x.RootValue, out  RootValueProperty, null, (x) => { x.InvalidateTreeList(); })
                .Register(x => x.AllowEditing, out  AllowEditingProperty, true)
                .Register(x => x.AllowDragDrop, out  AllowDragDropProperty, true)
                .Register(x => x.AllowResourceCreate, out  AllowResourceCreateProperty, true)
                .Register(x => x.AllowResourceDelete, out  AllowResourceDeleteProperty, true)
                .Register(x => x.AllowGroupCreate, out  AllowGroupCreateProperty, true)
                .Register(x => x.AllowGroupDelete, out  AllowGroupDeleteProperty, true)
                .Register(x => x.ShowBorder, out  ShowBorderProperty, true)
                .Register(x => x.AutoExpandAllNodes, out  AutoExpandAllNodesProperty, true)
                .Register(x => x.ShowSearchPanelMode, out  ShowSearchPanelModeProperty, DevExpress.Xpf.Grid.ShowSearchPanelMode.Default)
                .Register(x => x.RowContextMenu, out  RowContextMenuProperty, null, (x, oldValue, newValue) => { x.OnRowContextMenuChanged(oldValue, newValue); })
                .Register(x => x.GroupCellTemplate, out  GroupCellTemplateProperty, null, (x) => { x.UpdateActualCellTemplateSelector(); })
                .Register(x => x.ResourceCellTemplate, out  ResourceCellTemplateProperty, null, (x) => { x.UpdateActualCellTemplateSelector(); })
                .RegisterReadOnly(x => x.ActualCellTemplateSelector, out  ActualCellTemplateSelectorPropertyKey, out ActualCellTemplateSelectorProperty, null)
                .Register(x => x.NewResourceText, out  NewResourceTextProperty, null)
                .Register(x => x.NewGroupText, out  NewGroupTextProperty, null)
                .Register(x => x.TreeListControlStyle, out  TreeListControlStyleProperty, null)
                .Register(x => x.TreeListViewStyle, out  TreeListViewStyleProperty, null);
            // Registered after the property chain; each event is owned by this type and bubbles
            // from the control to its ancestors.
            CreateResourceSourceObjectEvent = EventManager.RegisterRoutedEvent("CreateResourceSourceObject", RoutingStrategy.Bubble, typeof(CreateResourceSourceObjectEventHandler), typeof(ResourceTreeControl));
            CreateGroupSourceObjectEvent = EventManager.RegisterRoutedEvent("CreateGroupSourceObject", RoutingStrategy.Bubble, typeof(CreateGroupSourceObjectEventHandler), typeof(ResourceTreeControl));
            InitNewResourceEvent = EventManager.RegisterRoutedEvent("InitNewResource", RoutingStrategy.Bubble, typeof(ResourceItemEventHandler), typeof(ResourceTreeControl));
            RowContextMenuShowingEvent = EventManager.RegisterRoutedEvent("RowContextMenuShowing", RoutingStrategy.Bubble, typeof(ResourceTreeRowContextMenuShowingEventHandler), typeof(ResourceTreeControl));
        }
        /// <summary>
        /// Sets the inherited ResourceTree property to itself first, so descendants resolve this
        /// control as soon as they join the tree. The commands are then initialised, and the row
        /// menu controller behavior is created and attached before any RowContextMenu value can
        /// bind to its actions.
        /// </summary>
        public ResourceTreeControl() {
            SetResourceTree(this, this);
            SchedulerComponentHelper.InitProperty(this, CommandsProperty, Commands, false);
            rowContextMenuControllerBehavior = new ControllerBehavior() { ExecutionMode = ActionExecutionMode.OnAssociatedObjectChanged };
            rowContextMenuControllerBehavior.Attach(this);
        }
        public TreeListControl TreeList {
            get { return (TreeListControl)GetValue(TreeListProperty); }
            private set { SetValue(TreeListPropertyKey, value); }
        }
        public TreeListView TreeView {
            get { return (TreeListView)GetValue(TreeViewProperty); }
            private set { SetValue(TreeViewPropertyKey, value); }
        }
        /// <summary>
        /// Null until InitTreeList runs with both TreeView and Scheduler set, and reset to null by
        /// ClearTreeList.
        /// </summary>
        internal GroupedTreeBehavior GroupedTreeBehavior { get; private set; }
        /// <summary>
        /// The template's PART_Root element, whose right clicks choose the context menu; null if
        /// the template has no such part.
        /// </summary>
        internal FrameworkElement Root { get; private set; }
        /// <summary>
        /// Forces a full rebuild, which reads Scheduler.ResourceItems and every field-name setting
        /// again.
        /// </summary>
        public void RefreshData() {
            InvalidateTreeList();
        }
        /// <summary>
        /// Old hooks are removed before the new parts are fetched, so the right-click handler, the
        /// assigned context menu, the unbound-data handler and the grouping behavior do not stay on
        /// elements of the previous template. Without PART_TreeList, TreeView stays null and
        /// InitTreeList does nothing; a part of the wrong type makes the explicit casts throw
        /// InvalidCastException.
        /// </summary>
        public override void OnApplyTemplate() {
            ClearRoot();
            ClearTreeList();
            base.OnApplyTemplate();
            TreeList = (TreeListControl)GetTemplateChild(PART_TreeList);
            TreeView = TreeList == null ? null : TreeList.View;
            Root = (FrameworkElement)GetTemplateChild(PART_Root);
            InitRoot();
            InitTreeList();
        }
        /// <summary>
        /// Virtual raise points used for the routed events; each one passes the given args straight
        /// to RaiseEvent.
        /// </summary>
        protected internal virtual void RaiseCreateResourceSourceObject(CreateResourceSourceObjectEventArgs e) {
            RaiseEvent(e);
        }
        protected internal virtual void RaiseCreateGroupSourceObject(CreateGroupSourceObjectEventArgs e) {
            RaiseEvent(e);
        }
        protected internal virtual void RaiseInitNewResource(ResourceItemEventArgs e) {
            RaiseEvent(e);
        }
        protected internal virtual void RaiseRowContextMenuShowing(ResourceTreeRowContextMenuShowingEventArgs e) {
            RaiseEvent(e);
        }
        /// <summary>
        /// Clears before initialising so that the old behavior is removed and the
        /// CustomUnboundColumnData handler is not subscribed twice.
        /// </summary>
        void InvalidateTreeList() {
            ClearTreeList();
            InitTreeList();
        }
        /// <summary>
        /// Needs both the view and the scheduler; otherwise the tree stays empty until a later
        /// rebuild. All settings are copied into a fresh GroupedTreeBehavior at this moment, so a
        /// later property change reaches the tree only through another rebuild, and the behavior is
        /// fully configured before it is added to the view.
        /// </summary>
        void InitTreeList() {
            if(TreeView == null || Scheduler == null) return;
            TreeView.RootValue = RootValue;
            GroupedTreeBehavior = new GroupedTreeBehavior();
            GroupedTreeBehavior.AutoExpandAllNodes = AutoExpandAllNodes;
            GroupedTreeBehavior.GroupsSource = GroupsSource;
            GroupedTreeBehavior.GroupKeyFieldName = GroupKeyFieldName;
            GroupedTreeBehavior.GroupParentFieldName = GroupParentFieldName;
            GroupedTreeBehavior.GroupCheckBoxFieldName = GroupCheckBoxFieldName;
            GroupedTreeBehavior.GroupCaptionFieldName = GroupCaptionFieldName;
            GroupedTreeBehavior.ItemsSource = Scheduler.ResourceItems;
            GroupedTreeBehavior.ItemGroupFieldName = ItemGroupFieldName;
            GroupedTreeBehavior.ItemCheckBoxFieldName = ItemCheckBoxFieldName;
            GroupedTreeBehavior.ItemCaptionFieldName = ItemCaptionFieldName;
            Interaction.GetBehaviors(TreeView).Add(GroupedTreeBehavior);
            TreeView.CustomUnboundColumnData += OnCustomUnboundColumnData;
        }
        /// <summary>
        /// Unsubscribes the handler even when no behavior exists; removing a delegate that was
        /// never added does nothing. It returns early only after that step, so the handler never
        /// outlives the behavior.
        /// </summary>
        void ClearTreeList() {
            if(TreeView == null) return;
            TreeView.CustomUnboundColumnData -= OnCustomUnboundColumnData;
            if(GroupedTreeBehavior == null) return;
            Interaction.GetBehaviors(TreeView).Remove(GroupedTreeBehavior);
            GroupedTreeBehavior = null;
        }
        /// <summary>
        /// Only the PART_CaptionUnboundColumn column is served, and a node is treated as either a
        /// TreeGroup or a TreeItem. With no GroupsSource, the group's Id serves as its caption. For
        /// example, a group whose Id is "Room A" displays "Room A", and renaming it assigns the
        /// typed value to Id; with a GroupsSource, the Caption is used instead.
        /// </summary>
        void OnCustomUnboundColumnData(object sender, TreeListUnboundColumnDataEventArgs e) {
            if(e.Column.FieldName != PART_CaptionUnboundColumn) return;
            TreeGroup group = e.Node as TreeGroup;
            TreeItem item = e.Node as TreeItem;
            if(e.IsSetData) {
                if(group != null) {
                    if(GroupsSource != null)
                        group.Caption = e.Value as string;
                    else
                        group.Id = e.Value;
                    return;
                }
                if(item != null) {
                    item.Caption = e.Value as string;
                    return;
                }
            }
            if(e.IsGetData) {
                if(group != null) {
                    if(GroupsSource != null)
                        e.Value = group.Caption;
                    else
                        e.Value = group.Id;
                    return;
                }
                if(item != null) {
                    e.Value = item.Caption;
                    return;
                }
            }
        }
        /// <summary>
        /// Uses the tunnelling preview event, so the menu choice is made before the right click
        /// reaches the elements inside the root.
        /// </summary>
        void InitRoot() {
            if(Root != null) {
                Root.PreviewMouseRightButtonDown += OnPreviewMouseRightButtonDown;
            }
        }
        /// <summary>
        /// Also detaches any menu that a previous right click assigned, so the root that is being
        /// released keeps no reference to RowContextMenu.
        /// </summary>
        void ClearRoot() {
            if(Root != null) {
                BarManager.SetDXContextMenu(Root, null);
                Root.PreviewMouseRightButtonDown -= OnPreviewMouseRightButtonDown;
            }
        }
        /// <summary>
        /// Decides the menu per click from the hit-test area under the original source: on the row
        /// indicator the row menu is used; on an unknown area, such as empty space below the rows,
        /// the focused node is cleared first so the menu acts on no row; anywhere else, such as a
        /// cell, no menu is assigned.
        /// </summary>
        void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            TreeListViewHitInfo hitInfo = TreeView.CalcHitInfo(e.OriginalSource as DependencyObject);
            if(hitInfo.HitTest == TreeListViewHitTest.RowIndicator) {
                BarManager.SetDXContextMenu(Root, RowContextMenu);
            }
            else if(hitInfo.HitTest == TreeListViewHitTest.Unknown) {
                TreeView.FocusedNode = null;
                BarManager.SetDXContextMenu(Root, RowContextMenu);
            }
            else {
                BarManager.SetDXContextMenu(Root, null);
            }
        }
    }
}
