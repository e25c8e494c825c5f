/*
 * Builds a lookup model over ribbon tabs and their groups, keyed by the header text each had when
 * wrapped. A ribbon holds tabs and each tab holds groups; Find on either level returns the first
 * entry whose label matches ignoring case, or null. A tab keeps its RibbonTab so it can be enabled
 * or disabled later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using Microsoft.Windows.Controls.Ribbon;
using MELRERO.Core;

namespace SYVIRIO.Views
{
    [DebuggerDisplay("TabCount={_tabs.Count}")]
    internal sealed class Pre1802SccmRibbon
    {
        private readonly List<Pre1802SccmRibbonTab> _tabs;

        internal Pre1802SccmRibbon()
        {
            _tabs = new List<Pre1802SccmRibbonTab>();
        }

        internal Pre1802SccmRibbonTab Find(string tabName)
        {
            // Add accepts duplicate labels, so the first one added wins here.
            return _tabs.FirstOrDefault(tab =>
                string.Equals(tab.Label, tabName, StringComparison.OrdinalIgnoreCase));
        }

        internal void Add(Pre1802SccmRibbonTab tab) => _tabs.Add(tab);
    }

    internal sealed class Pre1802SccmRibbonGroup
    {
        private readonly string _label;

        internal Pre1802SccmRibbonGroup([NotNull] RibbonGroup group)
        {
            Argument.NotNull(group, "group");
            // A header that is not a string gives a null label, which only matches a null name.
            _label = group.Header as string;
        }

        internal string Label => _label;
    }

    [DebuggerDisplay("Label={_label} GroupCount={_groups.Count}")]
    internal sealed class Pre1802SccmRibbonTab
    {
        private readonly List<Pre1802SccmRibbonGroup> _groups;
        private readonly string _label;
        private readonly RibbonTab _tab;

        internal Pre1802SccmRibbonTab([NotNull] RibbonTab tab)
        {
            Argument.NotNull(tab, "tab");
            _tab = tab;
            // Same rule as groups: a non-string header leaves the label null.
            _label = tab.Header as string;
            _groups = new List<Pre1802SccmRibbonGroup>();
        }

        internal string Label => _label;

        internal RibbonTab Tab => _tab;

        internal Pre1802SccmRibbonGroup Find(string groupName)
        {
            return _groups.FirstOrDefault(group =>
                string.Equals(group.Label, groupName, StringComparison.OrdinalIgnoreCase));
        }

        internal void Add(Pre1802SccmRibbonGroup tab) => _groups.Add(tab);

        /// <summary>
        /// SetCurrentValue changes IsEnabled without replacing any binding or style set on the
        /// property.
        /// </summary>
        internal void Enable(bool enableControl) => _tab.SetCurrentValue(UIElement.IsEnabledProperty, enableControl);
    }
}
