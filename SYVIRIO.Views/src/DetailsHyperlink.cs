namespace SYVIRIO.Views
{
    /// <summary>
    /// A details row whose text is a link: the grid shows it as a hyperlink to that text.
    /// </summary>
    public sealed class DetailsHyperlink : DetailsItem
    {
        public DetailsHyperlink(string label, string visibleContent)
            : base(label, visibleContent)
        {
        }
    }
}
