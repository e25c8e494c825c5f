namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// None means the application is not assigned.
    /// </summary>
    public enum AssignmentOption
    {
        None, // No Assignment
        Required, // Required install for all users
        Available, // Available install for user
    }
}
