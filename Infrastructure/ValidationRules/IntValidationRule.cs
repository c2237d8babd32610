/*
 * A WPF validation rule that accepts text parsing as a 32-bit int. Empty text and unparsable text
 * each fail with a label taken from InfLang.Instance.
 */
using System.Globalization;
using System.Windows.Controls;
using Infrastructure.Models;

namespace Infrastructure.ValidationRules
{
    public class IntValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var vResult = new ValidationResult(true, null);
            var str = value.ToString();
            // Only the exact empty string gets NotEmptyLabel; whitespace-only text goes on to
            // int.Parse and fails there.
            if (str == "")
            {
                vResult = new ValidationResult(false,
			                        InfLang.Instance.NotEmptyLabel);
            }
            else
            {
                try
                {
                    // Leading and trailing spaces are allowed, so " 42 " passes; "2147483648"
                    // overflows and "4.5" fails format, and both get NotIntLabel.
                    int.Parse(str);
                }
                catch
                {
                    vResult = new ValidationResult(false,
			                        InfLang.Instance.NotIntLabel);
                }
            }
            return vResult;
        }
    }
}
