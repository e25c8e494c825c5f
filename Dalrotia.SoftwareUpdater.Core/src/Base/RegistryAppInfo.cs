/*
 * Plain record of an application's location: three path strings (FilePath, Filename and Path) and
 * an X64 flag.
 */
using Dalrotia.SoftwareUpdater.Core.Products;
using System.ComponentModel.Composition;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class RegistryAppInfo
    {
        public bool X64 { get; set; }
        public string FilePath { get; set; }
        public string Filename { get; set; }
        public string Path { get; set; }
    }
}
