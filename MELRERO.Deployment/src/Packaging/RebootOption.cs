/*
 * Defines reboot handling options and the components that can request a safe reboot, each value
 * carrying a Description label.
 */
using System.Threading.Tasks;
using System.ComponentModel;

namespace MELRERO.Deployment.Packaging
{
    public enum RebootOption
    {
        [Description("None")]
        None = 0,
        /// <summary>
        /// The label text does not follow the member name: SafeReboot is shown as "Deploy as
        /// Additional Task".
        /// </summary>
        [Description("Deploy as Additional Task")]
        SafeReboot = 1,
        [Description("Deploy in Series")]
        ExternallyInitiated = 2,
        /// <summary>
        /// Alias for value 1 with no Description of its own; Enum.ToString for 1 may return either
        /// name.
        /// </summary>
        ABI_RebootOption_RebootIfNeeded = SafeReboot
    }

    public enum SafeRebootRequestor
    {
        [Description("Unknown")]
        Unknown = 0,
        [Description("MELRERO Patch")]
        PatchManagement = 1,
        [Description("Power Management")]
        PowerManagement = 2,
        [Description("IT Asset Management")]
        AssetManagement = 3,
        [Description("Agent Updater")]
        AgentUpdater = 4,
        [Description("Third Party")]
        ThirdParty = 5
    }
}
