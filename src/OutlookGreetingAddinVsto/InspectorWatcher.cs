/*
 * Follows one Outlook item window and attaches a ComposeWatcher to its unsent mail. ProcessNow
 * runs on creation and on each activation. When the window's item is not yet available as a
 * MailItem, it retries on a timer until the mail appears or the retry limit is reached. A mail
 * whose COM identity matches the current watcher keeps that watcher. On close the watcher disposes
 * itself and then raises Closed for its owner.
 */
using System;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookGreetingAddinVsto
{
    internal sealed partial class InspectorWatcher : IDisposable
    {
        private const int AttachRetryIntervalMs = 150;
        /// <summary>
        /// With 150 ms between attempts, 40 attempts give up after roughly 6 seconds.
        /// </summary>
        private const int AttachRetryLimit = 40;

        private Outlook.Inspector _inspector;
        private Outlook.InspectorEvents_10_Event _events;
        private ComposeWatcher _compose;
        private long _mailIdentity;
        private Timer _attachRetryTimer;
        private int _attachRetryCount;
        private bool _disposed;

        internal event EventHandler Closed;

        internal InspectorWatcher(Outlook.Inspector inspector)
        {
            _inspector = inspector;
            _events = inspector;
            _events.Activate += Inspector_Activate;
            _events.Close += Inspector_Close;
        }

        internal bool Matches(Outlook.Inspector inspector)
        {
            return !_disposed && ReferenceEquals(_inspector, inspector);
        }

        /// <summary>
        /// Once a ComposeWatcher exists, it is processed and any pending retry is stopped.
        /// Otherwise a retry is started.
        /// </summary>
        internal void ProcessNow()
        {
            EnsureComposeWatcher();
            if (_compose != null)
            {
                _compose.ProcessNow();
                StopAttachRetry();
            }
            else
            {
                StartAttachRetry();
            }
        }

        /// <summary>
        /// A running timer is left alone, so repeated activations do not reset the attempt count.
        /// </summary>
        private void StartAttachRetry()
        {
            if (_disposed || _attachRetryTimer != null) return;
            _attachRetryCount = 0;
            _attachRetryTimer = new Timer { Interval = AttachRetryIntervalMs };
            _attachRetryTimer.Tick += AttachRetryTimer_Tick;
            _attachRetryTimer.Start();
        }

        /// <summary>
        /// Each tick tries to attach once. The first success processes the mail and stops the
        /// timer, and the 40th failed attempt logs and stops it.
        /// </summary>
        private void AttachRetryTimer_Tick(object sender, EventArgs e)
        {
            if (_disposed)
            {
                StopAttachRetry();
                return;
            }

            _attachRetryCount++;
            EnsureComposeWatcher();

            if (_compose != null)
            {
                _compose.ProcessNow();
                StopAttachRetry();
                return;
            }

            if (_attachRetryCount >= AttachRetryLimit)
            {
                Logger.Info("Inspector konnte während der Initialisierung noch keinem MailItem zugeordnet werden.");
                StopAttachRetry();
            }
        }

        private void StopAttachRetry()
        {
            if (_attachRetryTimer == null) return;
            try
            {
                _attachRetryTimer.Stop();
                _attachRetryTimer.Tick -= AttachRetryTimer_Tick;
                _attachRetryTimer.Dispose();
            }
            catch
            {
            }
            _attachRetryTimer = null;
        }

        private void EnsureComposeWatcher()
        {
            if (_disposed || _inspector == null)
            {
                return;
            }

            try
            {
                // An item that is not a MailItem leaves the window unattached while any retry
                // keeps running.
                var mail = _inspector.CurrentItem as Outlook.MailItem;
                if (mail == null)
                {
                    return;
                }

                // Sent mail is never attached. If reading Sent throws, the item is treated as
                // unsent and attaching continues.
                try
                {
                    if (mail.Sent)
                    {
                        return;
                    }
                }
                catch
                {
                }

                // The old watcher is disposed and the identity reset before a new one is created,
                // so there is at most one ComposeWatcher per window.
                var identity = ComIdentity.Get(mail);
                if (_compose != null && _mailIdentity == identity)
                {
                    return;
                }

                DisposeComposeWatcher();
                _mailIdentity = identity;
                _compose = new ComposeWatcher(mail, GetWordDocument);
                Logger.Info("Mail-Inspector angebunden.");
            }
            catch (Exception ex)
            {
                Logger.Error("Mail-Inspector konnte noch nicht initialisiert werden.", ex);
            }
        }

        /// <summary>
        /// Passed to ComposeWatcher as a callback. It yields null after Dispose, when the item is
        /// not edited with Word, or when reading the editor throws.
        /// </summary>
        private object GetWordDocument()
        {
            if (_inspector == null)
            {
                return null;
            }

            try
            {
                if (!_inspector.IsWordMail())
                {
                    return null;
                }

                return _inspector.WordEditor;
            }
            catch
            {
                return null;
            }
        }

        private void Inspector_Activate()
        {
            ProcessNow();
        }

        /// <summary>
        /// Disposing before raising Closed means the owner sees a watcher that no longer matches
        /// any inspector.
        /// </summary>
        private void Inspector_Close()
        {
            Dispose();
            var handler = Closed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            // Set first, so a tick arriving during teardown returns at once.
            _disposed = true;
            StopAttachRetry();
            DisposeComposeWatcher();
            if (_events != null)
            {
                try
                {
                    _events.Activate -= Inspector_Activate;
                    _events.Close -= Inspector_Close;
                }
                catch
                {
                }
                _events = null;
            }
            _inspector = null;
        }

        /// <summary>
        /// Resetting the identity to 0 makes the next EnsureComposeWatcher attach anew, even to the
        /// same mail.
        /// </summary>
        private void DisposeComposeWatcher()
        {
            if (_compose != null)
            {
                try { _compose.Dispose(); } catch { }
            }
            _compose = null;
            _mailIdentity = 0;
        }
    }
}
