/*
 * Code-behind for a resource dictionary; the constructor adds nothing.
 */
using System.Windows;

namespace Shell.Styles
{
    public partial class PublicStyle : ResourceDictionary
    {
        public PublicStyle()
        {
        }
    }
}
