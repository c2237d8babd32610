using System.Linq;
using System.Net.NetworkInformation;

namespace Shell.ViewModels
{
    public class ActivationViewModel : ShellViewModelBase
    {
        /// <summary>
        /// This machine's code: the address of its first network adapter that has one.
        /// </summary>
        public ActivationViewModel()
        {
            MacCode = NetworkInterface.GetAllNetworkInterfaces()
                .Select(v => v.GetPhysicalAddress().ToString())
                .FirstOrDefault(v => v.Length > 0);
        }

        public string MacCode { get; private set; }

        public string ActivateCode { get; set; }

        /// <summary>
        /// The program holds no activation scheme, so no code is accepted.
        /// </summary>
        public bool Active()
        {
            ShowPrompt(LangConfig.InvalidActivationCodeLabel);
            return false;
        }
    }
}
