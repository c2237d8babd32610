/*
 * Declares three named states, View, Diag and Finish, with underlying values 0, 1 and 2.
 */
namespace Module.Sensor.Models
{
    public enum LinkDiagState
    {
        View,
        Diag,
        Finish
    }
}
