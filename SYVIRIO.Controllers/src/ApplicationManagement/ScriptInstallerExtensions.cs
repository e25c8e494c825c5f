/*
 * Fills a ScriptInstaller from deployment-type XML and converts between text, configuration enums
 * and Intune return codes. AddContent attaches a folder's content, ParseArguments walks Arg
 * elements, and ParseDetectionMethod reads the detection kind and then its body from the same
 * reader, so the body element must come after DetectionMethod. Most string converters trim their
 * input and match case-sensitively. ToRegistryRootKey instead upper-cases its input and does not
 * trim. Unrecognised text throws ApplicationParsingException, with the message chosen by area:
 * install, exit codes, uninstall or requirements.
 */
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.Graph;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using MELRERO.Core.Xml;
using System;
using System.IO;
using System.Xml;
using ExecutionContext = Microsoft.ConfigurationManagement.ApplicationManagement.ExecutionContext;

namespace SYVIRIO.Controllers.ApplicationManagement
{
    /// <summary>
    /// Extensions for parsing ScriptInstaller from an app's XML
    /// </summary>
    internal static class ScriptInstallerExtensions
    {
        /// <summary>
        /// Add an application's content to a ScriptInstaller.
        /// </summary>
        /// <param name="contentFolder">The folder containing the content to import.</param>
        internal static void AddContent(this ScriptInstaller installer, string contentFolder)
        {
            // A missing folder is not an error: the installer is returned unchanged, with no
            // content added and InstallContent not set.
            if (!Directory.Exists(contentFolder))
            {
                return;
            }

            // A folder that exists but yields no content is treated as a parse failure, unlike the
            // missing-folder case above.
            Content content = ContentImporter.CreateContentFromFolder(contentFolder);
            if (content == null)
            {
                throw new ApplicationParsingException(Properties.Resources.FailedToParseContent);
            }

            // The content is both added to Contents and referenced by InstallContent, and the
            // reference is built from the same Content object that was just added.
            installer.Contents.Add(content);
            installer.InstallContent = new ContentRef(content);
        }

