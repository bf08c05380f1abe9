/*
 * Drives compose windows built from the OutlookStandIn classes and checks where and when the
 * add-in writes a greeting. New mails follow their To field, and replies get one greeting above
 * the quote. Mails that already have a first line, sent mails and non-mail items are left
 * untouched. Each test stores greetings with Greetings, opens a window with Open, then pumps for a
 * while so the add-in's delayed work has run before the assertions read the document text.
 */
using System;
using OutlookStandIn;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookGreetingAddinVsto.Tests
{
    public class ComposeTests : OutlookTest
    {
        /// <summary>
        /// Untouched documents read back as the reply body with one more \r at the end, so every
        /// expectation for an unchanged reply compares against this string.
        /// </summary>
        private static readonly string Reply = Program.ReplyBody("anna@firma.de") + "\r";
        private readonly WordDocument _document = new WordDocument();

        /// <summary>
        /// A compose window on a new mail, once its mode is decided (about 600 ms after it opens).
        /// </summary>
        private Mail OpenNewMessage()
        {
            var mail = new Mail();
            Open(mail, _document);
            // One second leaves room for the roughly 600 ms the add-in takes to decide the mode,
            // so a SetTo that follows acts on a settled window.
            Program.Pump(TimeSpan.FromSeconds(1));
            return mail;
        }

        [Fact]
        public void NewMessage_GetsTheGreetingOfItsOneToRecipientAboveTheCaret()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            var mail = OpenNewMessage();

            // The mixed-case address must still match the lower-case stored key.
            mail.SetTo("Anna@Firma.de");

            // The greeting is followed by two empty paragraphs. "Hallo Anna," is 11 characters,
            // and two \r make 13, so the caret sits at the start of the last paragraph, two lines
            // below the greeting.
            Assert.Equal("Hallo Anna,\r\r\r", _document.Text);
            Assert.Equal(13, _document.Caret);
        }

        [Fact]
        public void NewMessage_SwapsOrRemovesTheGreetingItWrote()
        {
            Greetings("anna@firma.de", "Hallo Anna,", "bob@firma.de", "Lieber Bob,", "default", "Guten Tag,");
            var mail = OpenNewMessage();

            mail.SetTo("anna@firma.de");
            mail.SetTo("bob@firma.de");
            Assert.Equal("Lieber Bob,\r\r\r", _document.Text);
            mail.SetTo("carl@other.de");
            Assert.Equal("Guten Tag,\r\r\r", _document.Text);
            // With two To recipients, the greeting already written is kept as it is.
            mail.SetTo("anna@firma.de", "bob@firma.de");
            Assert.Equal("Guten Tag,\r\r\r", _document.Text);

            // The store now holds only Anna and no default, so carl has no greeting. The one
            // written, with its two empty lines, is removed and a single \r is left.
            Greetings("anna@firma.de", "Hallo Anna,");
            mail.SetTo("carl@other.de");
            Assert.Equal("\r", _document.Text);
        }

        [Fact]
        public void NewMessage_AdoptsAFirstLineThatIsAStoredGreeting()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            var mail = OpenNewMessage();
            _document.Range(0, 0).InsertBefore("Hallo Anna,");

            mail.SetTo("anna@firma.de");

            // The typed line is taken as the greeting, so no second greeting and no empty lines
            // are added.
            Assert.Equal("Hallo Anna,\r", _document.Text);
        }

        [Fact]
        public void Reply_GetsTheGreetingOnceAboveTheQuote()
        {
            Greetings("anna@firma.de", "Hallo Anna,", "bob@firma.de", "Lieber Bob,");
            var mail = new Mail("anna@firma.de");
            var document = new WordDocument(Program.ReplyBody("anna@firma.de"));
            Open(mail, document);

            Assert.True(PumpUntil(() => document.Text != Reply));
            Assert.Equal("Hallo Anna,\r\r" + Reply, document.Text);
            // Once the greeting is in, changing To leaves the reply as it is; half a second gives
            // the add-in time to react.
            mail.SetTo("bob@firma.de");
            Program.Pump(TimeSpan.FromSeconds(0.5));
            Assert.Equal("Hallo Anna,\r\r" + Reply, document.Text);
        }

        [Fact]
        public void RepliesWithAFirstLineSentMailsAndOtherItemsAreLeftAlone()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            var headed = new WordDocument("Hi Anna," + Program.ReplyBody("anna@firma.de"));
            var sent = new WordDocument(Program.ReplyBody("anna@firma.de"));
            var other = new WordDocument(Program.ReplyBody("anna@firma.de"));
            Open(new Mail("anna@firma.de"), headed);
            Open(new Mail("anna@firma.de") { Sent = true }, sent);
            Open(new object(), other);

            // One and a half seconds covers the add-in's delay for all three windows.
            Program.Pump(TimeSpan.FromSeconds(1.5));

            Assert.Equal("Hi Anna," + Reply, headed.Text);
            Assert.Equal(Reply, sent.Text);
            Assert.Equal(Reply, other.Text);
        }

        /// <summary>
        /// An address book entry with each source the add-in reads the SMTP address from.
        /// </summary>
        private sealed class Entry : Outlook.AddressEntry, Outlook.PropertyAccessor, Outlook.ExchangeUser, Outlook.ExchangeDistributionList
        {
            /// <summary>
            /// GetProperty returns Mapi and throws when Mapi is null. User and List make
            /// GetExchangeUser and GetExchangeDistributionList return this entry, and
            /// PrimarySmtpAddress takes User before List.
            /// </summary>
            public string Mapi, User, List;

            public string Address { get; set; }

            public string Type { get; set; }

            public Outlook.PropertyAccessor PropertyAccessor => this;

            public string PrimarySmtpAddress => User ?? List;

            public object GetProperty(string SchemaName) => Mapi ?? throw new ArgumentException(SchemaName);

            public Outlook.ExchangeUser GetExchangeUser() => User == null ? null : this;

            public Outlook.ExchangeDistributionList GetExchangeDistributionList() => List == null ? null : this;
        }

        /// <summary>
        /// Every row must end with Anna's greeting. In the first row the MAPI property anna wins
        /// over user bob. In the second the property throws, so user anna wins over list bob. In
        /// the third only the list has an address. In the fourth, with type SMTP, the entry's
        /// Address wins over the property "Anna" and user bob. In the last, every source is empty
        /// and Address is not SMTP, so the recipient's own address is used.
        /// </summary>
        [Theory]
        [InlineData("Anna", "EX", "anna@firma.de", "bob@firma.de", null, "bob@firma.de")]
        [InlineData("Anna", "EX", null, "anna@firma.de", "bob@firma.de", "/o=Firma/cn=anna")]
        [InlineData("Team", "EX", null, null, "anna@firma.de", "/o=Firma/cn=team")]
        [InlineData("Anna", "SMTP", "Anna", "bob@firma.de", null, "anna@firma.de")]
        [InlineData("anna@firma.de", "EX", null, null, null, "/o=Firma/cn=anna")]
        public void Reply_TakesTheSmtpAddressFromTheFirstSourceThatHasOne(string recipient, string type, string mapi, string user, string list, string entryAddress)
        {
            Greetings("anna@firma.de", "Hallo Anna,", "bob@firma.de", "Lieber Bob,");
            var mail = new Mail();
            var entry = new Entry { Type = type, Mapi = mapi, User = user, List = list, Address = entryAddress };
            ((RecipientList)mail.Recipients).Add(new SmtpRecipient(recipient) { AddressEntry = entry });
            var document = new WordDocument(Program.ReplyBody(recipient));
            Open(mail, document);

            Assert.True(PumpUntil(() => document.Text.StartsWith("Hallo Anna,\r\r")));
        }
    }
}
