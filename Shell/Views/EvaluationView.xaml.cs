/*
 * Code-behind that shows the evaluation days left: EvaluationDays minus the whole days since
 * FirstRunDate, so 30 days with a first run 10 days ago shows 20.
 */
#region

using System;
using System.Windows;

#endregion

namespace Shell.Views
{
    /// <summary>
    /// EvaluationView.xaml 的交互逻辑
    /// </summary>
    public partial class EvaluationView
    {
        public EvaluationView()
        {
            InitializeComponent();
            var config = Models.Configuration.Instance;
            runCountdown.Text = (config.EvaluationDays - DateTime.Now.Subtract(config.FirstRunDate).Days).ToString();
        }
    }
}
