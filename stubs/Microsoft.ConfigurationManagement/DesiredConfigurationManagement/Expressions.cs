// Stand-in for the site server SDK's rule expressions: an operator over operands that are global setting references,
// constants or other expressions, read from the rule's XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;

namespace Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions
{
    public abstract class ExpressionBase
    {
        internal static ExpressionBase Parse(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "Expression":
                    var name = Rule.Child(element, "Operator")?.Value.Trim();
                    if (!Enum.TryParse(name, out ExpressionOperatorName operatorName))
                    {
                        throw new DCMObjectModelException("Unknown operator: " + name);
                    }

                    var expression = new Expression { Operator = new ExpressionOperator { OperatorName = operatorName } };
                    expression.Operands.AddRange((Rule.Child(element, "Operands")?.Elements() ?? Enumerable.Empty<XElement>()).Select(Parse));
                    return expression;
                case "GlobalSettingReference":
                    return new GlobalSettingReference
                    {
                        LogicalName = (string)element.Attribute("LogicalName"),
                        SettingLogicalName = (string)element.Attribute("SettingLogicalName"),
                        PropertyPath = (string)element.Attribute("PropertyPath"),
                        MethodType = ParseEnum<SettingMethodType>((string)element.Attribute("Method") ?? nameof(SettingMethodType.Value)),
                        DataType = ParseEnum<DataType>((string)element.Attribute("DataType") ?? nameof(DataType.String)),
                    };
                case "ConstantValue":
                    return new ConstantValue
                    {
                        Value = (string)element.Attribute("Value"),
                        ValueType = ParseEnum<DataType>((string)element.Attribute("DataType") ?? nameof(DataType.String)),
                    };
                default:
                    throw new DCMObjectModelException("Unknown operand: " + element.Name.LocalName);
            }
        }

        private static T ParseEnum<T>(string value) where T : struct =>
            Enum.TryParse(value, true, out T result) ? result : throw new DCMObjectModelException($"Unknown {typeof(T).Name}: {value}");
    }

    public sealed class Expression : ExpressionBase
    {
        public ExpressionOperator Operator { get; set; }

        public List<ExpressionBase> Operands { get; } = new List<ExpressionBase>();
    }

    public sealed class ExpressionOperator
    {
        public ExpressionOperatorName OperatorName { get; set; }
    }

    /// <summary>
    /// Parse accepts only these eight operators and throws on any other in a rule's XML. Real rules
    /// also have string and set operators, such as begins-with and one-of.
    /// </summary>
    public enum ExpressionOperatorName
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterEquals,
        LessThan,
        LessEquals,
        And,
        Or,
    }

    /// <summary>Points at a setting of a global configuration item: which property of it and how it is read.</summary>
    public sealed class GlobalSettingReference : ExpressionBase
    {
        public string LogicalName { get; set; }

        public string SettingLogicalName { get; set; }

        public string PropertyPath { get; set; }

        public SettingMethodType MethodType { get; set; }

        public DataType DataType { get; set; }
    }

    public sealed class ConstantValue : ExpressionBase
    {
        public string Value { get; set; }

        public DataType ValueType { get; set; }
    }

    /// <summary>How a setting is read: its value, or whether it exists (the count of instances).</summary>
    public enum SettingMethodType
    {
        Value,
        Count,
    }

    public enum DataType
    {
        String,
        Int64,
        Double,
        Boolean,
        DateTime,
        Version,
    }
}
