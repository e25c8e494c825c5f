using MELRERO.Core;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A knowledge-base article number (Q or KB number) that names a patch in scan filters.
    /// </summary>
    public sealed class QNumber
    {
        public QNumber(string value)
        {
            Argument.NotNullOrEmpty(value, nameof(value));
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;
    }
}
