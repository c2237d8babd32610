/*
 * Contract for writing rows to a file path using given column titles and property names, with a
 * file filter string.
 */
using System.Collections.Generic;

namespace Module.Portable.FileHelper
{
    public interface IExportFile
    {
        void Export<T>(string filePath, bool isCreateTable, IEnumerable<string> titles, IEnumerable<string> propertyNames, IEnumerable<T> rows);

        string FileFilter { get; }
    }
}
