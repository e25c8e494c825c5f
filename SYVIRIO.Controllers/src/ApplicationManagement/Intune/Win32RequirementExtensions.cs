/*
 * Translates parts of a Configuration Manager requirement rule into Intune Win32 detection terms:
 * the comparison operator, the file-system detection kind and the registry detection kind. Each
 * method is a stateless switch with no side effects. Any value it has no mapping for throws
 * ApplicationParsingException with the requirements-parsing message, so one unsupported rule fails
 * the whole requirement rather than being dropped.
 */
using Microsoft.Graph;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// Maps the parts of a Configuration Manager requirement rule (its operator, the setting's
    /// property, how it is read and the constant's type) onto the terms of an Intune requirement.
    /// </summary>
    internal static class Win32RequirementExtensions
    {
        internal static Win32LobAppDetectionOperator ToWin32Operator(this ExpressionOperatorName operatorName)
        {
            // Only the six equality and ordering operators have Intune counterparts; any other
            // operator name falls out of the switch to the throw below.
            switch (operatorName)
            {
                case ExpressionOperatorName.Equals:
                    return Win32LobAppDetectionOperator.Equal;
                case ExpressionOperatorName.NotEquals:
                    return Win32LobAppDetectionOperator.NotEqual;
                case ExpressionOperatorName.GreaterThan:
                    return Win32LobAppDetectionOperator.GreaterThan;
                case ExpressionOperatorName.GreaterEquals:
                    return Win32LobAppDetectionOperator.GreaterThanOrEqual;
                case ExpressionOperatorName.LessThan:
                    return Win32LobAppDetectionOperator.LessThan;
                case ExpressionOperatorName.LessEquals:
                    return Win32LobAppDetectionOperator.LessThanOrEqual;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
        }

        /// <summary>
        /// A count of instances checks existence; a value is checked by the file's property.
        /// </summary>
        internal static Win32LobAppFileSystemDetectionType ToWin32FileDetectionType(this string propertyPath, SettingMethodType methodType, DataType valueType, Win32LobAppDetectionOperator detectionOperator)
        {
            // Count is tested before the property path, so a counted setting always becomes
            // Exists: "Size" read by Count gives Exists, not SizeInMB.
            if (methodType == SettingMethodType.Count)
            {
                return Win32LobAppFileSystemDetectionType.Exists;
            }

            // The property path is matched exactly and case-sensitively, so "size" matches no case
            // and throws.
            switch (propertyPath)
            {
                case "DateModified":
                    return Win32LobAppFileSystemDetectionType.ModifiedDate;
                case "DateCreated":
                    return Win32LobAppFileSystemDetectionType.CreatedDate;
                case "Version":
                    return Win32LobAppFileSystemDetectionType.Version;
                // Only the detection kind is chosen here; no megabyte conversion of the compared
                // value happens in this method.
                case "Size":
                    return Win32LobAppFileSystemDetectionType.SizeInMB;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
        }

        /// <summary>
        /// A count of instances checks existence; a value is compared as the constant's type.
        /// </summary>
        internal static Win32LobAppRegistryDetectionType ToWin32RegistryDetectionType(this SettingMethodType methodType, DataType valueType, Win32LobAppDetectionOperator detectionOperator)
        {
            // As with files, a counted registry setting is an existence check whatever its
            // constant's type.
            if (methodType == SettingMethodType.Count)
            {
                return Win32LobAppRegistryDetectionType.Exists;
            }

            // Int64 maps to Intune's Integer kind; any constant type other than String, Int64 or
            // Version throws.
            switch (valueType)
            {
                case DataType.String:
                    return Win32LobAppRegistryDetectionType.String;
                case DataType.Int64:
                    return Win32LobAppRegistryDetectionType.Integer;
                case DataType.Version:
                    return Win32LobAppRegistryDetectionType.Version;
            }

            throw new ApplicationParsingException(Properties.Resources.ErrorParseRequirements);
        }
    }
}
