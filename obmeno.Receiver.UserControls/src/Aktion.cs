/*
 * Event data for the Konfig control's DoAktion event, telling whether the user confirmed with Ok
 * or cancelled; it is set once at construction.
 */
using System;

namespace obmeno.Receiver.UserControls
{
    public class Aktion : EventArgs
    {
        public enum eAktion
        {
            Ok      = 0,    // 0
            Cancel  = 1     // 1
        } // enum eAktion

        private eAktion _eAktions;
        public Aktion(eAktion eAktions)
        {
            _eAktions = eAktions;
        } // Aktion

        public eAktion DoAktion
        {
            get { return _eAktions; }
        } // DoAktion
    } // class Aktion
}
