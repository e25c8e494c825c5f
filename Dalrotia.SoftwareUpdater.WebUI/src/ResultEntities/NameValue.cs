/*
 * Serializable name and value pair, where Value is an object and can hold any type.
 */
using System;

namespace Dalrotia.SoftwareUpdater.WebUI.ResultEntities
{
    /// <summary>
    /// Global properties
    /// </summary>
    [Serializable]
    public class NameValue
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
