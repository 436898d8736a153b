/*
 * Startup reads the user configuration from XML, writes any error text it reports to the log,
 * turns the stored country code into a language and installs it in the static settings that
 * Translate uses for every caller. SetLanguage replaces the settings object and the language field
 * together, so the two always agree.
 */
using System.Windows;
using aldenor.Language;
using obmeno.Util;

namespace RenviVex
{
    /// <summary>
    /// Start des Programms: lädt die Benutzereinstellungen und stellt die Sprache ein.
    /// </summary>
    public partial class App : Application
    {
        public static CL_aldenorLanguageSettings m_cl_aldenorLanguageSettings = new CL_aldenorLanguageSettings();
        public static eAldenorLanguage m_eAldenorLanguage = eAldenorLanguage.Deutsch;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string csFehler = string.Empty;
            CL_RenviVex_Global.m_clUserConfig = CL_UserConfig.DeserializeXML(CL_RenviVex_Global.m_csUserConfigPath, ref csFehler);
            if (!string.IsNullOrEmpty(csFehler))
                Logger.writeToLogFile(csFehler);
            OBMENO_Sprache.FRM_Sprache clSprache = new OBMENO_Sprache.FRM_Sprache();
            // If the code matches no entry, FRM_Sprache keeps its first country, and that
            // country's language is used.
            clSprache.Code = CL_RenviVex_Global.m_clUserConfig.LänderCode;
            SetLanguage(clSprache.aktuellesLand.Sprache);
        }

        internal static void SetLanguage(eAldenorLanguage eLanguage)
        {
            m_cl_aldenorLanguageSettings = new CL_aldenorLanguageSettings(eLanguage);
            m_eAldenorLanguage = eLanguage;
        }

        internal static string Translate(string csID)
        {
            // The ID is also passed as the default text, so the ID itself comes back whenever the
            // settings give no other text.
            return m_cl_aldenorLanguageSettings.Translate(csID, csID);
        }
    }
}
