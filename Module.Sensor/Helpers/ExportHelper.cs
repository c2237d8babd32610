/*
 * Declares an empty helper class in the module's helpers namespace.
 */
using System.Reflection;
using System.Windows;

using Infrastructure.Helpers;

namespace Module.Sensor.Helpers
{
    public class ExportHelper
    {
    }
}
