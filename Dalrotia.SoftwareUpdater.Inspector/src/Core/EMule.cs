using System;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// eMule: the icon is the program's executable in its default folder.
    /// </summary>
    public class EMule : Product
    {
        public EMule()
        {
            DisplayIcon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "eMule", "emule.exe");
        }
    }
}
