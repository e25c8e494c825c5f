using System;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// Yahoo! Messenger: the icon is the program's executable in its default folder.
    /// </summary>
    public class YahooMessenger : Product
    {
        public YahooMessenger()
        {
            DisplayIcon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Yahoo!", "Messenger", "YahooMessenger.exe");
        }
    }
}
