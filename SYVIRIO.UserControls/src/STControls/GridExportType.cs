namespace SYVIRIO.UserControls.STControls
{
    /// <summary>
    /// Which rows STGridView.ExportCsv writes.
    /// </summary>
    public enum GridExportType
    {
        Visible,
        Selected,
        KeyInformation,
    }
}
