/*
 * Builds ConfigurationManager Application objects from an ApplicationData's metadata and its
 * DeploymentData XML, either as a new application or by replacing the deployment types of an
 * existing one. Each DeploymentType element becomes a script deployment type, and its installer is
 * read from that element's XML with forward-only readers, so most parsed elements must appear in
 * the order the parsers ask for them. When a DCM connection is given, requirement rules whose
 * first operand is a global setting reference are repointed through a map from rule name to
 * logical names. XML problems surface as ApplicationParsingException, which the importing callers
 * catch per application.
 */
using MELRERO.Core;
using MELRERO.Core.Xml;
using SYVIRIO.Controllers.Properties;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using DCM = Microsoft.SystemsManagementServer.DesiredConfigurationManagement;

namespace SYVIRIO.Controllers.ApplicationManagement.SCCM
{
    internal sealed class SccmApplicationCreator
    {
        private readonly ApplicationData _applicationData;

        internal SccmApplicationCreator(ApplicationData applicationData)
        {
            _applicationData = applicationData;
        }

        /// <summary>
        /// Creates Application object containing DeploymentTypes with script installers.
        /// </summary>
        /// <param name="dcmConnection">IDcmStoreConnection for resolving requirement references.</param>
        /// <returns>The created Application object.</returns>
        internal Application CreateApplication(IDcmStoreConnection dcmConnection)
        {
            if (string.IsNullOrEmpty(NamedObject.DefaultScope))
            {
                // this is needed for DCM to work correctly
                NamedObject.DefaultScope = "ScopeId_00000000-0000-0000-0000-000000000000";
            }

            var application = CreateApplicationFromMetaData();
            AddDeploymentTypes(application, dcmConnection);

            // AutoDistribute is set only for newly created applications; UpdateApplication leaves
            // the existing setting as it is.
            application.AutoDistribute = true;

            return application;
        }

        /// <summary>
        /// Keeps the existing object's title, owners and display info. Only its deployment types
        /// are rebuilt from DeploymentData, and its SoftwareVersion is set to LatestVersion.
        /// </summary>
        internal Application UpdateApplication(Application application, IDcmStoreConnection dcmConnection)
        {
            application.DeploymentTypes.Clear();
            AddDeploymentTypes(application, dcmConnection);

            application.SoftwareVersion = _applicationData.LatestVersion;

            return application;
        }

