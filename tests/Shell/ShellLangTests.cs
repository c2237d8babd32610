/*
 * Tests the shell's language files, its configuration, and what a language switch does to
 * ShellLang and to the navigation icons Mediator holds. Each language file must give a named icon
 * for each of six views. A switch must raise LanguageChanged once and refill the existing objects
 * in place.
 */
using System;
using System.Linq;
using Infrastructure;
using Shell;
using Shell.Models;
using Xunit;
using Configuration = Shell.Models.Configuration;

namespace Tests.Shell
{
    public class ShellLangTests
    {
        /// <summary>
        /// {0} is filled with the language code, and the path resolves against the working
        /// directory.
        /// </summary>
        private const string LangPath = @"Resources\LanguageData\{0}\ShellLang.xml";

        public ShellLangTests()
        {
            TestDatabase.Prepare();
        }

        [Theory]
        [InlineData("zh-Hans")]
        [InlineData("en")]
        public void LanguageFileHasANavigationIconForEachView(string code)
        {
            var lang = InfUtility.Deserialize<ShellLang>(string.Format(LangPath, code));

            Assert.Equal(new[] { "Camera", "History", "Maintain", "Manage", "Monitor", "Portable" },
                lang.NavigationIcons.Select(v => v.Parameter).OrderBy(v => v));
            Assert.DoesNotContain(lang.NavigationIcons, v => string.IsNullOrEmpty(v.Name));
        }

        [Fact]
        public void ConfigurationGivesTheTrialLengthAndTheSwitchPrompts()
        {
            var config = Configuration.Instance;

            // The trial length must be positive, and both language switch prompts must be
            // non-empty.
            Assert.True(config.EvaluationDays > 0);
            Assert.False(string.IsNullOrEmpty(config.ChineseLabel));
            Assert.False(string.IsNullOrEmpty(config.EnglishLabel));
        }

        [Fact]
        public void LanguageChangeGivesTheShellTextsAndIconsOfTheOtherLanguage()
        {
            var lang = ShellLang.Instance;
            // The icon collection is taken before the switch and must show the other language's
            // names afterwards, so it is updated in place.
            var icons = Mediator.Instance.NavIcons;
            string start = InfMediator.Instance.Config.CurrentLanguageCode;
            string other = start == "en" ? "zh-Hans" : "en";
            var expected = InfUtility.Deserialize<ShellLang>(string.Format(LangPath, other));
            int raised = 0;
            EventHandler handler = (s, e) => raised++;
            // The handler is removed in finally so later switches in other tests do not reach it.
            ShellLang.LanguageChanged += handler;
            try
            {
                InfMediator.Instance.LanguageChange(other);

                // A single switch must raise the event exactly once.
                Assert.Equal(1, raised);
                Assert.Same(lang, ShellLang.Instance);
                Assert.Equal(expected.ExitSystemLabel, lang.ExitSystemLabel);
                Assert.Equal(expected.AreaFunction.Name, lang.AreaFunction.Name);
                Assert.Equal(expected.NavigationIcons.Select(v => v.Name), icons.Select(v => v.Name));
            }
            finally
            {
                ShellLang.LanguageChanged -= handler;
                InfMediator.Instance.LanguageChange(start);
            }
        }
    }
}
