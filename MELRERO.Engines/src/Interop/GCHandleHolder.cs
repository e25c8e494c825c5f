using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// Owns the unmanaged memory that native parameter blocks point into; every block stays valid
    /// until the holder is disposed.
    /// </summary>
    public sealed unsafe class GCHandleHolder : IDisposable
    {
        private readonly List<IntPtr> _allocations = new List<IntPtr>();

        /// <summary>
        /// Copies the string into unmanaged memory as a null-terminated UTF-16 string; a null
        /// string gives a null pointer.
        /// </summary>
        public char* Alloc(string value)
        {
            if (value == null)
                return null;
            return (char*)Keep(Marshal.StringToHGlobalUni(value));
        }

        /// <summary>
        /// Copies the structure into unmanaged memory and returns its address.
        /// </summary>
        public void* Alloc<T>(T value) where T : unmanaged
        {
            var pointer = (T*)Keep(Marshal.AllocHGlobal(sizeof(T)));
            *pointer = value;
            return pointer;
        }

        /// <summary>
        /// Allocates room for the given number of items.
        /// </summary>
        public T* AllocArray<T>(int count) where T : unmanaged
        {
            return (T*)Keep(Marshal.AllocHGlobal(Math.Max(1, count) * sizeof(T)));
        }

        public void Dispose()
        {
            foreach (var allocation in _allocations)
                Marshal.FreeHGlobal(allocation);
            _allocations.Clear();
        }

        private IntPtr Keep(IntPtr allocation)
        {
            _allocations.Add(allocation);
            return allocation;
        }
    }
}
