// The start: a console stand-in for Outlook. It loads the add-in as the VSTO runtime does, prints
// the add-in's ribbon, then runs the commands a user types, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;

namespace OutlookStandIn
{
    public static class Program
    {
        [STAThread]
        public static int Main()
        {
            var outlook = new OutlookApplication();
            var addIn = OutlookAddInBase.Load(outlook);
            var ribbon = addIn.RequestRibbon();
            var ui = XDocument.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            foreach (var element in ui.Descendants().Where(e => e.Attribute("label") != null))
            {
                Console.WriteLine(element.Name.LocalName + ": " + element.Attribute("label").Value);
            }

            // The open compose windows and inline replies, the current one on top.
            var open = new Stack<(Mail Mail, WordDocument Document, Action Close)>();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string command = line.Trim().Split(' ')[0];
                string argument = line.Trim().Substring(command.Length).Trim();
                string[] addresses = argument.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToArray();
                if (command == "new" || command == "reply")
                {
                    var mail = new Mail(addresses);
                    var document = new WordDocument(command == "reply" ? ReplyBody(argument) : string.Empty);
                    var inspector = new InspectorWindow(mail, document);
                    outlook.Show(inspector);
                    open.Push((mail, document, inspector.CloseWindow));
                }
                else if (command == "inline")
                {
                    var mail = new Mail(addresses);
                    var document = new WordDocument(ReplyBody(argument));
                    // The main window holds one inline reply, so the one it held before leaves the stack.
                    open = new Stack<(Mail Mail, WordDocument Document, Action Close)>(open.Where(o => o.Document != outlook.MainWindow.ActiveInlineResponseWordEditor).Reverse());
                    outlook.MainWindow.StartInlineResponse(mail, document);
                    open.Push((mail, document, outlook.MainWindow.CloseInlineResponse));
                }
                else if (command == "manage")
                {
                    string action = ui.Descendants().First(e => e.Name.LocalName == "button").Attribute("onAction").Value;
                    ribbon.GetType().GetMethod(action).Invoke(ribbon, new object[] { new RibbonControl() });
                }
                else if (command != "to" && command != "type" && command != "close" && command != "show")
                {
                    Console.WriteLine("Unknown command: " + command);
                }
                else if (open.Count == 0)
                {
                    Console.WriteLine("No compose window or inline reply is open.");
                }
                else if (command == "to")
                {
                    open.Peek().Mail.SetTo(addresses);
                }
                else if (command == "type")
                {
                    var document = open.Peek().Document;
                    document.Range(document.Caret, document.Caret).InsertBefore(argument);
                }
                else if (command == "close")
                {
                    open.Pop().Close();
                }
                else
                {
                    var document = open.Peek().Document;
                    foreach (string paragraph in document.Text.Substring(0, document.Text.Length - 1).Split('\r'))
                    {
                        Console.WriteLine("| " + paragraph);
                    }
                    Console.WriteLine("caret: " + document.Caret);
                }

                Pump(TimeSpan.FromSeconds(1));
            }

            addIn.Unload();
            return 0;
        }

        /// <summary>
        /// Lets Windows Forms messages run, so the add-in's timers tick.
        /// </summary>
        public static void Pump(TimeSpan time)
        {
            DateTime until = DateTime.Now + time;
            while (DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// An empty first paragraph to write in, the quoted original below.
        /// </summary>
        public static string ReplyBody(string from)
        {
            return "\rVon: " + from + "\r> Vielen Dank für Ihre Nachricht.";
        }
    }

    /// <summary>
    /// The control Office hands to an onAction callback.
    /// </summary>
    public sealed class RibbonControl : IRibbonControl
    {
    }
}
