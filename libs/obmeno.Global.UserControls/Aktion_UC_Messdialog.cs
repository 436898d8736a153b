/*
 * Event data for the measurement dialog's DoAktion event, telling whether the measurement finished
 * or was cancelled; the value is set once at construction and only read afterwards.
 */
using System;

namespace obmeno.Global.UserControls
{
    public class Aktion_UC_Messdialog : EventArgs
    {
        public enum eAktion
        {
            Finish  = 0,    // 0
            Cancel  = 1     // 1
        } // enum eAktion

        private eAktion _eAktions;
        public Aktion_UC_Messdialog(eAktion eAktions)
        {
            _eAktions = eAktions;
        } // Aktion_UC_Messdialog

        public eAktion DoAktion
        {
            get { return _eAktions; }
        } // DoAktion
    } // class Aktion_UC_Messdialog
}
