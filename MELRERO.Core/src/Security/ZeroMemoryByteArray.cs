using System;

namespace MELRERO.Core.Security
{
    /// <summary>
    /// Holds secret bytes and clears them when disposed.
    /// </summary>
    public sealed class ZeroMemoryByteArray : IDisposable
    {
        private readonly byte[] _value;

        public ZeroMemoryByteArray(byte[] value)
        {
            Argument.NotNull(value, nameof(value));
            _value = value;
        }

        public byte[] Value => _value;

        public void Dispose()
        {
            Array.Clear(_value, 0, _value.Length);
        }
    }
}
