/*
 * Adds two inbound TCP Windows Firewall rules, both named
 * Dalrotia.SoftwareUpdater.ToastNotificationsBridge, for the notifications bridge executable next
 * to the running process. One rule blocks traffic on the Public profile and the other allows it on
 * the Domain profile. It works through the HNetCfg COM objects and looks for a rule with the same
 * name and profile before adding each one, so repeated calls add nothing new.
 */
using NLog;
using System;
using System.Diagnostics;
using System.IO;

namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    public class FirwallManager
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both rules share one try block, so an exception while adding the Public rule also skips
        /// the Domain rule; any error is only logged.
        /// </summary>
        public static void CreateFirewallRules()
        {
            try
            {
                var firewallPolicy = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                var ruleName = "Dalrotia.SoftwareUpdater.ToastNotificationsBridge";

                // The path points into the directory of the current process's main module, so the
                // rules match only a bridge installed alongside this process.
                var executablePath = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName),
                "avirasoftwareupdatertoastnotificationsbridge.exe");

                //create rules for both network types: domain and public
                var currentProfile = SoftwareUpdater.Profiles.Public;

                // The rule is skipped only when one with this name and exactly this profile value
                // already exists.
                if (!RuleExists(firewallPolicy, ruleName, currentProfile))
                {
                    Logger.Info($"Creating rule {ruleName}, Profile {currentProfile}");
                    //block incoming TCP traffic for the Toast Notifications Bridge process
                    NetFwTypeLib.INetFwRule firewallRulePublic = (NetFwTypeLib.INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

                    firewallRulePublic.Name = ruleName;
                    firewallRulePublic.ApplicationName = executablePath;
                    firewallRulePublic.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_BLOCK;
                    firewallRulePublic.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                    firewallRulePublic.Protocol = 6; // TCP
                    firewallRulePublic.InterfaceTypes = "All";
                    firewallRulePublic.Profiles = (int)currentProfile;
                    firewallRulePublic.Enabled = true;

                    //add the rule to current policy and commit the changes
                    firewallPolicy.Rules.Add(firewallRulePublic);
                }

                currentProfile = SoftwareUpdater.Profiles.Domain;
                if (!RuleExists(firewallPolicy, ruleName, currentProfile))
                {
                    Logger.Info($"Creating rule {ruleName}, Profile {currentProfile}");
                    //...and allow incoming TCP traffic for the Toast Notifications Bridge process
                    NetFwTypeLib.INetFwRule firewallRuleDomain = (NetFwTypeLib.INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                    firewallRuleDomain.Name = ruleName;
                    firewallRuleDomain.ApplicationName = executablePath;
                    firewallRuleDomain.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                    firewallRuleDomain.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                    firewallRuleDomain.Protocol = 6; // TCP
                    firewallRuleDomain.InterfaceTypes = "All";
                    firewallRuleDomain.Profiles = (int)currentProfile;
                    firewallRuleDomain.Enabled = true;

                    //add the rule to current policy and commit the changes
                    firewallPolicy.Rules.Add(firewallRuleDomain);
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Compares Profiles by equality, not as a bit mask, so a same-named rule that covers
        /// several profiles at once does not count as existing for either one.
        /// </summary>
        private static bool RuleExists(NetFwTypeLib.INetFwPolicy2 fwPolicy, string ruleName, SoftwareUpdater.Profiles profile)
        {
            foreach (NetFwTypeLib.INetFwRule currRule in fwPolicy.Rules)
            {
                if (currRule.Name == ruleName && currRule.Profiles == (int)profile)//Ensure the name and profile is matching the desired name
                    return true;
            }
            return false;
        }
    }
}
