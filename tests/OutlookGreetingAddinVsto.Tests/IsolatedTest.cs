using System;
using System.IO;
using System.Linq;
using Xunit;

// Windows Forms and greetings.json are shared by all tests: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookGreetingAddinVsto.Tests
{
    /// <summary>
    /// Points roaming and local AppData at a temporary folder before the add-in reads them, so no
    /// test touches the user's greetings.json or log; each test starts without greetings.
    /// </summary>
    public abstract class IsolatedTest
    {
        protected static readonly string Root = Path.Combine(Path.GetTempPath(), "auto-anrede-tests-" + Guid.NewGuid().ToString("N"));

        static IsolatedTest()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        }

        protected IsolatedTest()
        {
            Assert.StartsWith(Root, GreetingStore.FilePath);
            File.Delete(GreetingStore.FilePath);
        }

        /// <summary>
        /// Saves address/greeting pairs as greetings.json.
        /// </summary>
        protected static void Greetings(params string[] pairs)
        {
            GreetingStore.Save(Enumerable.Range(0, pairs.Length / 2)
                .Select(i => new GreetingEntry { Email = pairs[2 * i], Greeting = pairs[2 * i + 1] }));
        }
    }
}
