/*
 * Measuring range, warning thresholds and gas name; gatherers compare concentrations with WarnLow
 * and WarnHigh.
 */
namespace Gather
{
    public interface IRange
    {
        double RangeHigh { get; set; }
        double RangeLow { get; set; }
        double WarnLow { get; set; }
        double WarnHigh { get; set; }
        string GasName { get; set; }
    }
}
