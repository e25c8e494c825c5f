
/*
 * Wrapper that references an app through a Data2 id and type pair.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseCreate.Post
{
    public class App
    {
        public Data2 data { get; set; }
    }
}
