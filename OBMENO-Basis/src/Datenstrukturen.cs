/*
 * Internal enumerations for the display mode and the set mode; the eAnzeige comments give each
 * value's number.
 */
namespace RenviVex
{
    #region Aufzählungen

    internal enum eAnzeige
    {
        Normal,                                         // 0
        Einmessen,                                      // 1
    }

    // Setz-Modus
    internal enum eSetzenMode
    {
        None,
        Aktuell,
        Bekannt,
        Manuell
    }


    #endregion
}
