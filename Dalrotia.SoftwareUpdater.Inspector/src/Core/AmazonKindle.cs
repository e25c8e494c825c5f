using System;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// Kindle for PC: its launcher lies in the user's local application data.
    /// </summary>
    public class AmazonKindle : Product
    {
        public AmazonKindle()
        {
            DisplayIcon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Amazon", "Kindle", "application", "Kindle.exe");
        }
    }
}
