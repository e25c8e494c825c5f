using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// A counted array of native structures whose element type is not named in the layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public unsafe struct NativeArray
    {
        public UIntPtr Count;
        public void* Items;

        /// <summary>
        /// Converts each item with <paramref name="convert"/> into memory owned by
        /// <paramref name="handles"/>.
        /// </summary>
        public static NativeArray Create<TManaged, TNative>(GCHandleHolder handles, IEnumerable<TManaged> items, Func<GCHandleHolder, TManaged, TNative> convert)
            where TNative : unmanaged
        {
            var typed = NativeArray<TNative>.Create(handles, items?.Select(item => convert(handles, item)));
            return new NativeArray { Count = typed.Count, Items = typed.Items };
        }

        /// <summary>
        /// Reads the items as the given native structure.
        /// </summary>
        public NativeArray<T> As<T>() where T : unmanaged
        {
            return new NativeArray<T> { Count = Count, Items = (T*)Items };
        }
    }

    /// <summary>
    /// A counted array of native structures of type <typeparamref name="T"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public unsafe struct NativeArray<T> where T : unmanaged
    {
        public UIntPtr Count;
        public T* Items;

        public int Length => Items == null ? 0 : (int)Count;

        public T this[int index] => Items[index];

        public static NativeArray<T> Create(GCHandleHolder handles, IEnumerable<T> items)
        {
            var array = items?.ToArray() ?? new T[0];
            var native = handles.AllocArray<T>(array.Length);
            for (int i = 0; i < array.Length; i++)
                native[i] = array[i];
            return new NativeArray<T> { Count = (UIntPtr)array.Length, Items = native };
        }

        /// <summary>
        /// Converts every item into a managed object.
        /// </summary>
        public List<TManaged> ToList<TManaged>(Func<T, TManaged> convert)
        {
            var list = new List<TManaged>(Length);
            for (int i = 0; i < Length; i++)
                list.Add(convert(Items[i]));
            return list;
        }
    }
}
