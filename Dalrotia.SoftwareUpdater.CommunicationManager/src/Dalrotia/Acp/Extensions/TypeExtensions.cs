using System;
using System.Runtime.Serialization;

namespace Dalrotia.Acp.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>The wire name of a resource type: its data contract name, else its type name.</summary>
        public static string GetAcpTypeName(this Type type)
        {
            var contract = (DataContractAttribute)Attribute.GetCustomAttribute(type, typeof(DataContractAttribute));
            return string.IsNullOrEmpty(contract?.Name) ? type.Name : contract.Name;
        }
    }
}
