/*
 * Registers "reportErrorsToMixpanel" as a condition that NLog configuration can use; it is true
 * only when MixPanelTracking is exactly "1", and a null setting counts as off.
 */
using NLog.Conditions;

namespace Dalrotia.SoftwareUpdater.Core
{
    [ConditionMethods]
    public static class NlogExtensions
    {
        [ConditionMethod("reportErrorsToMixpanel")]
        public static bool ReportErrorsToMixPanel()
        {
            return (ProductSettings.Instance.Setting.MixPanelTracking ?? "0").Equals("1");
        }
    }
}
