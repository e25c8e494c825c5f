/*
 * Turns the caller's field names into split property paths and keeps them for the base tree
 * manager, whose CreateTreeGroup and CreateTreeItem overrides build nodes that read those paths.
 * Bind assigns all paths before calling BindCore, so groups and items created from then on use the
 * new paths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class TreeManager : TreeManagerBase {
		public string[] GroupIdPath { get; private set; }
		public string[] GroupParentIdPath { get; private set; }
		public string[] GroupCheckBoxPath { get; private set; }
		public string[] GroupCaptionPath { get; private set; }
		public string[] ItemGroupIdPath { get; private set; }
		public string[] ItemCheckBoxPath { get; private set; }
		public string[] ItemCaptionPath { get; private set; }
		public TreeManager() {
		}
		public void Bind(object itemsSource, object groupsSource, object rootValue,
			string itemGroupIdFieldName, string itemCheckBoxFieldName, string itemCaptionFieldName,
			string groupIdFieldName, string groupParentIdFieldName, string groupCheckBoxFieldName, string groupCaptionFieldName) {
			// A null or empty field name gives a null path rather than an empty array.
			Func<string, string[]> func = x => string.IsNullOrEmpty(x) ? null : (DevExpress.Mvvm.Native.DataBinder.SplitPath(x));
			GroupIdPath = func(groupIdFieldName);
			GroupParentIdPath = func(groupParentIdFieldName);
			GroupCheckBoxPath = func(groupCheckBoxFieldName);
			GroupCaptionPath = func(groupCaptionFieldName);
			ItemGroupIdPath = func(itemGroupIdFieldName);
			ItemCheckBoxPath = func(itemCheckBoxFieldName);
			ItemCaptionPath = func(itemCaptionFieldName);
			BindCore(itemsSource, groupsSource, rootValue);
		}
		/// <summary>
		/// Unbinds by passing null sources; the stored paths are left as they were.
		/// </summary>
		public void UnBind() {
			BindCore(null, null, null);
		}
		/// <summary>
		/// A null group object gives a standalone group built from the id alone, without any paths.
		/// </summary>
		public override ITreeGroup CreateTreeGroup(object group, object id) {
			return group != null ?
				TreeGroup.CreateBound(group, GroupIdPath, GroupParentIdPath, GroupCheckBoxPath, GroupCaptionPath) :
				TreeGroup.CreateStandalone(id);
		}
		public override ITreeItem CreateTreeItem(object item) {
			return TreeItem.CreateBound(item, ItemGroupIdPath, ItemCheckBoxPath, ItemCaptionPath);
		}
	}
}
