/*
 * Checks the add-in's start-up through its private watcher lists and its ribbon XML.
 */
using System.Collections;
using System.Reflection;
using Microsoft.Office.Core;
using OutlookStandIn;
using Xunit;

namespace OutlookGreetingAddinVsto.Tests
{
    public class StartTests : OutlookTest
    {
        private static int Watchers(string field)
        {
            // Reads the private list field by reflection and counts it, so renaming the field
            // breaks these tests.
            return ((IList)typeof(ThisAddIn).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AddIn)).Count;
        }

        [Fact]
        public void Start_HooksTheMainWindowAndEachComposeWindowOnceAndGivesTheRibbon()
        {
            Assert.Equal(1, Watchers("_explorerWatchers"));
            int before = Watchers("_inspectorWatchers");

            var inspector = new InspectorWindow(new Mail(), new WordDocument());
            Outlook.Show(inspector);
            // Showing the same window a second time must not add a second watcher.
            Outlook.Show(inspector);
            Assert.Equal(before + 1, Watchers("_inspectorWatchers"));

            // Closing the window removes its watcher again.
            inspector.CloseWindow();
            Assert.Equal(before, Watchers("_inspectorWatchers"));

            // Calls the non-public factory by reflection and asks it for the main window's ribbon
            // XML.
            string ui = ((IRibbonExtensibility)typeof(ThisAddIn).GetMethod("CreateRibbonExtensibilityObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(AddIn, null)).GetCustomUI("Microsoft.Outlook.Explorer");
            Assert.Contains("label='Anreden verwalten'", ui);
            Assert.Contains("onAction='OnManageGreetings'", ui);
        }
    }
}
