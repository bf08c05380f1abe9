/*
 * Watches one Outlook compose item and puts a stored greeting at the top of its Word-editor body,
 * chosen by the SMTP address of the single To recipient. Changes to the To, CC or BCC fields call
 * ProcessNow, and a WinForms retry timer calls SafeProcess; SafeProcess then dispatches on the
 * mode held in EditorGreetingState. In the Initializing mode the code waits a few timer ticks and
 * then reads the recipients once: exactly one To recipient selects Reply, and anything else
 * selects NewMessage. A reply gets a single insertion attempt, after which the watcher stops its
 * timer and detaches from the mail. A new message keeps reacting to recipient changes and swaps
 * out the greeting it inserted itself. Dispose tears down the same timer and event subscription.
 */
using System;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookGreetingAddinVsto
{
    internal sealed partial class ComposeWatcher : IDisposable
    {
        /// <summary>
        /// Timer interval in milliseconds; with RetryLimit at 40, one timer run lasts at most about
        /// 40 × 150 = 6000 ms.
        /// </summary>
        private const int RetryIntervalMs = 150;
        /// <summary>
        /// The recipient snapshot waits for this many ticks, so the earliest mode decision comes on
        /// tick 4, roughly 600 ms after the timer starts.
        /// </summary>
        private const int InitialRecipientSnapshotDelayTicks = 4;
        private const int RetryLimit = 40;
        /// <summary>
        /// Upper bound on the number of characters read from the start of the body when the first
        /// line is examined.
        /// </summary>
        private const int HeaderProbeLength = 512;

        private Outlook.MailItem _mail;
        private Outlook.ItemEvents_10_Event _events;
        /// <summary>
        /// Supplies the Word document object for the inspector; it may return null or throw while
        /// the editor is not ready, and GetDocument turns both cases into null.
        /// </summary>
        private readonly Func<object> _wordDocumentProvider;
        private readonly EditorGreetingState _editorState;

        private Timer _retryTimer;
        private int _retryCount;
        /// <summary>
        /// Set once and never reset, so the choice between Reply and NewMessage is made only once
        /// per watcher.
        /// </summary>
        private bool _initialRecipientSnapshotTaken;
        /// <summary>
        /// True when a new-message pass found no document; it keeps the timer alive so that pass is
        /// retried.
        /// </summary>
        private bool _pendingNewMessageProcess;
        /// <summary>
        /// Once this is true, SafeProcess and the timer do no further work for this mail.
        /// </summary>
        private bool _replyFinished;
        /// <summary>
        /// Nesting guard: a call that arrives while a pass is running returns at once and is not
        /// queued.
        /// </summary>
        private bool _processing;
        private bool _disposed;

        /// <summary>
        /// The state starts as Initializing; the mail's PropertyChange drives later passes.
        /// </summary>
        internal ComposeWatcher(Outlook.MailItem mail, Func<object> wordDocumentProvider)
        {
            _mail = mail;
            _wordDocumentProvider = wordDocumentProvider;
            _editorState = new EditorGreetingState();
            // The events interface holds the PropertyChange event; the reference is kept so
            // UnsubscribeMailEvents can detach the same handler.
            _events = mail;
            _events.PropertyChange += Mail_PropertyChange;
        }

        internal void ProcessNow()
        {
            SafeProcess();

            // Runs after the immediate pass, so the timer starts only when that pass left the
            // watcher still waiting.
            StartRetryIfNeeded();
        }

        private void Mail_PropertyChange(string name)
        {
            // Only recipient fields trigger a pass, and the field name is compared without regard
            // to case.
            if (string.Equals(name, "To", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "CC", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "BCC", StringComparison.OrdinalIgnoreCase))
            {
                ProcessNow();
            }
        }

        private void SafeProcess()
        {
            if (_disposed || _replyFinished || _processing || _mail == null)
                return;

            _processing = true;

            try
            {
                // ReplyComplete matches no branch, so a finished reply does nothing here.
                if (_editorState.Mode == EditorMode.Initializing)
                {
                    ProcessInitialState();
                }
                else if (_editorState.Mode == EditorMode.Reply)
                {
                    ProcessReplyState();
                }
                else if (_editorState.Mode == EditorMode.NewMessage)
                {
                    ProcessNewMessage();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failing COM call inside an event
                // handler or a timer tick does not escape from here.
                Logger.Error("Fehler beim Prüfen des Empfängers.", ex);
            }
            finally
            {
                // Clears the guard even after an exception, so later passes can run.
                _processing = false;
            }
        }

        private void ProcessInitialState()
        {
            // Before the snapshot, passes return while fewer than 4 ticks have elapsed; for
            // example, ticks 1 to 3 return, and tick 4 takes the snapshot.
            if (!_initialRecipientSnapshotTaken && _retryCount < InitialRecipientSnapshotDelayTicks)
                return;

            if (!_initialRecipientSnapshotTaken)
            {
                _initialRecipientSnapshotTaken = true;
                // A single recipient of type To means Reply; no recipients, several recipients, or
                // a lone CC or BCC recipient means NewMessage.
                _editorState.Mode = HasExactlyOneToRecipient()
                    ? EditorMode.Reply
                    : EditorMode.NewMessage;
            }

            // The same pass continues straight into the mode that was just chosen.
            if (_editorState.Mode == EditorMode.Reply)
                ProcessReplyState();
            else
                ProcessNewMessage();
        }

        private void ProcessReplyState()
        {
            var document = GetDocument();

            // Without a document the mode stays Reply, and the timer keeps retrying until it
            // reaches its limit.
            if (document == null)
                return;

            string address = GetSingleToAddress();

            if (string.IsNullOrWhiteSpace(address))
                return;

            ProcessReply(document, GreetingStore.Normalize(address));

            // Called even when ProcessReply inserted nothing, for example because the first line
            // already had text or no greeting is stored, so a reply gets one attempt only.
            CompleteReply();
        }

        private void ProcessReply(object document, string address)
        {
            // Any non-blank first line, such as text already present in the reply, stops the
            // insertion.
            if (HasFirstLineContent(document))
            {
                Logger.Info("Antwort enthält bereits eine Kopfzeile; keine zweite Begrüßung eingefügt.");
                return;
            }

            string greeting = GreetingStore.FindGreeting(address);

            if (string.IsNullOrWhiteSpace(greeting))
                return;

            InsertGreeting(document, greeting);

            Logger.Info("Begrüßung einmalig für Antwort eingefügt: " + address);
        }

        private void CompleteReply()
        {
            // The flags are set before StopRetry, so the remaining checks in RetryTimer_Tick see
            // the reply as finished.
            _replyFinished = true;
            _pendingNewMessageProcess = false;
            _editorState.Mode = EditorMode.ReplyComplete;

            StopRetry();
            UnsubscribeMailEvents();
        }

        private void ProcessNewMessage()
        {
            var document = GetDocument();

            if (document == null)
            {
                // Lets StartRetryIfNeeded and RetryTimer_Tick keep the timer going until the
                // editor becomes available.
                _pendingNewMessageProcess = true;
                return;
            }

            ProcessNewMessage(document);
        }

        private void ProcessNewMessage(object document)
        {
            // Cleared as soon as a document exists, even if no address follows, so later passes
            // depend on recipient changes.
            _pendingNewMessageProcess = false;

            string address = GetSingleToAddress();

            // With zero or several recipients, or a lone non-To recipient, the body and the
            // tracked greeting are left as they are.
            if (string.IsNullOrWhiteSpace(address))
                return;

            address = GreetingStore.Normalize(address);

            string greeting = GreetingStore.FindGreeting(address);

            if (string.IsNullOrWhiteSpace(greeting))
            {
                // When the new recipient has no greeting, any greeting this watcher owns is
                // removed; tracking is then cleared whether or not the removal succeeded.
                if (_editorState.HasTrackedGreeting && _editorState.OwnsLastGreeting)
                    TryRemoveTrackedGreeting(document);

                _editorState.ClearTrackedGreeting();
                return;
            }

            // Repeated change events for an address the state already reports as handled insert
            // nothing new.
            if (_editorState.IsHandledFor(address))
                return;

            // On a recipient change, the earlier automatic greeting is removed before the new
            // greeting goes in.
            if (_editorState.HasTrackedGreeting && _editorState.OwnsLastGreeting)
                TryRemoveTrackedGreeting(document);

            // Only when nothing is tracked: if the first line equals the first line of any stored
            // greeting, it is recorded for this address and nothing is inserted.
            if (!_editorState.HasTrackedGreeting && FirstLineMatchesConfiguredGreeting(document))
            {
                _editorState.TrackExistingGreeting(address);

                Logger.Info("Vorhandene Kopfzeile in neuem Entwurf erkannt; keine zweite Begrüßung eingefügt.");
                return;
            }

            InsertGreeting(document, greeting);

            // Recorded as automatic, so a later recipient change can find and remove exactly this
            // text.
            _editorState.TrackAutomaticGreeting(address, greeting);

            Logger.Info("Begrüßung für neue Nachricht eingefügt: " + address);
        }

        private void StartRetryIfNeeded()
        {
            // Only one timer exists at a time; a running timer is neither restarted nor has its
            // count reset.
            if (_disposed || _replyFinished || _retryTimer != null)
                return;

            // A timer is needed only while the mode is undecided, a reply is still pending, or a
            // new message is waiting for its document.
            if (_editorState.Mode != EditorMode.Initializing &&
                _editorState.Mode != EditorMode.Reply &&
                !_pendingNewMessageProcess)
            {
                return;
            }

            // Resetting the count makes both the 4-tick delay and the 40-tick limit count from
            // this timer's start.
            _retryCount = 0;

            // A WinForms timer raises Tick on the UI thread's message loop, so passes run on the
            // same thread as the mail events.
            _retryTimer = new Timer
            {
                Interval = RetryIntervalMs
            };

            _retryTimer.Tick += RetryTimer_Tick;
            _retryTimer.Start();
        }

        private void RetryTimer_Tick(object sender, EventArgs e)
        {
            if (_disposed || _replyFinished)
            {
                StopRetry();
                return;
            }

            // Incremented before the pass, so ProcessInitialState sees 1 on the first tick.
            _retryCount++;

            SafeProcess();

            // Stops once the reply is done, once nothing is waiting, or after 40 ticks; a later
            // recipient change can start a new timer through ProcessNow.
            if (_replyFinished ||
                (_editorState.Mode != EditorMode.Initializing &&
                 _editorState.Mode != EditorMode.Reply &&
                 !_pendingNewMessageProcess) ||
                _retryCount >= RetryLimit)
            {
                StopRetry();
            }
        }

        private void StopRetry()
        {
            if (_retryTimer == null)
                return;

            // Errors during teardown are ignored, and the field is cleared anyway so
            // StartRetryIfNeeded can create a new timer.
            try
            {
                _retryTimer.Stop();
                _retryTimer.Tick -= RetryTimer_Tick;
                _retryTimer.Dispose();
            }
            catch
            {
            }

            _retryTimer = null;
        }

        private bool TryRemoveTrackedGreeting(object document)
        {
            // Only a greeting that this watcher inserted itself is ever deleted.
            if (!_editorState.OwnsLastGreeting ||
                string.IsNullOrEmpty(_editorState.LastAutomaticGreeting))
            {
                return false;
            }

            try
            {
                dynamic content = document;

                // The extra 8 characters cover the longest line-break suffix below; for a
                // 10-character greeting the probe spans 0 to 18, unless the document ends sooner.
                int endLimit = Math.Min(
                    Convert.ToInt32(content.Content.End),
                    _editorState.LastAutomaticGreeting.Length + 8);

                dynamic probe = content.Range(0, endLimit);

                string docStart = Convert.ToString(probe.Text) ?? string.Empty;

                // The longest candidates are tried first, so the greeting and both breaks are
                // deleted when both are present; InsertGreeting writes the "\r\r" form.
                string[] candidates =
                {
                    _editorState.LastAutomaticGreeting + "\r\n\r\n",
                    _editorState.LastAutomaticGreeting + "\r\r",
                    _editorState.LastAutomaticGreeting + "\r\n",
                    _editorState.LastAutomaticGreeting + "\r"
                };

                foreach (string candidate in candidates)
                {
                    if (!docStart.StartsWith(candidate, StringComparison.Ordinal))
                        continue;

                    // Deletes exactly the matched prefix; if the user edited the greeting, no
                    // candidate matches and the method returns false.
                    dynamic region = content.Range(0, candidate.Length);
                    region.Delete();

                    _editorState.ClearTrackedGreeting();

                    Logger.Info("Vorherige automatische Kopfzeile beim Empfängerwechsel entfernt.");

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Vorherige automatische Kopfzeile konnte nicht entfernt werden.", ex);
            }

            return false;
        }

        private static bool HasFirstLineContent(object document)
        {
            string firstLine = ReadFirstLine(document);

            return !string.IsNullOrWhiteSpace(firstLine);
        }

        private static bool FirstLineMatchesConfiguredGreeting(object document)
        {
            string firstLine = ReadFirstLine(document);

            if (string.IsNullOrWhiteSpace(firstLine))
                return false;

            foreach (var entry in GreetingStore.Load())
            {
                if (entry == null ||
                    string.IsNullOrWhiteSpace(entry.Greeting))
                {
                    continue;
                }

                // A greeting that spans several lines is compared by its first line only.
                string greetingFirstLine = GetFirstLine(entry.Greeting);

                if (string.Equals(firstLine, greetingFirstLine, StringComparison.Ordinal))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Any error returns an empty string, which HasFirstLineContent treats as a blank first
        /// line.
        /// </summary>
        private static string ReadFirstLine(object document)
        {
            try
            {
                dynamic content = document;

                int endLimit = Math.Min(
                    Convert.ToInt32(content.Content.End),
                    HeaderProbeLength);

                dynamic probe = content.Range(0, endLimit);

                string text = Convert.ToString(probe.Text) ?? string.Empty;

                return GetFirstLine(text);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Cuts at the first CR or LF and then trims; for example, "  Hello,\rBody" becomes
        /// "Hello,".
        /// </summary>
        private static string GetFirstLine(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            int lineBreak = text.IndexOfAny(new[] { '\r', '\n' });

            if (lineBreak >= 0)
                text = text.Substring(0, lineBreak);

            return text.Trim();
        }

        private object GetDocument()
        {
            try
            {
                // A missing provider is treated like an editor that is not ready yet.
                return _wordDocumentProvider == null ? null : _wordDocumentProvider();
            }
            catch (Exception ex)
            {
                Logger.Error("WordEditor ist noch nicht verfügbar.", ex);
                return null;
            }
        }

        private bool HasExactlyOneToRecipient()
        {
            Outlook.Recipients recipients = null;
            Outlook.Recipient recipient = null;

            try
            {
                recipients = _mail.Recipients;

                if (recipients == null || recipients.Count != 1)
                    return false;

                // Outlook collections are indexed from 1, so this is the only recipient.
                recipient = recipients[1];

                return recipient != null && recipient.Type == (int)Outlook.OlMailRecipientType.olTo;
            }
            catch
            {
                return false;
            }
            finally
            {
                recipient = null;
                recipients = null;
            }
        }

        private string GetSingleToAddress()
        {
            Outlook.Recipients recipients = null;
            Outlook.Recipient recipient = null;

            try
            {
                recipients = _mail.Recipients;

                if (recipients == null || recipients.Count != 1)
                    return null;

                recipient = recipients[1];

                if (recipient == null || recipient.Type != (int)Outlook.OlMailRecipientType.olTo)
                    return null;

                // Unlike HasExactlyOneToRecipient, this method has no catch, so failures here
                // reach the logging catch in SafeProcess.
                return ResolveSmtpAddress(recipient);
            }
            finally
            {
                recipient = null;
                recipients = null;
            }
        }

        private static void InsertGreeting(object document, string greeting)
        {
            dynamic content = document;

            // Two paragraph marks give the greeting its own paragraph followed by an empty one.
            string insertText = greeting + "\r\r";

            dynamic start = content.Range(0, 0);

            start.InsertBefore(insertText);

            // InsertBefore extends the range over the new text, so End is the offset just after
            // it, and the caret is placed there.
            int insertEnd = Convert.ToInt32(start.End);

            dynamic cursor = content.Range(insertEnd, insertEnd);

            cursor.Select();
        }

        /// <summary>
        /// Tries several sources in turn and accepts only values containing "@": the entry's MAPI
        /// property, then the Exchange user or distribution list for entries of type EX, then the
        /// entry address, and finally the recipient address. A failed Resolve returns null.
        /// </summary>
        private static string ResolveSmtpAddress(Outlook.Recipient recipient)
        {
            try
            {
                if (!recipient.Resolved)
                    recipient.Resolve();
            }
            catch
            {
                return null;
            }

            try
            {
                Outlook.AddressEntry entry = recipient.AddressEntry;

                if (entry != null)
                {
                    try
                    {
                        string smtp = Convert.ToString(
                            entry.PropertyAccessor.GetProperty(
                                "http://schemas.microsoft.com/mapi/proptag/0x39FE001E"));

                        // A value without "@" falls through to the next source instead of being
                        // returned.
                        if (!string.IsNullOrWhiteSpace(smtp) && smtp.Contains("@"))
                            return smtp;
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (string.Equals(entry.Type, "EX", StringComparison.OrdinalIgnoreCase))
                        {
                            Outlook.ExchangeUser exchangeUser = entry.GetExchangeUser();

                            if (exchangeUser != null &&
                                !string.IsNullOrWhiteSpace(exchangeUser.PrimarySmtpAddress))
                            {
                                return exchangeUser.PrimarySmtpAddress;
                            }

                            Outlook.ExchangeDistributionList distributionList =
                                entry.GetExchangeDistributionList();

                            if (distributionList != null &&
                                !string.IsNullOrWhiteSpace(distributionList.PrimarySmtpAddress))
                            {
                                return distributionList.PrimarySmtpAddress;
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (!string.IsNullOrWhiteSpace(entry.Address) &&
                            entry.Address.Contains("@"))
                        {
                            return entry.Address;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            try
            {
                string address = recipient.Address;

                return !string.IsNullOrWhiteSpace(address) && address.Contains("@")
                    ? address
                    : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The null check makes detaching safe to repeat, because both CompleteReply and Dispose
        /// call it.
        /// </summary>
        private void UnsubscribeMailEvents()
        {
            if (_events == null)
                return;

            try
            {
                _events.PropertyChange -= Mail_PropertyChange;
            }
            catch
            {
            }

            _events = null;
        }

        public void Dispose()
        {
            // Repeated calls do nothing; after the first call, SafeProcess and any pending tick
            // exit at once.
            if (_disposed)
                return;

            _disposed = true;

            StopRetry();
            UnsubscribeMailEvents();

            // SafeProcess also checks for a null mail, so no further pass touches the item.
            _mail = null;
        }
    }
}
