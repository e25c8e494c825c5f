using System.Runtime.InteropServices;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    /// Releases the wrappers' task scheduler objects: a runtime callable wrapper is released, an
    /// object that is no COM object (the TaskSchd.Interop stand-in) has nothing to release.
    /// </summary>
    internal static class ComRelease
    {
        internal static void Release(object comObject)
        {
            if (Marshal.IsComObject(comObject))
                Marshal.ReleaseComObject(comObject);
        }
    }
}
