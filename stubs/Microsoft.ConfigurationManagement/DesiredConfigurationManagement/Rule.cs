// Stand-in for the site server SDK's requirement rules (Microsoft.SystemsManagementServer.DesiredConfigurationManagement):
// a rule read from its XML, whose expression compares a global setting's value with a constant.
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;

namespace Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules
{
    public sealed class Rule
    {
        /// <summary>The rule's display name, else its id.</summary>
        public string Name { get; set; }

        public ExpressionBase Expression { get; set; }

        /// <summary>Reads a Rule element: its Annotation/DisplayName and its Expression.</summary>
        public static Rule GetRule(XmlReader reader)
        {
            XElement element;
            try
            {
                reader.MoveToContent();
                element = XElement.Load(reader);
            }
            catch (XmlException e)
            {
                throw new DCMObjectModelException(e.Message, e);
            }

            if (element.Name.LocalName != "Rule")
            {
                throw new DCMObjectModelException("Not a rule: " + element.Name.LocalName);
            }

            var expression = Child(element, "Expression") ?? throw new DCMObjectModelException("The rule has no expression.");
            var displayName = (string)Child(Child(element, "Annotation"), "DisplayName")?.Attribute("Text");
            return new Rule
            {
                Name = displayName ?? (string)element.Attribute("id"),
                Expression = ExpressionBase.Parse(expression),
            };
        }

        internal static XElement Child(XElement element, string localName) =>
            element?.Elements().FirstOrDefault(child => child.Name.LocalName == localName);
    }
}
