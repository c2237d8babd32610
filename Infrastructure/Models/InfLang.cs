using System;

namespace Infrastructure.Models
{
    /// <summary>
    /// Texts of the shared windows, messages and buttons for one language, filled in by XML
    /// deserialization from Resources\LanguageData\{code}\InfLang.xml.
    /// </summary>
    public class InfLang
    {
        #region 提示
        public string NotEmptyLabel { get; set; }
        public string NotIntLabel { get; set; }
        public string NotLargeLabel { get; set; }
        public string DesktopNameLabel { get; set; }
        public string ComputerNameLabel { get; set; }
        public string FileNameLabel { get; set; }
        public string MsgBoxTitleLabel { get; set; }
        public string PrintPreviewLabel { get; set; }
        public string ProcessingLabel { get; set; }
        public string ErrorSelectDateLabel { get; set; }
        public string NoDataLabel { get; set; }
        public string SaveLabel { get; set; }
        public string SucceedLabel { get; set; }
        #endregion

        #region 按钮
        public FunctionModel OKButton { get; set; }
        public FunctionModel CancelButton { get; set; }
        public FunctionModel YesButton { get; set; }
        public FunctionModel NoButton { get; set; }
        public FunctionModel NewButton { get; set; }
        public FunctionModel SearchButton { get; set; }
        public FunctionModel PrintButton { get; set; }
        public FunctionModel AlarmButton { get; set; }
        public FunctionModel AutoPrintSetButton { get; set; }
        public IconControlModel ExportButton { get; set; }
        public IconControlModel EnableButton { get; set; }
        public IconControlModel DisableButton { get; set; }
        #endregion

        public static InfLang Instance { get; private set; }

        /// <summary>
        /// Raised after a language change has loaded the new texts into Instance.
        /// </summary>
        public static event EventHandler LanguageChanged;

        static string path = "Resources\\LanguageData\\{0}\\InfLang.xml";

        /// <summary>
        /// Loads the configured language, then follows the application-wide language change,
        /// whose sender is the new language code.
        /// </summary>
        static InfLang()
        {
            try
            {
                Instance = InfUtility.Deserialize<InfLang>(string.Format(path, Configuration.Instance.CurrentLanguageCode));
            }
            catch (Exception ex)
            {
                InfUtility.WriteExpLog(ex);
            }

            InfMediator.LanguageChanged += (s, e) =>
            {
                ReloadData(s.ToString());
                if (LanguageChanged != null)
                {
                    LanguageChanged(null, EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Reads the file for langCode and makes it the shared instance.
        /// </summary>
        public static InfLang ReloadData(string langCode)
        {
            InfLang lang = InfUtility.Deserialize<InfLang>(string.Format(path, langCode));
            Instance = lang;
            return lang;
        }
    }
}
