using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace SYVIRIO.Views.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class XamlResources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal XamlResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SYVIRIO.Views.Properties.XamlResources", typeof(XamlResources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CustomData1 => ResourceManager.GetString("CustomData1", resourceCulture);

        internal static string IavaIds => ResourceManager.GetString("IavaIds", resourceCulture);

        internal static string InvalidEmailAddress => ResourceManager.GetString("InvalidEmailAddress", resourceCulture);

        internal static string Selected => ResourceManager.GetString("Selected", resourceCulture);
    }
}
