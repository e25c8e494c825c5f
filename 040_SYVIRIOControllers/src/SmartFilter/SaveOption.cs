namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Specifies the action a user wants to take when a filter with a duplicate name is being saved.
    /// </summary>
    public enum SaveOption { None, Cancel, Save, Overwrite };
}
