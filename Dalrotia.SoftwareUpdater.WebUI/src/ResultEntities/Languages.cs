/*
 * Serializable entry for one UI culture, holding its culture name, its resource data and a current
 * flag.
 */
using System;

namespace Dalrotia.SoftwareUpdater.WebUI.ResultEntities
{
    /// <summary>
    /// Languages
    /// </summary>
    [Serializable]
    public class Languages
    {
        public string CultureName { get; set; }
        public string ResourceData { get; set; }
        public bool IsCurrent { get; set; }
    }
}
