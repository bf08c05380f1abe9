/*
 * Checks greetings in replies edited inside the main window rather than in a compose window of
 * their own.
 */
using System;
using OutlookStandIn;
using Xunit;

namespace OutlookGreetingAddinVsto.Tests
{
    public class InlineTests : OutlookTest
    {
        [Fact]
        public void InlineReply_GetsTheGreetingAndANewOneAfterClose()
        {
            Greetings("anna@firma.de", "Hallo Anna,", "bob@firma.de", "Lieber Bob,");
            var toBob = new WordDocument(Program.ReplyBody("bob@firma.de"));
            StartInline(new Mail("bob@firma.de"), toBob);
            // The reply body begins with an empty paragraph, so the greeting's two \r and that
            // paragraph give three \r before "Von:".
            Assert.True(PumpUntil(() => toBob.Text.StartsWith("Lieber Bob,\r\r\rVon: bob@firma.de")));

            // After the first inline reply closes, the next one must get its own greeting.
            Outlook.MainWindow.CloseInlineResponse();
            var toAnna = new WordDocument(Program.ReplyBody("anna@firma.de"));
            StartInline(new Mail("anna@firma.de"), toAnna);
            Assert.True(PumpUntil(() => toAnna.Text.StartsWith("Hallo Anna,\r\r\rVon: anna@firma.de")));
        }

        [Fact]
        public void SelectionChange_AttachesToTheActiveInlineReplyAfterItsDelay()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            string reply = Program.ReplyBody("anna@firma.de") + "\r";
            var document = new WordDocument(Program.ReplyBody("anna@firma.de"));
            Outlook.MainWindow.ChangeSelection(new Mail("anna@firma.de"), document);
            CloseAfter(Outlook.MainWindow.CloseInlineResponse);

            // Nothing changes within 0.4 s of the selection change; the greeting comes only after
            // the add-in's delay.
            Program.Pump(TimeSpan.FromSeconds(0.4));
            Assert.Equal(reply, document.Text);
            Assert.True(PumpUntil(() => document.Text == "Hallo Anna,\r\r" + reply));
        }
    }
}
