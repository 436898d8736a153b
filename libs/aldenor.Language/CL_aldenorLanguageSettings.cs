namespace aldenor.Language
{
    /// <summary>
    /// Sprachen der Programme. Alle deutschen Schreibweisen der Aufrufer sind der eine Wert Deutsch.
    /// </summary>
    public enum eAldenorLanguage
    {
        Auto,
        Deutsch,
        English
    }

    /// <summary>
    /// Übersetzungseinstellungen einer Sprache. Die Sprachtabellen liegen verschlüsselt in den
    /// Ressourcen und werden nicht gelesen: Translate liefert den Vorgabetext (oder die ID).
    /// </summary>
    public class CL_aldenorLanguageSettings
    {
        public CL_aldenorLanguageSettings() : this(eAldenorLanguage.Auto) { }

        public CL_aldenorLanguageSettings(eAldenorLanguage _eLanguage)
        {
            AktLanguage = _eLanguage;
        }

        public eAldenorLanguage AktLanguage { get; set; }

        public string Translate(string _ID, string _Default)
        {
            return _Default ?? _ID;
        }
    }
}
