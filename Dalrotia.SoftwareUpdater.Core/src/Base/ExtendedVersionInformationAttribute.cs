/*
 * Assembly-level attribute, allowed once per assembly, that carries one extra version string. Only
 * the constructor can set the value because the setter is private.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ExtendedVersionInformationAttribute : Attribute
    {
        public ExtendedVersionInformationAttribute(string extraVersionInformation)
        {
            ExtendedVersionInformation = extraVersionInformation;
        }

        public string ExtendedVersionInformation { get; private set; }
    }
}
