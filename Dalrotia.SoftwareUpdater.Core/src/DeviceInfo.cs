/*
 * Supplies a per-machine id, a tracking token and an on/off tracking flag, all read from one HKLM
 * registry key and cached in static fields for the life of the process. When the registry cannot
 * be used, the id falls back to a fixed constant, and isTrackingEnabled treats that constant as
 * meaning tracking is off. Registry failures are logged and not thrown to callers.
 */
using System;
using Microsoft.Win32;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core
{
    public static class DeviceInfo
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string LocalMachineRegistryKey = @"Software\Classes\{80b8c23c-16e0-4cd8-bbc3-cecec9a78b79}";
        private const string telemetry = "telemetry";
        private const string trackingProject = "trackingProject";

        /// <summary>
        /// Caches for GetMachineId and GetTrackingToken; null means not yet read.
        /// </summary>
        private static string machineId = null;
        private static string tokenId = null;
        /// <summary>
        /// -1 means not yet read, 0 disabled, 1 enabled.
        /// </summary>
        private static int tracking_enabled = -1;

        /// <summary>
        /// 32 hex digits of one GUID plus the first 8 of another, giving a 40-character lowercase
        /// id.
        /// </summary>
        private static string CreateNewGuid()
        {
            return (Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N").Substring(0, 8)).ToLower();
        }

        private static string GetTelemetry()
        {
            try
            {
                object value = null;
                // Opened writable so a missing id can be stored; if that access is refused, the
                // exception lands in the catch and null is returned.
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).OpenSubKey(LocalMachineRegistryKey, true))
                {
                    // A missing key is not created, so callers get null and fall back to the fixed
                    // id.
                    if (key == null)
                    {
                        Logger.Error("Cannot open registry key to save telemetry to the registry, using temporary values   \n");
                        return null;
                    }
                    value = key.GetValue(telemetry);
                    if (value == null)
                    {
                        // Storing the new id makes later runs read the same value.
                        value = CreateNewGuid();
                        key.SetValue(telemetry, value, RegistryValueKind.String);
                    }
                }
                return (value == null) ? null : value.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Cannot save telemetry to the registry, using temporary values! \n");
                return null;
            }
        }

        private static string GetToken()
        {
            try
            {
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).OpenSubKey(LocalMachineRegistryKey, false))
                {
                    // Every path that cannot read a project value resolves to the production
                    // token, so this method never returns null.
                    if (key == null)
                        return "<MIXPANEL_PROD_TOKEN>";
                    object value = key.GetValue(trackingProject);
                    // The comparison is exact and case-sensitive: only DEV and CI select other
                    // tokens, so dev still maps to production.
                    if (value == null)
                        value = "<MIXPANEL_PROD_TOKEN>";
                    else if (value.ToString() == "DEV")
                        value = "<MIXPANEL_DEV_TOKEN>";
                    else if (value.ToString() == "CI")
                        value = "<MIXPANEL_CI_TOKEN>";
                    else
                        value = "<MIXPANEL_PROD_TOKEN>";
                    return value.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "GetToken() failure, rolling back to prod_value \n");
                return "<MIXPANEL_PROD_TOKEN>";
            }
        }

        private static string GetStaticGuid()
        {
            return "34EE2D531F1341ECBB44BE7F20D4E06F";
        }

        public static bool isTrackingEnabled()
        {
            // Runs on every call, before the cache is checked: a machine without a stored id has
            // tracking turned off and cached as disabled.
            if (GetMachineId() == GetStaticGuid())
            {
                Logger.Warn("Mixpanel tracking disabled : no telemetry !\n");
                tracking_enabled = 0;
                return false;
            }

            if (tracking_enabled == 0 || tracking_enabled == 1)
                return tracking_enabled != 0;

            try
            {
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).OpenSubKey(LocalMachineRegistryKey, false))
                {
                    if (key == null)
                    {
                        Logger.Error("Cannot read enable_telemetry value, enabling telemetry \n");
                        tracking_enabled = 1;
                        return tracking_enabled != 0;
                    }
                    // if the value does not exist, we can read tracking as enabled

                    if (key.GetValue("telemetry_enabled").ToString() == "0")
                        tracking_enabled = 0;
                    else
                        tracking_enabled = 1;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Cannot read enable_telemetry value, enabling telemetry \n");
                tracking_enabled = 1;
            }
            return tracking_enabled != 0;
        }

        public static string GetMachineId()
        {
            if (machineId == null)
            {
                machineId = GetTelemetry();
                // The fallback is cached as well, so the registry is not retried for the rest of
                // the process.
                if (machineId == null)
                    machineId = GetStaticGuid();
            }
            return machineId;
        }

        public static string GetTrackingToken()
        {
            if (tokenId == null)
            {
                // GetToken never returns null, so the registry is read once per process.
                tokenId = GetToken();
            }
            return tokenId;
        }
    }
}
