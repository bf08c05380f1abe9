/*
 * Follows one Outlook main window and attaches a ComposeWatcher to the reply being written inline
 * in its reading pane. Inline-response events attach at once. Selection changes are debounced by a
 * timer and then read the window's active inline response. A mail whose COM identity matches the
 * current watcher keeps that watcher, and a different mail replaces it. On close the watcher
 * disposes itself and then raises Closed so its owner can drop it.
 */
using System;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookGreetingAddinVsto
{
    internal sealed partial class ExplorerWatcher : IDisposable
    {
        private Outlook.Explorer _explorer;
        /// <summary>
        /// This is the same COM object as _explorer, seen through its events interface. Close
        /// exists on Explorer as both a method and an event, so the events are wired through this
        /// interface.
        /// </summary>
        private Outlook.ExplorerEvents_10_Event _events;
        private ComposeWatcher _inlineCompose;
        /// <summary>
        /// COM identity of the mail behind _inlineCompose, or 0 when there is none.
        /// </summary>
        private long _inlineMailIdentity;
        private Timer _selectionAttachTimer;
        private bool _disposed;

        internal event EventHandler Closed;

        internal ExplorerWatcher(Outlook.Explorer explorer)
        {
            _explorer = explorer;
            _events = explorer;
            _events.SelectionChange += Explorer_SelectionChange;
            _events.Close += Explorer_Close;
            _events.InlineResponse += Explorer_InlineResponse;
            _events.InlineResponseClose += Explorer_InlineResponseClose;
        }

        internal bool Matches(Outlook.Explorer explorer)
        {
            return !_disposed && ReferenceEquals(_explorer, explorer);
        }

        /// <summary>
        /// Outlook passes the item as object, and anything other than a MailItem is ignored. Errors
        /// are logged rather than thrown back into Outlook.
        /// </summary>
        private void Explorer_InlineResponse(object item)
        {
            try
            {
                var mail = item as Outlook.MailItem;
                if (mail == null) return;

                EnsureInlineComposeWatcher(mail);
                if (_inlineCompose != null)
                {
                    _inlineCompose.ProcessNow();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Inline-Antwort konnte nicht überwacht werden.", ex);
            }
        }

        private void Explorer_SelectionChange()
        {
            if (_disposed) return;
            ScheduleInlineRefresh();
        }

        /// <summary>
        /// Each selection change cancels the pending timer and starts a fresh 500 ms one on the UI
        /// thread. Changes at 0, 200 and 400 ms therefore lead to a single refresh at about 900 ms.
        /// </summary>
        private void ScheduleInlineRefresh()
        {
            StopSelectionAttach();
            if (_disposed) return;

            _selectionAttachTimer = new Timer { Interval = 500 };
            _selectionAttachTimer.Tick += SelectionAttachTimer_Tick;
            _selectionAttachTimer.Start();
        }

        private void SelectionAttachTimer_Tick(object sender, EventArgs e)
        {
            StopSelectionAttach();
            RefreshInlineResponse();
        }

        /// <summary>
        /// Picks up inline replies that the InlineResponse event did not report. With no active
        /// inline mail it does nothing and keeps any current watcher. Errors are swallowed.
        /// </summary>
        private void RefreshInlineResponse()
        {
            if (_disposed || _explorer == null)
            {
                return;
            }

            try
            {
                var mail = _explorer.ActiveInlineResponse as Outlook.MailItem;
                if (mail == null)
                {
                    return;
                }

                EnsureInlineComposeWatcher(mail);
                if (_inlineCompose != null)
                {
                    _inlineCompose.ProcessNow();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The old session ends before the new watcher is created, so there is at most one
        /// ComposeWatcher per window.
        /// </summary>
        private void EnsureInlineComposeWatcher(Outlook.MailItem mail)
        {
            if (_disposed || mail == null)
            {
                return;
            }

            var identity = ComIdentity.Get(mail);
            if (_inlineCompose != null && _inlineMailIdentity == identity)
            {
                return;
            }

            EndInlineEditorSession();

            _inlineMailIdentity = identity;
            _inlineCompose = new ComposeWatcher(mail, GetInlineWordDocument);
            Logger.Info("Inline-Antwort angebunden.");
        }

        /// <summary>
        /// Handed to ComposeWatcher as a callback, so the Word editor is read at each call instead
        /// of once. It yields null after Dispose, when there is no editor, or when the property
        /// throws.
        /// </summary>
        private object GetInlineWordDocument()
        {
            if (_explorer == null)
            {
                return null;
            }

            try
            {
                return _explorer.ActiveInlineResponseWordEditor;
            }
            catch
            {
                return null;
            }
        }

        private void Explorer_InlineResponseClose()
        {
            Logger.Info("Inline-Antwort geschlossen.");
            EndInlineEditorSession();
        }

        /// <summary>
        /// Dispose runs before Closed is raised, so Matches already returns false when the owner
        /// reacts.
        /// </summary>
        private void Explorer_Close()
        {
            Dispose();
            var handler = Closed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void StopSelectionAttach()
        {
            if (_selectionAttachTimer == null) return;
            try
            {
                _selectionAttachTimer.Stop();
                _selectionAttachTimer.Tick -= SelectionAttachTimer_Tick;
                _selectionAttachTimer.Dispose();
            }
            catch
            {
            }
            _selectionAttachTimer = null;
        }

        public void Dispose()
        {
            if (_disposed) return;
            // Set first, so a tick arriving during teardown returns at once.
            _disposed = true;
            StopSelectionAttach();
            EndInlineEditorSession();
            if (_events != null)
            {
                try
                {
                    _events.SelectionChange -= Explorer_SelectionChange;
                    _events.Close -= Explorer_Close;
                    _events.InlineResponse -= Explorer_InlineResponse;
                    _events.InlineResponseClose -= Explorer_InlineResponseClose;
                }
                catch
                {
                }
                _events = null;
            }
            _explorer = null;
        }

        /// <summary>
        /// Clearing the identity as well lets the next EnsureInlineComposeWatcher attach again,
        /// even to the same mail.
        /// </summary>
        private void EndInlineEditorSession()
        {
            if (_inlineCompose != null)
            {
                try { _inlineCompose.Dispose(); } catch { }
            }

            _inlineCompose = null;
            _inlineMailIdentity = 0;
        }
    }
}
