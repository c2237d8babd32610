/*
 * Contract that produces a default value string and formats an actual value string.
 */
namespace Module.Portable.Commands
{
    public interface IFormat
    {
        string CreateDefaultValue();

        string CreateFormattedValue(string actualValue);
    }
}
