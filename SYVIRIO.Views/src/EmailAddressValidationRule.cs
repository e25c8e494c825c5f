/*
 * WPF validation rule that accepts a value whose string form has exactly one '@' with non-blank
 * text on both sides. For example, "a@b" passes, while "a@b@c", "@b" and "a@ " fail. Every failure
 * carries the same InvalidEmailAddress message.
 */
using System.Globalization;
using System.Windows.Controls;
using SYVIRIO.Views.Properties;

namespace SYVIRIO.Views
{
    public sealed class EmailAddressValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
                return new ValidationResult(false, XamlResources.InvalidEmailAddress);
            var val = value.ToString();

            if (string.IsNullOrWhiteSpace(val))
                return new ValidationResult(false, XamlResources.InvalidEmailAddress);

            if (!val.Contains("@"))
                return new ValidationResult(false, XamlResources.InvalidEmailAddress);

            // Exactly two parts means exactly one '@'.
            var broken = val.Split('@');

            if (broken.Length != 2)
                return new ValidationResult(false, XamlResources.InvalidEmailAddress);

            return new ValidationResult(!string.IsNullOrWhiteSpace(broken[0]) && !string.IsNullOrWhiteSpace(broken[1]),
                XamlResources.InvalidEmailAddress);
        }
    }
}
