/*
 * Keeps a page position over a record count and drives it from five buttons. The paging values are
 * dependency properties, so a bound view model can set RecordCount after a search and read
 * PageIndex and PageSize when its command runs. A change to any of the three redraws the page
 * label. Moves go through GoToPage, which ignores out-of-range or same-page moves. Commands
 * receive the pager itself, so they read its current values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infrastructure.Views
{
    /// <summary>
    /// Pages through RecordCount rows, PageSize at a time, PageIndex counting from 1. The search
    /// button runs SearchCommand and each page change runs PageChangedCommand, both with the pager
    /// as parameter.
    /// </summary>
    public partial class DataPager : UserControl
    {
        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register(
            "PageIndex", typeof(int), typeof(DataPager), new PropertyMetadata(1, OnPagingChanged));

        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register(
            "PageSize", typeof(int), typeof(DataPager), new PropertyMetadata(20, OnPagingChanged));

        public static readonly DependencyProperty RecordCountProperty = DependencyProperty.Register(
            "RecordCount", typeof(int), typeof(DataPager), new PropertyMetadata(0, OnPagingChanged));

        public static readonly DependencyProperty SearchCommandProperty = DependencyProperty.Register(
            "SearchCommand", typeof(ICommand), typeof(DataPager));

        public static readonly DependencyProperty PageChangedCommandProperty = DependencyProperty.Register(
            "PageChangedCommand", typeof(ICommand), typeof(DataPager));

        public DataPager()
        {
            InitializeComponent();
            // Draws the label from the defaults, 0 / 0  (0), since no property change has fired
            // yet.
            ShowPage();
            btnSearch.Click += (s, e) => Run(SearchCommand);
            btnFirst.Click += (s, e) => GoToPage(1);
            btnPrevious.Click += (s, e) => GoToPage(PageIndex - 1);
            btnNext.Click += (s, e) => GoToPage(PageIndex + 1);
            btnLast.Click += (s, e) => GoToPage(PageCount);
        }

        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        public int RecordCount
        {
            get { return (int)GetValue(RecordCountProperty); }
            set { SetValue(RecordCountProperty, value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }

        public ICommand PageChangedCommand
        {
            get { return (ICommand)GetValue(PageChangedCommandProperty); }
            set { SetValue(PageChangedCommandProperty, value); }
        }

        public int PageCount
        {
            // Rounds up: 45 records at 20 a page give (45 + 19) / 20 = 3 pages. A size of 0 or
            // less gives 0 instead of dividing by zero.
            get { return PageSize <= 0 ? 0 : (RecordCount + PageSize - 1) / PageSize; }
        }

        /// <summary>
        /// Goes back to the first page and runs PageChangedCommand, after a new search.
        /// </summary>
        public void RefreshDataPage()
        {
            // The command runs even when the pager was already on page 1, where setting PageIndex
            // raises no change.
            PageIndex = 1;
            Run(PageChangedCommand);
        }

        private void GoToPage(int pageIndex)
        {
            // With no records PageCount is 0, so every move is ignored. On page 3 of 3, Next asks
            // for page 4 and is ignored too.
            if (pageIndex < 1 || pageIndex > PageCount || pageIndex == PageIndex)
                return;
            PageIndex = pageIndex;
            Run(PageChangedCommand);
        }

        private void Run(ICommand command)
        {
            if (command != null)
                command.Execute(this);
        }

        private void ShowPage()
        {
            // Shows 0 as the page when there are no pages; otherwise the label reads like 2 / 3
            // (45).
            txtPage.Text = string.Format("{0} / {1}  ({2})", PageCount == 0 ? 0 : PageIndex, PageCount, RecordCount);
        }

        private static void OnPagingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pager = (DataPager)d;
            // Skips the redraw when a change arrives before InitializeComponent has connected
            // txtPage.
            if (pager.txtPage != null)
                pager.ShowPage();
        }
    }
}
