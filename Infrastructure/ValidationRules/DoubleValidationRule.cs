/*
 * A WPF validation rule that accepts text parsing as a double. Empty text and unparsable text each
 * fail with a label taken from InfLang.Instance.
 */
using System.Globalization;
using System.Windows.Controls;
using Infrastructure.Models;

namespace Infrastructure.ValidationRules
{
    public class DoubleValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var vResult = new ValidationResult(true, null);
            var str = value.ToString();
            // Only the exact empty string gets NotEmptyLabel; whitespace-only text goes to
            // double.Parse and fails there.
            if (str == "")
            {
                vResult = new ValidationResult(false,
                                    InfLang.Instance.NotEmptyLabel);
            }
            else
            {
                try
                {
                    // Uses the current culture's number format, which accepts exponents and group
                    // separators, so "1e3" passes as 1000; the cultureInfo argument is not used.
                    double.Parse(str);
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