        /// <summary>
        /// Parses the deployment type's arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal static void ParseArguments(this ScriptInstaller installer, XmlReader args)
        {
            // ReadToFollowing searches forward through whatever the reader still holds, so the
            // loop ends when no later Arg element is found.
            while (args.ReadToFollowing("Arg"))
            {
                string name = args.GetAttribute("Name");
                // Unrecognised names match no case and leave the reader on that Arg element, so
                // the next ReadToFollowing moves on to a later one.
                switch (name)
                {
                    case "RequiresLogOn":
                        {
                            // A value that is not true or false in any case is ignored, and the
                            // installer keeps its current setting rather than failing; the other
                            // three boolean arguments follow the same rule.
                            if (bool.TryParse(args.ReadElementContentAsString(), out bool result))
                            {
                                installer.RequiresLogOn = result;
                            }

                            break;
                        }

                    case "RequiresReboot":
                        {
                            if (bool.TryParse(args.ReadElementContentAsString(), out bool result))
                            {
                                installer.RequiresReboot = result;
                            }

                            break;
                        }

                    case "RequiresUserInteraction":
                        {
                            if (bool.TryParse(args.ReadElementContentAsString(), out bool result))
                            {
                                installer.RequiresUserInteraction = result;
                            }

                            break;
                        }

                    case "RequiresElevatedRights":
                        {
                            if (bool.TryParse(args.ReadElementContentAsString(), out bool result))
                            {
                                installer.RequiresElevatedRights = result;
                            }

                            break;
                        }

                    // The enum arguments go through converters that throw on unknown text, so a
                    // bad value here aborts parsing, unlike a bad boolean.
                    case "PostExecutionBehavior":
                        {
                            string behavior = args.ReadElementContentAsString();
                            installer.PostInstallBehavior = ToPostExecutionBehavior(behavior);
                            break;
                        }

                    case "UserInteractionMode":
                        {
                            string behavior = args.ReadElementContentAsString();
                            installer.UserInteractionMode = ToUserInteractionMode(behavior);
                            break;
                        }

                    case "ExecutionContext":
                        {
                            string mode = args.ReadElementContentAsString();
                            installer.ExecutionContext = ToExecutionContext(mode);
                            break;
                        }

                    case "ExecutionTime":
                        {
                            // ReadElementContentAsInt throws if the content is not an integer, so
                            // a malformed ExecutionTime also aborts parsing instead of being
                            // skipped.
                            installer.ExecuteTime = args.ReadElementContentAsInt();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parses the deployment type's detection method.
        /// </summary>
        /// <param name="xml">The xml element of the detection method.</param>
        internal static void ParseDetectionMethod(this ScriptInstaller installer, XmlReader xml)
        {
            // The search runs forward from the reader's current position, so DetectionMethod must
            // lie after anything already read.
            if (!xml.ReadToFollowing("DetectionMethod"))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseDetection);
            }

            // The method name is compared exactly, with no trimming or case folding, so "
            // Enhanced" or "script" ends in the default error.
            string method = xml.ReadElementContentAsString();
            switch (method)
            {
                // The enum is set before the body is parsed, so if the body element is missing the
                // helper throws after DetectionMethod has already been changed.
                case "Enhanced":
                    installer.DetectionMethod = Microsoft.ConfigurationManagement.ApplicationManagement.DetectionMethod.Enhanced;
                    installer.EnhancedDetectionMethod = ParseEnhancedDetectionMethod(xml);
                    break;

                case "Script":
                    installer.DetectionMethod = Microsoft.ConfigurationManagement.ApplicationManagement.DetectionMethod.Script;
                    installer.DetectionScript = ParseScriptDetectionMethod(xml);
                    break;

                default:
                    throw new ApplicationParsingException(Properties.Resources.ErrorParseDetection);
            }
        }

        /// <summary>
        /// Convert an DesiredState RegistryRootKey to a string.
        /// </summary>
        /// <returns>The name of the desired registry root key.</returns>
        /// <param name="key">The registry root key.</param>
        internal static string RegistryRootKeyToString(this RegistryRootKey key)
        {
            // Inverse of ToRegistryRootKey for the five root keys. Any other value of the enum
            // type, such as a cast integer, throws with the requirements message.
            switch (key)
            {
                case RegistryRootKey.ClassesRoot:
                    return "HKEY_CLASSES_ROOT";
                case RegistryRootKey.CurrentUser:
                    return "HKEY_CURRENT_USER";
                case RegistryRootKey.LocalMachine:
                    return "HKEY_LOCAL_MACHINE";
                case RegistryRootKey.Users:
                    return "HKEY_USERS";
                case RegistryRootKey.CurrentConfig:
                    return "HKEY_CURRENT_CONFIG";
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
        }

        /// <summary>
        /// Converts a string to an ExitCodeClass value.
        /// </summary>
        /// <returns>The exit code class.</returns>
        /// <param name="exitCodeClass">The exit code class.</param>
        internal static ExitCodeClass ToExitCodeClass(this string exitCodeClass)
        {
            // Trim allows surrounding whitespace, but the match is case-sensitive: " Success "
            // maps to Success while "success" throws. A null string throws NullReferenceException
            // from Trim.
            switch (exitCodeClass.Trim())
            {
                case "Success":
                    return ExitCodeClass.Success;
                case "SoftReboot":
                    return ExitCodeClass.SoftReboot;
                case "HardReboot":
                    return ExitCodeClass.HardReboot;
                case "FastRetry":
                    return ExitCodeClass.FastRetry;
                case "Failure":
                    return ExitCodeClass.Failure;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseExitCodes);
        }

        /// <summary>
        /// Converts a string to a desired registry root key.
        /// </summary>
        /// <returns>The registry root key.</returns>
        /// <param name="key">The string form of the root key.</param>
        internal static RegistryRootKey ToRegistryRootKey(string key)
        {
            // Upper-casing makes the match case-insensitive, so "hkey_local_machine" returns
            // LocalMachine. There is no Trim, so surrounding spaces lead to the exception.
            switch (key.ToUpperInvariant())
            {
                case "HKEY_CLASSES_ROOT":
                    return RegistryRootKey.ClassesRoot;
                case "HKEY_CURRENT_USER":
                    return RegistryRootKey.CurrentUser;
                case "HKEY_LOCAL_MACHINE":
                    return RegistryRootKey.LocalMachine;
                case "HKEY_USERS":
                    return RegistryRootKey.Users;
                case "HKEY_CURRENT_CONFIG":
                    return RegistryRootKey.CurrentConfig;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
        }

        /// <summary>
        /// Converts a string to an UninstallContentSetting value.
        /// </summary>
        /// <returns>The content setting.</returns>
        /// <param name="uninstallContentSetting">The uninstall content setting.</param>
        internal static UninstallContentSetting ToUninstallContentSetting(this string uninstallContentSetting)
        {
            // Trimmed, case-sensitive match of the three setting names; anything else throws with
            // the uninstall message.
            switch (uninstallContentSetting.Trim())
            {
                case "SameAsInstall":
                    return UninstallContentSetting.SameAsInstall;
                case "NoneRequired":
                    return UninstallContentSetting.NoneRequired;
                case "Different":
                    return UninstallContentSetting.Different;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseUninstall);
        }

        /// <summary>
        /// Converts an ExitCodeClass to a win32 App return code.
        /// </summary>
        /// <returns>The return code.</returns>
        /// <param name="exitCodeClass">The exit code.</param>
        internal static Win32LobAppReturnCodeType ToWin32ReturnCode(this ExitCodeClass exitCodeClass)
        {
            // Names differ between the two enums: Failure maps to Failed and FastRetry to Retry,
            // while the other three keep their names.
            switch (exitCodeClass)
            {
                case ExitCodeClass.Failure:
                    return Win32LobAppReturnCodeType.Failed;
                case ExitCodeClass.Success:
                    return Win32LobAppReturnCodeType.Success;
                case ExitCodeClass.FastRetry:
                    return Win32LobAppReturnCodeType.Retry;
                case ExitCodeClass.HardReboot:
                    return Win32LobAppReturnCodeType.HardReboot;
                case ExitCodeClass.SoftReboot:
                    return Win32LobAppReturnCodeType.SoftReboot;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseExitCodes);
        }

        /// <summary>
        /// Parses the enhanced detection method.
        /// </summary>
        /// <param name="xml">The XML element.</param>
        private static EnhancedDetectionMethod ParseEnhancedDetectionMethod(XmlReader xml)
        {
            // Accepts a reader that is either already on EnhancedDetectionMethod or somewhere
            // before it.
            if (!xml.IsOnElement("EnhancedDetectionMethod") && !xml.ReadToFollowing("EnhancedDetectionMethod"))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseDetection);
            }

            // ReadOuterXml returns the element with its attributes and all children as markup text
            // and moves the reader past its end. The XML is stored as a string and is not
            // interpreted here.
            string enhancedDetectionMethodXMLText = xml.ReadOuterXml();

            return new EnhancedDetectionMethod() { Xml = enhancedDetectionMethodXMLText };
        }

        /// <summary>
        /// Parses the script detection method.
        /// </summary>
        /// <param name="xml">The XML element.</param>
        private static Script ParseScriptDetectionMethod(XmlReader xml)
        {
            // As with the enhanced form, the reader may already be on DetectionScript or before
            // it.
            if (!xml.IsOnElement("DetectionScript") && !xml.ReadToFollowing("DetectionScript"))
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseDetection);
            }

            // Attributes must be read while the reader is on DetectionScript, because reading the
            // content below moves it past the element. Language is null when the attribute is
            // absent and is passed through as is.
            string language = xml.GetAttribute("Language");
            // RunAs32Bit is also read before the content; an absent value becomes false.
            bool? runAs32Bit = xml.GetOptionalAttributeAsBoolean("RunAs32Bit");
            // Trim removes leading and trailing whitespace, including line breaks around the
            // script body.
            string source = xml.ReadElementContentAsString().Trim();
            return new Script
            {
                Language = language,
                Text = source,
                RunAs32Bit = runAs32Bit ?? false
            };
        }

