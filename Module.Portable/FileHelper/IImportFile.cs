/*
 * Internal contract that tells whether a path is supported and reads that path into a DataSet.
 */
using System.Data;

namespace Module.Portable.FileHelper
{
    interface IImportFile
    {
        bool IsSupported(string path);

        DataSet Import(string path);
    }
}
