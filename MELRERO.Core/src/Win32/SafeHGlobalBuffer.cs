namespace MELRERO.Core.Win32
{
    using System;
    using System.Runtime.InteropServices;
    using Security;

    /// <summary>
    /// Owns memory from Marshal.AllocHGlobal and frees it on release; the SafeBuffer base checks
    /// reads and writes against the set length.
    /// </summary>
    public sealed class SafeHGlobalBuffer : SafeBuffer
    {
        /// <summary>
        /// One shared instance with a zero handle; it owns nothing, so closing it frees nothing.
        /// </summary>
        private static readonly SafeHGlobalBuffer _invalidHandle = new SafeHGlobalBuffer();

        private SafeHGlobalBuffer()
            : base(true)
        {
        }

        private SafeHGlobalBuffer(IntPtr preexistingHandle)
            : base(true)
        {
            SetHandle(preexistingHandle);
        }

        /// <summary>
        /// Gets a <see cref="SafeHGlobalBuffer" /> handle representing an invalid (null) value.
        /// </summary>
        public static SafeHGlobalBuffer InvalidHandle
        {
            get { return _invalidHandle; }
        }

        /// <summary>
        /// Allocates the specified number of bytes from the global heap.
        /// </summary>
        /// <param name="size">The number of bytes to allocate.</param>
        /// <returns>
        /// The newly allocated <see cref="SafeHGlobalBuffer" />.
        /// </returns>
        public static SafeHGlobalBuffer Allocate(int size)
        {
            // A negative size becomes a huge unsigned value here, so allocation fails instead of
            // giving a small buffer.
            return Allocate((uint)size);
        }

        /// <summary>
        /// Allocates the specified number of bytes from the global heap.
        /// </summary>
        /// <param name="size">The number of bytes to allocate.</param>
        /// <returns>
        /// The newly allocated <see cref="SafeHGlobalBuffer" />.
        /// </returns>
        [CLSCompliant(false)]
        public static SafeHGlobalBuffer Allocate(uint size)
        {
            SafeHGlobalBuffer safeHGlobalBuffer = null;
            try
            {
                // The pointer becomes owned before Initialize, so a failure there still frees it
                // through Close.
                safeHGlobalBuffer = new SafeHGlobalBuffer(Marshal.AllocHGlobal((IntPtr)size));
                safeHGlobalBuffer.Initialize(size);
            }
            catch (Exception)
            {
                if (safeHGlobalBuffer != null)
                {
                    safeHGlobalBuffer.Close();
                }

                throw;
            }

            return safeHGlobalBuffer;
        }

        /// <summary>
        /// Allocates enough space to hold the specified number of instances of the specified type parameter from the global heap.
        /// </summary>
        /// <typeparam name="T">The type parameter to determine the amount of space to allocate.</typeparam>
        /// <param name="numberOfElements">Specifies the number of <typeparamref name="T" /> instances to make room to store in the buffer.</param>
        /// <returns>
        /// The newly allocated <see cref="SafeHGlobalBuffer" />.
        /// </returns>
        [CLSCompliant(false)]
        public static SafeHGlobalBuffer Allocate<T>(uint numberOfElements) where T : struct
        {
            // Multiplies in uint arithmetic without a checked context; for example 2^30 elements
            // of a 4-byte struct wrap to 0.
            return Allocate(numberOfElements * (uint)Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Allocates from the global heap a buffer large enough to store the specified structure.
        /// </summary>
        /// <typeparam name="T">The type of the structure.</typeparam>
        /// <param name="structure">The structure.</param>
        /// <returns>
        /// The newly allocated <see cref="SafeHGlobalBuffer" />.
        /// </returns>
        public static SafeHGlobalBuffer FromStructure<T>(T structure) where T : struct
        {
            SafeHGlobalBuffer safeHGlobalBuffer = null;
            try
            {
                safeHGlobalBuffer = new SafeHGlobalBuffer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T))));
                // Sets the byte length to one T, which Write then needs to pass its bounds check.
                safeHGlobalBuffer.Initialize<T>(1);

                safeHGlobalBuffer.Write(0, structure);
            }
            catch (Exception)
            {
                if (safeHGlobalBuffer != null)
                {
                    safeHGlobalBuffer.Close();
                }

                throw;
            }

            return safeHGlobalBuffer;
        }

        /// <summary>
        /// Throws if count elements of T exceed the buffer's byte length.
        /// </summary>
        public T[] ToArray<T>(int count) where T : struct
        {
            var targetArray = new T[count];

            ReadArray<T>(0, targetArray, 0, count);

            return targetArray;
        }

        public T ToStructure<T>() where T : struct
        {
            return Read<T>(0);
        }

        public SecureData ToSecureData()
        {
            // Copies every byte of the buffer, whether or not it was all written.
            return SecureData.FromByteArray(ToArray<Byte>((int)ByteLength));
        }

        protected override bool ReleaseHandle()
        {
            // FreeHGlobal returns nothing, so release always reports success.
            Marshal.FreeHGlobal(handle);

            return true;
        }
    }
}