        /// <summary>
        /// Converts a string to an execution context.
        /// </summary>
        /// <returns>The execution context.</returns>
        /// <param name="executionContext">The execution context.</param>
        private static ExecutionContext ToExecutionContext(string executionContext)
        {
            // Called by ParseArguments for ExecutionContext. The trimmed text must match Any, User
            // or System exactly; otherwise the install message is thrown.
            switch (executionContext.Trim())
            {
                case "Any":
                    return ExecutionContext.Any;
                case "User":
                    return ExecutionContext.User;
                case "System":
                    return ExecutionContext.System;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseInstall);
        }

        /// <summary>
        /// Converts a string to a post execution behavior.
        /// </summary>
        /// <returns>The post execution behavior.</returns>
        /// <param name="postExecutionBehavior">The post execution behavior.</param>
        private static PostExecutionBehavior ToPostExecutionBehavior(string postExecutionBehavior)
        {
            // Trimmed, case-sensitive match of five behaviours: "ForceReboot " becomes
            // ForceReboot, while "forcereboot" throws.
            switch (postExecutionBehavior.Trim())
            {
                case "BasedOnExitCode":
                    return PostExecutionBehavior.BasedOnExitCode;
                case "ForceLogOff":
                    return PostExecutionBehavior.ForceLogOff;
                case "ForceReboot":
                    return PostExecutionBehavior.ForceReboot;
                case "NoAction":
                    return PostExecutionBehavior.NoAction;
                case "ProgramReboot":
                    return PostExecutionBehavior.ProgramReboot;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseInstall);
        }

        /// <summary>
        /// Converts a string to a user interaction mode.
        /// </summary>
        /// <returns>The user interaction mode.</returns>
        /// <param name="userInteractionMode">The user interaction mode.</param>
        private static UserInteractionMode ToUserInteractionMode(string userInteractionMode)
        {
            // Same rule as the other converters: surrounding whitespace is dropped, case must
            // match, and unknown modes throw with the install message.
            switch (userInteractionMode.Trim())
            {
                case "Hidden":
                    return UserInteractionMode.Hidden;
                case "Maximized":
                    return UserInteractionMode.Maximized;
                case "Minimized":
                    return UserInteractionMode.Minimized;
                case "Normal":
                    return UserInteractionMode.Normal;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseInstall);
        }
    }
}
