/*
 * Pairs a struct value with its display text for use as a combo-box entry. The value is fixed at
 * construction while the text can be changed later, and ToString returns the text so lists show
 * it.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace SYVIRIO.UserControls
{
    [DebuggerDisplay(@"{Value}", Name = "{VisibleText}")]
    public sealed class ComboBoxItem<T> where T : struct
    {
        private readonly T _value;
        private string _visibleText;

        public ComboBoxItem([Localizable(true)] string visibleText, T value)
        {
            _visibleText = visibleText;
            _value = value;
        }

        public T Value => _value;

        [Localizable(true)]
        public string VisibleText 
        {
            get => _visibleText;
            set => _visibleText = value;
        }

        public override string ToString() => _visibleText;
    }
}
