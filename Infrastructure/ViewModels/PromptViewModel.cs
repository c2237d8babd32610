/*
 * Holds a single prompt string, PromptMsg, which raises a change notification under its own name
 * whenever it is set.
 */
using Infrastructure.Helpers;
using Infrastructure.Models;
using System.Printing;

namespace Infrastructure.ViewModels
{
    public class PromptViewModel : ViewModelBase
    {
        private string promptMsg;
        public string PromptMsg
        {
            get { return promptMsg; }
            set { promptMsg = value; RaisePropertyChanged("PromptMsg"); }
        }

    }
}
