/*
 * Turns configuration rules into Intune Win32 app requirements. ToWin32Requirement picks a
 * converter from the rule name's prefix and passes it the XML text stored under that name in the
 * reference dictionary. Each converter first checks the shape of the rule's expression. It then
 * walks that XML forward with a single reader and builds a file-system or registry requirement
 * from the expression's operator, the constant value and the XML fields. A shape mismatch, a
 * missing element or attribute, or a bad Is64Bit value stops the conversion with an
 * ApplicationParsingException carrying the requirements message.
 */
using Microsoft.Graph;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;
using MELRERO.Core.Xml;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SYVIRIO.Controllers.ApplicationManagement
{
    /// <summary>
    /// Extensions for parsing rules from an app's XML.
    /// </summary>
    internal static class RuleExtensions
    {
        /// <summary>
        /// Convert an SCCM rule into an Intune win32 app requirement.
        /// </summary>
        /// <returns>The Intune win32 requirement.</returns>
        /// <param name="rule">The rule.</param>
        /// <param name="requirementReferences">The names of the setting references contained in the requirements.</param>
        internal static Win32LobAppRequirement ToWin32Requirement(this Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule rule, Dictionary<string, string> requirementReferences)
        {
            // The four prefixes are matched ignoring case, and none is a prefix of another, so the
            // order of these checks does not change which converter runs; for example
            // "regsetting_abc" goes to the registry setting converter.
            if (rule.Name.StartsWith("RegSetting_", StringComparison.OrdinalIgnoreCase))
            {
                // The dictionary indexer throws KeyNotFoundException when requirementReferences
                // has no entry for the rule name, so every rule with a matching prefix needs its
                // referenced XML registered under its name.
                return rule.ToWin32RegistrySettingRequirement(requirementReferences[rule.Name]);
            }

            if (rule.Name.StartsWith("RegistryKey_", StringComparison.OrdinalIgnoreCase))
            {
                return rule.ToWin32RegistryKeyRequirement(requirementReferences[rule.Name]);
            }

            if (rule.Name.StartsWith("Folder_", StringComparison.OrdinalIgnoreCase))
            {
                return rule.ToWin32FolderRequirement(requirementReferences[rule.Name]);
            }

            if (rule.Name.StartsWith("File_", StringComparison.OrdinalIgnoreCase))
            {
                return rule.ToWin32FileRequirement(requirementReferences[rule.Name]);
            }

            // A name with none of the four prefixes is not skipped; it stops the whole conversion.
            throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
        }

        /// <summary>
        /// Convert an SCCM file rule into an Intune win32 app requirement.
        /// </summary>
        /// <returns>The Intune win32 requirement.</returns>
        /// <param name="rule">The rule.</param>
        /// <param name="referencedRule">The referenced rule data.</param>
        private static Win32LobAppRequirement ToWin32FileRequirement(this Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule rule, string referencedRule)
        {
            // Only a two-operand comparison of one shape is accepted: operand 0 must be the
            // setting reference being tested and operand 1 the constant it is compared with.
            // Reversed operands or other operand types are rejected here, before any XML is read.
            if (!(rule.Expression is Expression expression) ||
                !(expression.Operands[0] is GlobalSettingReference settingReference) ||
                !(expression.Operands[1] is ConstantValue constantValue))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
            }

            // One forward-only reader serves every lookup below, so File, Path and Filter must
            // appear in that document order; an element that sits before one already passed is
            // never found.
            using (XmlReader xml = new StringReader(referencedRule).CreateContentOnly())
            {
                // IsOnElement is checked first because ReadToFollowing reads past the current
                // node, so a reader already sitting on File would otherwise skip it and look for a
                // later one.
                if (!xml.IsOnElement("File") && !xml.ReadToFollowing("File"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                // GetAttribute reads from the element the reader is on, so Is64Bit must be an
                // attribute of File. A missing attribute gives null, which TryParse rejects, and
                // only true or false text in any case is accepted.
                if (!bool.TryParse(xml.GetAttribute("Is64Bit"), out bool is64bit))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!xml.IsOnElement("Path") && !xml.ReadToFollowing("Path"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                // Reading the content moves the reader past the Path end tag, possibly straight
                // onto Filter, which is why the next check again tests the current element before
                // searching.
                string path = xml.ReadElementContentAsString();

                if (!xml.IsOnElement("Filter") && !xml.ReadToFollowing("Filter"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string filter = xml.ReadElementContentAsString();
                // The operator comes from the expression, not from the XML, and is computed once
                // because it also feeds the detection type below.
                Win32LobAppDetectionOperator @operator = expression.Operator.OperatorName.ToWin32Operator();

                // Is64Bit is inverted: Is64Bit="false" yields Check32BitOn64System = true, and
                // "true" yields false. The detection type combines the reference's property path
                // and method type with the constant's value type and the chosen operator, and the
                // constant's value becomes the detection value.
                return new Win32LobAppFileSystemRequirement
                {
                    Check32BitOn64System = !is64bit,
                    Operator = @operator,
                    Path = path,
                    FileOrFolderName = filter,
                    DetectionValue = constantValue.Value,
                    DetectionType = settingReference.PropertyPath.ToWin32FileDetectionType(settingReference.MethodType, constantValue.ValueType, @operator)
                };
            }
        }

        /// <summary>
        /// Convert an SCCM folder rule into an Intune win32 app requirement.
        /// </summary>
        /// <returns>The Intune win32 requirement.</returns>
        /// <param name="rule">The rule.</param>
        /// <param name="referencedRule">The referenced rule data.</param>
        private static Win32LobAppRequirement ToWin32FolderRequirement(this Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule rule, string referencedRule)
        {
            // Same steps as the file converter except that the reader looks for a Folder element.
            // The result is still a file-system requirement, with the Filter text set as
            // FileOrFolderName.
            if (!(rule.Expression is Expression expression) ||
                !(expression.Operands[0] is GlobalSettingReference settingReference) ||
                !(expression.Operands[1] is ConstantValue constantValue))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
            }

            using (XmlReader xml = new StringReader(referencedRule).CreateContentOnly())
            {
                // As with File, the reader may start on Folder or before it, and Path and Filter
                // must come after it in document order.
                if (!xml.IsOnElement("Folder") && !xml.ReadToFollowing("Folder"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!bool.TryParse(xml.GetAttribute("Is64Bit"), out bool is64bit))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!xml.IsOnElement("Path") && !xml.ReadToFollowing("Path"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string path = xml.ReadElementContentAsString();

                if (!xml.IsOnElement("Filter") && !xml.ReadToFollowing("Filter"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string filter = xml.ReadElementContentAsString();
                Win32LobAppDetectionOperator @operator = expression.Operator.OperatorName.ToWin32Operator();

                return new Win32LobAppFileSystemRequirement
                {
                    Check32BitOn64System = !is64bit,
                    Operator = @operator,
                    Path = path,
                    FileOrFolderName = filter,
                    DetectionValue = constantValue.Value,
                    DetectionType = settingReference.PropertyPath.ToWin32FileDetectionType(settingReference.MethodType, constantValue.ValueType, @operator)
                };
            }
        }

        /// <summary>
        /// Convert an SCCM registry key rule into an Intune win32 app requirement.
        /// </summary>
        /// <returns>The Intune win32 requirement.</returns>
        /// <param name="rule">The rule.</param>
        /// <param name="referencedRule">The referenced rule data.</param>
        private static Win32LobAppRequirement ToWin32RegistryKeyRequirement(this Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule rule, string referencedRule)
        {
            // Requires the same operand layout as the other converters, though only the operator
            // and the constant's value type are used in the result below.
            if (!(rule.Expression is Expression expression) ||
                !(expression.Operands[0] is GlobalSettingReference settingReference) ||
                !(expression.Operands[1] is ConstantValue constantValue))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
            }

            using (XmlReader xml = new StringReader(referencedRule).CreateContentOnly())
            {
                // Hive and Is64Bit are both attributes of RegistryKey, so they are read while the
                // reader is still on that element, before it moves on to Key.
                if (!xml.IsOnElement("RegistryKey") && !xml.ReadToFollowing("RegistryKey"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string root = xml.GetAttribute("Hive");

                // Path.Combine throws on a null argument, so a missing Hive is rejected here with
                // the parsing message instead.
                if (root == null)
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!bool.TryParse(xml.GetAttribute("Is64Bit"), out bool is64bit))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!xml.IsOnElement("Key") && !xml.ReadToFollowing("Key"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string key = xml.ReadElementContentAsString();
                Win32LobAppDetectionOperator @operator = expression.Operator.OperatorName.ToWin32Operator();

                // KeyPath joins hive and key with the platform separator: Hive
                // "HKEY_LOCAL_MACHINE" and Key "SOFTWARE\App" give
                // "HKEY_LOCAL_MACHINE\SOFTWARE\App" on Windows. The detection type is derived from
                // the reference's method type, the constant's value type and the operator.
                return new Win32LobAppRegistryRequirement
                {
                    Check32BitOn64System = !is64bit,
                    Operator = @operator,
                    KeyPath = Path.Combine(root, key),
                    DetectionType = settingReference.MethodType.ToWin32RegistryDetectionType(constantValue.ValueType, @operator)
                };
            }
        }

        /// <summary>
        /// Convert an SCCM registry setting rule into an Intune win32 app requirement.
        /// </summary>
        /// <returns>The Intune win32 requirement.</returns>
        /// <param name="rule">The rule.</param>
        /// <param name="referencedRule">The referenced rule data.</param>
        private static Win32LobAppRequirement ToWin32RegistrySettingRequirement(this Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule rule, string referencedRule)
        {
            // Reads the most fields of the four converters: Hive and Is64Bit from
            // RegistryDiscoverySource, then Key and ValueName, which must follow in that order.
            if (!(rule.Expression is Expression expression) ||
                !(expression.Operands[0] is GlobalSettingReference settingReference) ||
                !(expression.Operands[1] is ConstantValue constantValue))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
            }

            using (XmlReader xml = new StringReader(referencedRule).CreateContentOnly())
            {
                if (!xml.IsOnElement("RegistryDiscoverySource") && !xml.ReadToFollowing("RegistryDiscoverySource"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string root = xml.GetAttribute("Hive");
                if (root == null)
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!bool.TryParse(xml.GetAttribute("Is64Bit"), out bool is64bit))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                if (!xml.IsOnElement("Key") && !xml.ReadToFollowing("Key"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string key = xml.ReadElementContentAsString();

                // After Key's content is read the reader may already be on ValueName, so the
                // current element is checked before searching forward.
                if (!xml.IsOnElement("ValueName") && !xml.ReadToFollowing("ValueName"))
                {
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
                }

                string value = xml.ReadElementContentAsString();
                Win32LobAppDetectionOperator @operator = expression.Operator.OperatorName.ToWin32Operator();

                // Unlike the registry key converter, this result also carries the value name and
                // the constant's value to compare with.
                return new Win32LobAppRegistryRequirement
                {
                    Check32BitOn64System = !is64bit,
                    Operator = @operator,
                    KeyPath = Path.Combine(root, key),
                    ValueName = value,
                    DetectionValue = constantValue.Value,
                    DetectionType = settingReference.MethodType.ToWin32RegistryDetectionType(constantValue.ValueType, @operator)
                };
            }
        }
    }
}
