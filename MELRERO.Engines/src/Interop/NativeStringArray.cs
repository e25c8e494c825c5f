/*
 * Marshals a sequence of strings into a counted native array of string pointers and reads such an
 * array back, with every allocation owned by the GCHandleHolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// A counted array of null-terminated UTF-16 strings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public unsafe struct NativeStringArray
    {
        public UIntPtr Count;
        public char** Items;

        public static NativeStringArray Create(GCHandleHolder handles, IEnumerable<string> values)
        {
            var array = values?.ToArray() ?? new string[0];
            // These are pointer-sized slots, and AllocArray reserves at least one, so an empty
            // input still gets a non-null Items with Count zero.
            var items = (char**)handles.AllocArray<IntPtr>(array.Length);
            for (int i = 0; i < array.Length; i++)
                items[i] = handles.Alloc(array[i]);
            return new NativeStringArray { Count = (UIntPtr)array.Length, Items = items };
        }

        public string[] ToArray()
        {
            // A null Items reads as empty whatever Count says.
            var result = new string[Items == null ? 0 : (int)Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = new string(Items[i]);
            return result;
        }
    }
}
