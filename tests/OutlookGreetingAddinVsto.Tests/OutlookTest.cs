using System;
using System.Collections.Generic;
using Microsoft.Office.Tools.Outlook;
using OutlookStandIn;

namespace OutlookGreetingAddinVsto.Tests
{
    /// <summary>
    /// The add-in loaded into the stand-in Outlook as the VSTO runtime loads it. Globals takes one
    /// ThisAddIn a process, so all tests share it; the windows a test opens close after it.
    /// </summary>
    public abstract class OutlookTest : IsolatedTest, IDisposable
    {
        private static OutlookApplication _outlook;
        private readonly List<Action> _close = new List<Action>();

        protected OutlookTest()
        {
            if (_outlook == null)
            {
                _outlook = new OutlookApplication();
                OutlookAddInBase.Load(_outlook);
            }
        }

        protected static OutlookApplication Outlook => _outlook;

        protected static ThisAddIn AddIn => Globals.ThisAddIn;

        /// <summary>
        /// Opens a compose window on the item, as Outlook does.
        /// </summary>
        protected InspectorWindow Open(object item, WordDocument document)
        {
            var inspector = new InspectorWindow(item, document);
            Outlook.Show(inspector);
            CloseAfter(inspector.CloseWindow);
            return inspector;
        }

        protected void StartInline(Mail mail, WordDocument document)
        {
            Outlook.MainWindow.StartInlineResponse(mail, document);
            CloseAfter(Outlook.MainWindow.CloseInlineResponse);
        }

        protected void CloseAfter(Action close)
        {
            _close.Add(close);
        }

        /// <summary>
        /// Lets Windows Forms messages run until the condition holds, three seconds at most.
        /// </summary>
        protected static bool PumpUntil(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(3);
            while (!condition() && DateTime.Now < until)
            {
                Program.Pump(TimeSpan.FromMilliseconds(50));
            }
            return condition();
        }

        public void Dispose()
        {
            _close.ForEach(close => close());
        }
    }
}