        private void AddDeploymentTypes(Application application, IDcmStoreConnection dcmConnection)
        {
            try
            {
                Dictionary<string, (string, string)>? requirementReferences = null;
                // Without a DCM connection no references are resolved, and requirement rules are
                // added as parsed.
                if (dcmConnection != null)
                {
                    requirementReferences = _applicationData.ParseAndCreateRequirementReferences(dcmConnection);
                }

                using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(_applicationData.DeploymentData)))
                {
                    // ReadOuterXml leaves the reader on the node after the element, which can
                    // already be the next DeploymentType. Testing the current element first keeps
                    // that sibling from being skipped by ReadToFollowing. Data with no
                    // DeploymentType yields zero deployment types without an error.
                    while (xml.IsOnElement("DeploymentType") || xml.ReadToFollowing("DeploymentType"))
                    {
                        application.DeploymentTypes
                            .Add(CreateScriptDeploymentType(xml.ReadOuterXml(), requirementReferences));
                    }

                    Logging.WriteLog(
                        Resources.FoundXDeploymentTypes_2,
                        application.DeploymentTypes.Count,
                        application.Title);
                }
            }
            catch (DCMObjectModelException e)
            {
                // Wrapped so that callers handling ApplicationParsingException per item also
                // handle object-model failures.
                throw new ApplicationParsingException(e.Message, e);
            }
        }

        /// <summary>
        /// Creates the application object from the application metadata.
        /// </summary>
        /// <returns>The application object.</returns>
        private Application CreateApplicationFromMetaData()
        {
            // Example: Name "Editor" and LatestVersion "3.2" give the title "Editor" when updating
            // in place and "Editor 3.2" otherwise, so the title of a new copy carries its version.
            var title = _applicationData.UpdateInPlace ? // update in place or replace
                _applicationData.Name : string.Format(CultureInfo.CurrentCulture, "{0} {1}", _applicationData.Name, _applicationData.LatestVersion);

            var application = new Application
            {
                Title = title,
                SoftwareVersion = _applicationData.LatestVersion,
                Publisher = _applicationData.Vendor,
            };

            if (!string.IsNullOrEmpty(_applicationData.Owner))
            {
                // Text before the first backslash becomes the qualifier and the next segment the
                // id; for example "DOMAIN\owner" gives Qualifier "DOMAIN" and Id "owner".
                var owner = _applicationData.Owner.Split('\\');
                application.Owners.Add(new User
                {
                    Qualifier = owner[0],
                    Id = owner[1],
                });
            }

            // A null or empty language falls back to en-US, which serves both as the default
            // language and for the single display entry.
            var language = string.IsNullOrEmpty(_applicationData.Language) ? "en-US" : _applicationData.Language;
            application.DisplayInfo.DefaultLanguage = language;
            application.DisplayInfo.Add(new AppDisplayInfo
            {
                Title = title,
                Publisher = _applicationData.Vendor,
                Version = _applicationData.LatestVersion,
                Language = language,
            });

            return application;
        }

        private ScriptInstaller CreateInstaller(string deploymentData, string title)
        {
            var installer = new ScriptInstaller();

            // limit reader scope to avoid finding tags further in the document when looking for exit codes
            using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(deploymentData)))
            {
                // The reads on xml share one forward-only reader, so their order matters: each
                // searches only forward from where the previous one stopped, ending with the exit
                // codes.
                ParseOptionalArgs(installer, xml);

                installer.ParseDetectionMethod(xml);
                installer.InstallCommandLine = ParseInstallCommandLine(xml);
                installer.UninstallSetting = ParseUninstallSetting(xml);

                // The uninstall command line gets its own reader from the start of the data, so it
                // is found wherever it sits relative to the other elements.
                using (var xmlUninstallCommand =
                    XmlReaderExtensions.CreateContentOnly(new StringReader(deploymentData)))
                {
                    installer.UninstallCommandLine = ParseUninstallCommandLine(xmlUninstallCommand);
                }

                installer.ExitCodes = ParseExitCodes(xml);
                // The content path is ContentFolder, then ApplicationId formatted with "D", then
                // the deployment type title.
                installer.AddContent(
                    Path.Combine(_applicationData.ContentFolder, _applicationData.ApplicationId.ToString("D"), title));
            }

            return installer;
        }

        private DeploymentType CreateScriptDeploymentType(
            string deploymentData,
            IReadOnlyDictionary<string, (string, string)>? requirementReferences)
        {
            // limit reader scope to avoid finding tags further in the document when looking for exit codes
            using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(deploymentData)))
            {
                // Reads the first Title in the element. ReadElementContentAsString moves past it,
                // so the Requirements search starts after the title.
                xml.ReadToFollowing("Title");
                var title = xml.ReadElementContentAsString();
                // The installer is parsed from the full deploymentData with separate readers,
                // independent of this reader's position.
                var deploymentType = new DeploymentType(CreateInstaller(deploymentData, title), "Script", "Native")
                {
                    Title = title,
                };

                if (xml.IsOnElement("Requirements") || xml.ReadToFollowing("Requirements"))
                {
                    using (var requirements = xml.ReadSubtree())
                    {
                        var rules = GetRules(requirements);
                        foreach (var rule in rules)
                        {
                            // A rule is repointed only when a reference map exists and the rule's
                            // expression has a GlobalSettingReference as its first operand; all
                            // other rules are added unchanged.
                            if (requirementReferences != null
                                && rule.Expression is DCM.Expressions.Expression parentExpression
                                && parentExpression.Operands.First() is DCM.Expressions.GlobalSettingReference
                                    globalSettingReference)
                            {
                                // The map is keyed by rule name. A referencing rule without an
                                // entry aborts the whole deployment type with
                                // ApplicationParsingException.
                                if (!requirementReferences.TryGetValue(
                                    rule.Name,
                                    out var delegateReference))
                                {
                                    throw new ApplicationParsingException(Resources.ErrorParseRequirements);
                                }

                                // point the requirement's setting reference at the resolved global setting
                                globalSettingReference.LogicalName = delegateReference.Item1;
                                globalSettingReference.SettingLogicalName = delegateReference.Item2;
                            }

                            deploymentType.Requirements.Add(rule);
                        }
                    }
                }

                return deploymentType;
            }
        }

        private static List<DCM.Rules.Rule> GetRules(XmlReader requirements)
        {
            var rules = new List<DCM.Rules.Rule>();
            // Each Rule element is parsed through its own subtree reader. Disposing that reader
            // leaves the outer reader at the end of the element, ready for the next search.
            while (requirements.ReadToFollowing("Rule"))
            {
                using (var rule = requirements.ReadSubtree())
                {
                    rules.Add(DCM.Rules.Rule.GetRule(rule));
                }
            }

            return rules;
        }

        private static IList<ExitCode> ParseExitCodes(XmlReader xml)
        {
            // ExitCodes is required; an empty ExitCodes element gives an empty list.
            if (!xml.IsOnElement("ExitCodes") && !xml.ReadToFollowing("ExitCodes"))
            {
                throw new ApplicationParsingException(Resources.ErrorParseExitCodes);
            }

            var exitCodes = new List<ExitCode>();
            using (var exitCodeReader = xml.ReadSubtree())
            {
                while (exitCodeReader.ReadToFollowing("ExitCode"))
                {
                    var attr = exitCodeReader.GetAttribute("Code");
                    var cls = exitCodeReader.GetAttribute("Class");
                    // Entries missing either attribute are skipped. Code is parsed with the
                    // invariant culture, so Code="3010" gives 3010 in any locale.
                    if (!string.IsNullOrEmpty(attr) && !string.IsNullOrEmpty(cls))
                    {
                        exitCodes.Add(new ExitCode
                        {
                            Code = int.Parse(attr, CultureInfo.InvariantCulture),
                            Class = cls.ToExitCodeClass(),
                        });
                    }
                }
            }

            return exitCodes;
        }

        private static string ParseInstallCommandLine(XmlReader xml)
        {
            // A missing InstallCommandLine is an error, unlike a missing uninstall command line.
            if (!xml.IsOnElement("InstallCommandLine") && !xml.ReadToFollowing("InstallCommandLine"))
            {
                throw new ApplicationParsingException(Resources.ErrorParseInstall);
            }

            return xml.ReadElementContentAsString();
        }

        private static void ParseOptionalArgs(ScriptInstaller installer, XmlReader xml)
        {
            // The arguments are required: an InstallAction element followed later by Args must
            // exist, or parsing fails. The search starts from the reader's position without
            // checking the current element.
            if (xml.ReadToFollowing("InstallAction") && xml.ReadToFollowing("Args"))
            {
                using (var xmlRequiredArgs = xml.ReadSubtree())
                {
                    installer.ParseArguments(xmlRequiredArgs);
                }

                return;
            }

            throw new ApplicationParsingException(Resources.ErrorParseArguments);
        }

        private static string ParseUninstallCommandLine(XmlReader xml)
        {
            if (!xml.IsOnElement("UninstallCommandLine") && !xml.ReadToFollowing("UninstallCommandLine"))
            {
                // creating scripts with empty uninstall command lines are allowed
                return string.Empty;
            }

            return xml.ReadElementContentAsString();
        }

        private static UninstallContentSetting ParseUninstallSetting(XmlReader xml)
        {
            // UninstallSetting is required; its text is converted with ToUninstallContentSetting.
            if (!xml.IsOnElement("UninstallSetting") && !xml.ReadToFollowing("UninstallSetting"))
            {
                throw new ApplicationParsingException(Resources.ErrorParseUninstall);
            }

            return xml.ReadElementContentAsString().ToUninstallContentSetting();
        }
    }
}
