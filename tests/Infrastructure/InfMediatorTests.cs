/*
 * Checks two parts of the shared InfMediator singleton. A language change writes the code to the
 * configuration file, reloads the InfLang texts and raises LanguageChanged. Setting ExpiryDateTime
 * recomputes CanUseable and raises CanUseableChanged. Each test restores what it changed in a
 * finally block, because the singleton outlives the test.
 */
using System;
using Infrastructure;
using Infrastructure.Models;
using Xunit;

namespace Tests.Infrastructure
{
    public class InfMediatorTests
    {
        public InfMediatorTests()
        {
            TestDatabase.Prepare();
        }

        [Fact]
        public void LanguageChangeSavesTheCodeAndTellsListenersWithTheCode()
        {
            Assert.NotNull(InfLang.Instance);
            object sender = null;
            EventHandler handler = (s, e) => sender = s;
            InfMediator.LanguageChanged += handler;
            try
            {
                InfMediator.Instance.LanguageChange("en");

                // Listeners receive the language code itself as the sender, not the mediator.
                Assert.Equal("en", sender);
                Assert.Equal("en", InfMediator.Instance.Config.CurrentLanguageCode);
                // Reading the file back from Configuration.Path shows that the code was saved to
                // disk and not only kept in memory.
                Assert.Equal("en", InfUtility.Deserialize<Configuration>(Configuration.Path).CurrentLanguageCode);
                Assert.Equal("OK", InfLang.Instance.OKButton.Name);
            }
            finally
            {
                InfMediator.LanguageChanged -= handler;
                // Switches back to zh-Hans so that later tests see the same texts whatever the
                // order the tests run in.
                InfMediator.Instance.LanguageChange("zh-Hans");
            }
        }

        [Fact]
        public void CanUseableOnlyBeforeTheExpiryDate()
        {
            var mediator = InfMediator.Instance;
            var expiry = mediator.ExpiryDateTime;
            int changes = 0;
            EventHandler handler = (s, e) => changes++;
            InfMediator.CanUseableChanged += handler;
            try
            {
                // default(DateTime) lies in the past, so the product is unusable. Each of the
                // three assignments raises CanUseableChanged once, which gives the count of 3.
                mediator.ExpiryDateTime = default(DateTime);
                Assert.False(mediator.CanUseable);
                mediator.ExpiryDateTime = DateTime.Now.AddDays(1);
                Assert.True(mediator.CanUseable);
                mediator.ExpiryDateTime = DateTime.Now.AddSeconds(-1);
                Assert.False(mediator.CanUseable);
                Assert.Equal(3, changes);
            }
            finally
            {
                InfMediator.CanUseableChanged -= handler;
                // Puts back the original expiry so that other tests find the mediator usable as
                // before.
                mediator.ExpiryDateTime = expiry;
            }
        }
    }
}
