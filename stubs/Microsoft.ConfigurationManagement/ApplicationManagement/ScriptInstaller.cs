// Stand-in for the site server SDK's installers: the script installer of a deployment type (command lines, detection,
// exit codes, behaviour) and the content that it installs from.
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ApplicationManagement
{
    public abstract class Installer
    {
        public List<Content> Contents { get; } = new List<Content>();

        public ContentRef InstallContent { get; set; }
    }

    public sealed class ScriptInstaller : Installer
    {
        public string InstallCommandLine { get; set; }

        public string UninstallCommandLine { get; set; }

        public UninstallContentSetting UninstallSetting { get; set; }

        public DetectionMethod DetectionMethod { get; set; }

        public EnhancedDetectionMethod EnhancedDetectionMethod { get; set; }

        public Script DetectionScript { get; set; }

        public IList<ExitCode> ExitCodes { get; set; } = new List<ExitCode>();

        public bool RequiresLogOn { get; set; }

        public bool RequiresReboot { get; set; }

        public bool RequiresUserInteraction { get; set; }

        public bool RequiresElevatedRights { get; set; }

        public PostExecutionBehavior PostInstallBehavior { get; set; }

        public UserInteractionMode UserInteractionMode { get; set; }

        public ExecutionContext ExecutionContext { get; set; }

        /// <summary>The maximum run time, in minutes.</summary>
        public int ExecuteTime { get; set; }
    }

    public sealed class ExitCode
    {
        public int Code { get; set; }

        public ExitCodeClass Class { get; set; }
    }

    /// <summary>A detection script, in its language.</summary>
    public sealed class Script
    {
        public string Language { get; set; }

        public string Text { get; set; }

        public bool RunAs32Bit { get; set; }
    }

    /// <summary>A detection method given as its rules' XML.</summary>
    public sealed class EnhancedDetectionMethod
    {
        public string Xml { get; set; }
    }

    public enum DetectionMethod
    {
        Enhanced,
        Script,
    }

    public enum ExitCodeClass
    {
        Success,
        Failure,
        SoftReboot,
        HardReboot,
        FastRetry,
    }

    public enum UninstallContentSetting
    {
        SameAsInstall,
        NoneRequired,
        Different,
    }

    public enum PostExecutionBehavior
    {
        BasedOnExitCode,
        NoAction,
        ProgramReboot,
        ForceReboot,
        ForceLogOff,
    }

    public enum UserInteractionMode
    {
        Normal,
        Minimized,
        Maximized,
        Hidden,
    }

    public enum ExecutionContext
    {
        Any,
        User,
        System,
    }
}
