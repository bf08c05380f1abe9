/*
 * Checks the greeting store on its own: saving normalizes and filters entries, lookup falls back
 * to a default entry, and a damaged file loads as empty.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace OutlookGreetingAddinVsto.Tests
{
    public class GreetingStoreTests : IsolatedTest
    {
        [Fact]
        public void SaveAndLoad_RoundTripNormalizedSortedWithoutBlankOrDuplicateEntries()
        {
            GreetingStore.Save(new[]
            {
                new GreetingEntry { Email = " Bob@Firma.de ", Greeting = " Hi Bob, " },
                null,
                new GreetingEntry { Email = "anna@firma.de", Greeting = "Hallo Anna," },
                new GreetingEntry { Email = "  ", Greeting = "Niemand," },
                new GreetingEntry { Email = "carl@firma.de", Greeting = "" },
                new GreetingEntry { Email = "bob@firma.de", Greeting = "Lieber Bob," }
            });

            Assert.True(File.Exists(GreetingStore.FilePath));
            Assert.Equal(
                new[] { "anna@firma.de=Hallo Anna,", "bob@firma.de=Lieber Bob," },
                GreetingStore.Load().Select(e => e.Email + "=" + e.Greeting));
        }

        [Fact]
        public void FindGreeting_TakesTheExactAddressBeforeDefault()
        {
            Assert.Null(GreetingStore.FindGreeting("anna@firma.de"));

            Greetings("anna@firma.de", "Hallo Anna,");
            // Lookup trims and ignores case; with no default entry, an unknown address gives null.
            Assert.Equal("Hallo Anna,", GreetingStore.FindGreeting(" ANNA@firma.de"));
            Assert.Null(GreetingStore.FindGreeting("carl@other.de"));

            Greetings("anna@firma.de", "Hallo Anna,", "default", "Guten Tag,");
            Assert.Equal("Hallo Anna,", GreetingStore.FindGreeting("anna@firma.de"));
            Assert.Equal("Guten Tag,", GreetingStore.FindGreeting("carl@other.de"));
            // A blank address gives null even though a default exists.
            Assert.Null(GreetingStore.FindGreeting(" "));
        }

        [Fact]
        public void Load_ReadsADamagedFileAsEmpty()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            // The JSON is cut off mid-object; Load must give an empty list instead of throwing.
            File.WriteAllText(GreetingStore.FilePath, "[{\"email\":\"anna@firma.de\",");

            Assert.Empty(GreetingStore.Load());
            Assert.Null(GreetingStore.FindGreeting("anna@firma.de"));
        }
    }
}
