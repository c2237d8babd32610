/*
 * A list item model whose Name raises a change notification when set; IconUri is a plain
 * auto-property that notifies nothing.
 */
using Infrastructure.Models;

namespace Infrastructure.Models
{
    public class FunctionModel : ModelBase
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged("Name"); }
        }

        public string IconUri { get; set; }
    }
}
