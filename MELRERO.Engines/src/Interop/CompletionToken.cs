namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// Opaque bytes that a caller hands to an engine run and gets back with its results.
    /// </summary>
    public sealed class CompletionToken
    {
        private readonly byte[] _value;

        public CompletionToken(byte[] value)
        {
            _value = value;
        }

        public byte[] GetValue()
        {
            return _value;
        }
    }
}
