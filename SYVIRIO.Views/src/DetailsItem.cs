using System;
using System.Diagnostics;

namespace SYVIRIO.Views
{
    /// <summary>
    /// One row of a details grid: a label and the text shown beside it. Each row has its own id, by which the
    /// grid's list keys it.
    /// </summary>
    [DebuggerDisplay("{Label}: {VisibleContent}")]
    public class DetailsItem
    {
        public DetailsItem(string label, string visibleContent)
        {
            Label = label;
            VisibleContent = visibleContent;
        }

        public Guid UniqueId { get; } = Guid.NewGuid();

        public string Label { get; }

        public string VisibleContent { get; }
    }
}
