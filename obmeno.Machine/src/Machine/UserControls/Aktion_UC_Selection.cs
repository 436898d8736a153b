/*
 * Carries the action a user picked in the selection control as event data: the constructor stores
 * an eAktion value, which the read-only DoAktion property returns, and UC_Selection raises it for
 * its Detail and New buttons.
 */
using System;


namespace obmeno.Machine.UserControls
{
    #region WPF GUI

    public class Aktion_UC_Selection : EventArgs
    {
        #region public enum
        public enum eAktion
        {
            Detail  = 0,    // 0
            New     = 1     // 1
        } // enum eAktion

        public enum eMaschineTyp
        {
            Rover   = 0,    // 0
            Basis   = 1     // 1
        } // enum eMaschineTyp
        #endregion

        private eAktion _eAktions;
        public Aktion_UC_Selection(eAktion eAktions)
        {
            _eAktions = eAktions;
        } // Aktion_UC_Selection


        public eAktion DoAktion
        {
            get 
            { 
                return _eAktions; 
            }
        } // DoAktion
    } // class Aktion_UC_Selection
    #endregion
}
