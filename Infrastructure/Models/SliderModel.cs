/*
 * A model with two name strings. Each setter stores its value and raises a change notification
 * under its own property name, even if the value is the same as before.
 */
using Infrastructure.Models;

namespace Infrastructure.Models
{
    public class SliderModel : ModelBase
    {
        private string firstName;
        private string secondName;
        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; RaisePropertyChanged("FirstName"); }
        }

        public string SecondName
        {
            get { return secondName; }
            set { secondName = value; RaisePropertyChanged("SecondName"); }
        }
    }
}
