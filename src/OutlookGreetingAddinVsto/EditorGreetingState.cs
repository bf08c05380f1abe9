/*
 * Remembers, for one editor, which recipient address a greeting was last handled for, the text the
 * add-in inserted for it, and whether that text belongs to the add-in. TrackAutomaticGreeting and
 * TrackExistingGreeting both mark the address as handled, but only the first one sets ownership
 * and keeps the text.
 */
using System;

namespace OutlookGreetingAddinVsto
{
    internal sealed class EditorGreetingState
    {
        private string _lastAutomaticAddress;
        private string _lastAutomaticGreeting;
        private bool _ownsLastGreeting;

        internal EditorMode Mode { get; set; }

        internal bool HasTrackedGreeting => !string.IsNullOrEmpty(_lastAutomaticAddress);

        internal bool OwnsLastGreeting => _ownsLastGreeting;

        internal string LastAutomaticGreeting => _lastAutomaticGreeting;

        internal bool IsHandledFor(string address)
        {
            return !string.IsNullOrEmpty(_lastAutomaticAddress)
                && string.Equals(_lastAutomaticAddress, address, StringComparison.OrdinalIgnoreCase);
        }

        internal void TrackAutomaticGreeting(string address, string greeting)
        {
            _lastAutomaticAddress = address;
            _lastAutomaticGreeting = greeting;
            _ownsLastGreeting = true;
        }

        /// <summary>
        /// Tracks an address whose greeting text was already present.
        /// That text is not owned.
        /// </summary>
        internal void TrackExistingGreeting(string address)
        {
            _lastAutomaticAddress = address;
            _lastAutomaticGreeting = null;
            _ownsLastGreeting = false;
        }

        /// <summary>
        /// Resets all three fields, so HasTrackedGreeting and OwnsLastGreeting both become false.
        /// </summary>
        internal void ClearTrackedGreeting()
        {
            _lastAutomaticAddress = null;
            _lastAutomaticGreeting = null;
            _ownsLastGreeting = false;
        }
    }
}
