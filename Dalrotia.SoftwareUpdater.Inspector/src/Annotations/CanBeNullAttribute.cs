using System;

namespace Dalrotia.SoftwareUpdater.Inspector.Annotations
{
    /// <summary>Code annotation: the marked element's value may be null.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
