namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// Which value of a site control item's embedded property is read: its string value or its number.
    /// </summary>
    public enum ConfigItemPropertyType
    {
        UInt32,
        String
    }
}
