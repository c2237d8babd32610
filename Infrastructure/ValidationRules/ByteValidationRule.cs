/*
 * A WPF validation rule that accepts text that parses as a byte (0 to 255). Any other text fails
 * with a label taken from InfLang.Instance.
 */
using System.Globalization;
using System.Windows.Controls;
using Infrastructure.Models;

namespace Infrastructure.ValidationRules
{
    public class ByteValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var vResult = new ValidationResult(true, null);
            var str = value.ToString();
            // Only the exact empty string gets NotEmptyLabel; text such as " " goes on to
            // byte.Parse and fails with the parse label.
            if (str == "")
            {
                vResult = new ValidationResult(false,
                                    InfLang.Instance.NotEmptyLabel);
            }
            else
            {
                try
                {
                    // Every parse failure, "abc" (format) as well as "256" or "-1" (overflow),
                    // maps to NotLargeLabel. Parsing uses the thread's current culture, not the
                    // cultureInfo argument.
                    byte.Parse(str);
                }
                catch
                {
                    vResult = new ValidationResult(false,
                                    InfLang.Instance.NotLargeLabel);
                }
            }
            return vResult;
        }
    }
}
