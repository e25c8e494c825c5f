/*
 * Enumerates power actions numbered 0 to 8, each with a Description label; StayOnline is 0, so an
 * unset field reads as StayOnline.
 */
using System.ComponentModel;

namespace MELRERO.Deployment.Packaging
{
    public enum PowerState
    {
        [Description("Stay Online")]
        StayOnline = 0,
        [Description("Sleep")]
        Sleep = 1,
        [Description("Hibernate")]
        Hibernate = 2,
        [Description("Shutdown")]
        Shutdown = 3,
        [Description("Restart")]
        Restart = 4,
        /// <summary>
        /// Values 5 to 7 pair a restart with one of the single actions Sleep, Hibernate or Shutdown
        /// (1 to 3).
        /// </summary>
        [Description("Restart, Then Sleep")]
        RestartThenSleep = 5,
        [Description("Restart, Then Hibernate")]
        RestartThenHibernate = 6,
        [Description("Restart, Then Shutdown")]
        RestartThenShutdown = 7,
        [Description("Preserve Current")]
        PreserveCurrent = 8
    }
}
