// Stand-in for Outlook: the application, its main window (Explorer), compose windows (Inspector),
// mails and their recipients, all resolved SMTP addresses. It raises the events Outlook raises
// when a user works with those windows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public sealed class OutlookApplication : Outlook.Application, Outlook.Inspectors, Outlook.Explorers
    {
        public event Outlook.InspectorsEvents_NewInspectorEventHandler NewInspector;

        public event Outlook.ExplorersEvents_NewExplorerEventHandler NewExplorer;

        public Outlook.Inspectors Inspectors => this;

        public Outlook.Explorers Explorers => this;

        public ExplorerWindow MainWindow { get; } = new ExplorerWindow();

        /// <summary>
        /// Always gives MainWindow, even after CloseWindow; Outlook gives null when no explorer is
        /// open.
        /// </summary>
        public Outlook.Explorer ActiveExplorer()
        {
            return MainWindow;
        }

        /// <summary>
        /// Shows a compose window, as Outlook does for a new mail or a reply.
        /// </summary>
        public void Show(InspectorWindow inspector)
        {
            // Each call raises NewInspector, so showing the same window twice raises it twice;
            // Outlook raises it once per window it opens.
            NewInspector?.Invoke(inspector);
        }
    }

    public sealed class ExplorerWindow : Outlook.Explorer
    {
        public event Outlook.ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        public event Outlook.ExplorerEvents_10_CloseEventHandler Close;

        public event Outlook.ExplorerEvents_10_InlineResponseEventHandler InlineResponse;

        public event Outlook.ExplorerEvents_10_InlineResponseCloseEventHandler InlineResponseClose;

        public object ActiveInlineResponse { get; private set; }

        public object ActiveInlineResponseWordEditor { get; private set; }

        public void StartInlineResponse(Mail mail, WordDocument document)
        {
            ActiveInlineResponse = mail;
            ActiveInlineResponseWordEditor = document;
            InlineResponse?.Invoke(mail);
        }

        public void CloseInlineResponse()
        {
            ActiveInlineResponse = null;
            ActiveInlineResponseWordEditor = null;
            InlineResponseClose?.Invoke();
        }

        /// <summary>
        /// The user selects another item in the list; one with a reply draft in progress shows it
        /// inline again.
        /// </summary>
        public void ChangeSelection(Mail inlineDraft, WordDocument document)
        {
            ActiveInlineResponse = inlineDraft;
            ActiveInlineResponseWordEditor = document;
            SelectionChange?.Invoke();
        }

        public void CloseWindow()
        {
            Close?.Invoke();
        }
    }

    public sealed class InspectorWindow : Outlook.Inspector
    {
        public InspectorWindow(object item, WordDocument document)
        {
            CurrentItem = item;
            WordEditor = document;
        }

        public event Outlook.InspectorEvents_10_ActivateEventHandler Activate;

        public event Outlook.InspectorEvents_10_CloseEventHandler Close;

        public object CurrentItem { get; }

        public object WordEditor { get; }

        public bool IsWordMail()
        {
            return WordEditor != null;
        }

        public void CloseWindow()
        {
            Close?.Invoke();
        }
    }

    public sealed class Mail : Outlook.MailItem
    {
        private readonly RecipientList _recipients = new RecipientList();

        public Mail(params string[] to)
        {
            _recipients.Set(to);
        }

        public event Outlook.ItemEvents_10_PropertyChangeEventHandler PropertyChange;

        public Outlook.Recipients Recipients => _recipients;

        /// <summary>
        /// Settable here so a test can mark a mail as sent; in Outlook, MailItem.Sent is read-only.
        /// </summary>
        public bool Sent { get; set; }

        /// <summary>
        /// The user edits the To field.
        /// </summary>
        public void SetTo(params string[] to)
        {
            _recipients.Set(to);
            PropertyChange?.Invoke("To");
        }
    }

    public sealed class RecipientList : Outlook.Recipients
    {
        private readonly List<Outlook.Recipient> _items = new List<Outlook.Recipient>();

        public int Count => _items.Count;

        /// <summary>
        /// 1-based, as in Outlook.
        /// </summary>
        public Outlook.Recipient this[object Index] => _items[Convert.ToInt32(Index) - 1];

        public void Set(IEnumerable<string> to)
        {
            _items.Clear();
            _items.AddRange(to.Select(address => new SmtpRecipient(address)));
        }

        public void Add(Outlook.Recipient recipient)
        {
            _items.Add(recipient);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>
    /// A To recipient with an SMTP address; the address book knows every address that has an '@'.
    /// </summary>
    public sealed class SmtpRecipient : Outlook.Recipient
    {
        public SmtpRecipient(string address)
        {
            Address = address;
            AddressEntry = new SmtpAddressEntry { Address = address };
        }

        public string Address { get; }

        public Outlook.AddressEntry AddressEntry { get; set; }

        public bool Resolved { get; private set; }

        public int Type { get; set; } = (int)Outlook.OlMailRecipientType.olTo;

        public bool Resolve()
        {
            Resolved = Address.Contains("@");
            return Resolved;
        }
    }

    public sealed class SmtpAddressEntry : Outlook.AddressEntry, Outlook.PropertyAccessor
    {
        private const string SmtpAddressProperty = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

        public string Address { get; set; }

        public string Type { get; set; } = "SMTP";

        public Outlook.PropertyAccessor PropertyAccessor => this;

        public Outlook.ExchangeUser GetExchangeUser()
        {
            return null;
        }

        public Outlook.ExchangeDistributionList GetExchangeDistributionList()
        {
            return null;
        }

        public object GetProperty(string SchemaName)
        {
            if (SchemaName != SmtpAddressProperty)
            {
                throw new ArgumentException("Unknown property: " + SchemaName);
            }

            return Address;
        }
    }
}
