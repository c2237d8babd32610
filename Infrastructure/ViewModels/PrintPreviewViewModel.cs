/*
 * Holds the printer and page choices for a print preview. The constructor sets the title and
 * portrait orientation, then passes loading to DispatcherHelper.DispatcherBeginInvoke. That step
 * lists the local and connected print queues, selects the default queue, and fills the page sizes
 * from that queue's capabilities. Each property raises its own change notification, so a bound
 * view updates once loading has run.
 */
using Infrastructure.Helpers;
using Infrastructure.Models;
using System.Linq;
using System.Printing;

namespace Infrastructure.ViewModels
{
    public class PrintPreviewViewModel : ViewModelBase
    {
        private PrintQueue currentPrintQueue;
        public PrintQueue CurrentPrintQueue
        {
            get { return currentPrintQueue; }
            set { currentPrintQueue = value; RaisePropertyChanged("CurrentPrintQueue"); }
        }

        private PageMediaSize currentPageSize;
        public PageMediaSize CurrentPageSize
        {
            get { return currentPageSize; }
            set { currentPageSize = value; RaisePropertyChanged("CurrentPageSize"); }
        }

        private PageOrientation currentPageOrientation;
        public PageOrientation CurrentPageOrientation
        {
            get { return currentPageOrientation; }
            set { currentPageOrientation = value; RaisePropertyChanged("CurrentPageOrientation"); }
        }

        private PrintQueueCollection printQueues;
        public PrintQueueCollection PrintQueues
        {
            get { return printQueues; }
            set { printQueues = value; RaisePropertyChanged("PrintQueues"); }
        }

        private System.Collections.ObjectModel.ReadOnlyCollection<PageMediaSize> pageMediaSizes;
        public System.Collections.ObjectModel.ReadOnlyCollection<PageMediaSize> PageMediaSizes
        {
            get { return pageMediaSizes; }
            set { pageMediaSizes = value; RaisePropertyChanged("PageMediaSizes"); }
        }

        public PrintPreviewViewModel()
        {
            WindowTitle = InfLang.PrintPreviewLabel;
            CurrentPageOrientation = PageOrientation.Portrait;
            LoadPrintQueues();
        }

        private void LoadPrintQueues()
        {
            DispatcherHelper.DispatcherBeginInvoke(() =>
            {
                // Asks for both local queues and connection queues, so printers on other machines
                // that this user is connected to are listed too.
                EnumeratedPrintQueueTypes[] enumerationFlags = { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections };
                var printServer = new LocalPrintServer();
                PrintQueues = printServer.GetPrintQueues(enumerationFlags);
                var defaultPrintName = LocalPrintServer.GetDefaultPrintQueue().FullName;
                // Matches on FullName against the default queue. If nothing in the list matches,
                // CurrentPrintQueue stays null and both the page sizes and the current size are
                // left unset.
                CurrentPrintQueue = PrintQueues.FirstOrDefault(x => x.FullName == defaultPrintName);
                if (CurrentPrintQueue != null)
                {
                    PageMediaSizes = CurrentPrintQueue.GetPrintCapabilities().PageMediaSizeCapability;
                    // When the printer reports no sizes, an ISOA4-named size is made with the
                    // fixed width and height given here; otherwise the first size the printer
                    // reports is chosen.
                    if (PageMediaSizes.Count == 0)
                        CurrentPageSize = new PageMediaSize(PageMediaSizeName.ISOA4, 160, 200);
                    else
                        CurrentPageSize = PageMediaSizes.FirstOrDefault();
                }
            });
        }
    }
}
