using System.Collections.Generic;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Named values that an application attaches to a deployment run.
    /// </summary>
    public sealed class PropertyBag : Dictionary<string, object>
    {
    }
}
