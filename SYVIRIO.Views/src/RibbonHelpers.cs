/*
 * Lookups over WPF ribbon tabs and their groups, matched by header text without regard to case. A
 * CurrentSccmRibbon holds tabs; each CurrentSccmRibbonTab holds groups and can enable or disable
 * its RibbonTab.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;
using MELRERO.Core;

namespace SYVIRIO.Views
{
    [DebuggerDisplay("TabCount={_tabs.Count}")]
    internal sealed class CurrentSccmRibbon
    {
        private readonly List<CurrentSccmRibbonTab> _tabs;
        internal CurrentSccmRibbon() => _tabs = new List<CurrentSccmRibbonTab>();
        /// <summary>
        /// Returns the first match when labels repeat, and null when none matches.
        /// </summary>
        internal CurrentSccmRibbonTab Find(string tabName) =>
            _tabs.FirstOrDefault(tab => string.Equals(tab.Label, tabName, StringComparison.OrdinalIgnoreCase));

        internal void Add(CurrentSccmRibbonTab tab) => _tabs.Add(tab);
    }

    [DebuggerDisplay("Label={_label}")]
    internal sealed class CurrentSccmRibbonGroup
    {
        private readonly string _label;
        internal CurrentSccmRibbonGroup(RibbonGroup group)
        {
            Argument.NotNull(group, nameof(group));
            // The label is null when the Header is not a string, and such a group is found only by
            // a null name.
            _label = group.Header as string;
        }
        internal string Label => _label;
    }

    [DebuggerDisplay("Label={_label} GroupCount={_groups.Count}")]
    internal sealed class CurrentSccmRibbonTab
    {
        private readonly List<CurrentSccmRibbonGroup> _groups;
        private readonly string _label;
        private readonly RibbonTab _tab;
        internal CurrentSccmRibbonTab(RibbonTab tab)
        {
            Argument.NotNull(tab, nameof(tab));
            _tab = tab;
            // As with groups, a tab whose Header is not a string gets a null label.
            _label = tab.Header as string;
            _groups = new List<CurrentSccmRibbonGroup>();
        }

        internal string Label => _label;
        internal RibbonTab Tab => _tab;
        internal CurrentSccmRibbonGroup Find(string groupName) =>
            _groups.FirstOrDefault(group => string.Equals(group.Label, groupName, StringComparison.OrdinalIgnoreCase));
        internal void Add(CurrentSccmRibbonGroup tab) => _groups.Add(tab);
        /// <summary>
        /// SetCurrentValue changes IsEnabled without replacing a binding or style value set on it.
        /// </summary>
        internal void Enable(bool enableControl) => _tab.SetCurrentValue(UIElement.IsEnabledProperty, enableControl);
    }
}
