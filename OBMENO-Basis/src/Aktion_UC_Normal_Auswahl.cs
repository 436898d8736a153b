/*
 * Event arguments holding one OK or Cancel outcome, fixed when constructed and exposed read-only
 * through DoAktion.
 */
namespace RenviVex
{
    using System;

    public class Aktion_UC_Normal_Auswahl : EventArgs
    {
        private eAktion _eAktions;

        public Aktion_UC_Normal_Auswahl(eAktion eAktions)
        {
            this._eAktions = eAktions;
        }

        public eAktion DoAktion
        {
            get
            {
                return this._eAktions;
            }
        }

        public enum eAktion
        {
            OK,
            Cancel
        }
    }
}
