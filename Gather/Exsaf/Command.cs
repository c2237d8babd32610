/*
 * Numbers the two command kinds: concentration reading and unit reading.
 */
namespace Gather.Exsaf
{
    enum Command:int
    {
        Concentration = 0,
        Unit = 1
    }
}
