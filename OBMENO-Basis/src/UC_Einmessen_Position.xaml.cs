/*
 * Wizard page that shows one measured position with its standard deviations and lets the user name
 * it. Clicking the name field opens the alpha keyboard. A name is kept only if it is not empty and
 * the page's parent accepts it through Check_Positionen. The name is then stored on the position
 * held here, which is what GetPos returns, and the wizard's Weiter button is enabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;

namespace RenviVex
{
    /// <summary>
    /// Ergebnis der Messung im Assistenten: zeigt den gemessenen Punkt, lässt ihn benennen und gibt
    /// den OK-Knopf des Assistenten frei, sobald ein Name vergeben ist.
    /// </summary>
    public partial class UC_Einmessen_Position : UserControl
    {
        private Einmessen m_clParentPage = null;
        private Position m_clPos;

        public UC_Einmessen_Position(Einmessen _clParentPage, Position _clPos, eAldenorLanguage _eLanguage)
        {
            InitializeComponent();
            m_clParentPage = _clParentPage;
            m_clPos = _clPos;

            // Formatting with MainWindow.cultInfo makes the decimal separator follow that culture
            // rather than the thread's current culture.
            lbl_X_Value.Content = String.Format(MainWindow.cultInfo, "{0:F9}°", m_clPos.Latitude);
            lbl_Y_Value.Content = String.Format(MainWindow.cultInfo, "{0:F9}°", m_clPos.Longitude);
            lbl_Z_Value.Content = String.Format(MainWindow.cultInfo, "{0:F3} m", m_clPos.Altitude);
            lbl_Std_Lage_Value.Content = String.Format(MainWindow.cultInfo, "{0:F3} m", m_clPos.Std_Lage);
            lbl_Std_Hoehe_Value.Content = String.Format(MainWindow.cultInfo, "{0:F3} m", m_clPos.Std_Hoehe);
            ChangeLanguage(_eLanguage);
        }

        /// <summary>
        /// The texts come from App.Translate, so they follow the language last set with
        /// App.SetLanguage; calling this again after a switch relabels the control.
        /// </summary>
        public void ChangeLanguage(eAldenorLanguage _eLanguage)
        {
            lbl_Name.Content = App.Translate("ID_Name");
            lbl_X.Content = App.Translate("ID_Breite");
            lbl_Y.Content = App.Translate("ID_Länge");
            lbl_Z.Content = App.Translate("ID_Höhe");
            lbl_Std_Lage.Content = App.Translate("ID_Std_Lage");
            lbl_Std_Hoehe.Content = App.Translate("ID_Std_Höhe");
        }

        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {
            // The keyboard starts from the current name; a null name starts as empty text.
            string strPosName = MainWindow.Tastatur_Alpha(m_clPos.Name ?? string.Empty);
            // An empty or rejected name changes nothing here, so the Weiter button keeps its
            // previous state.
            if (String.IsNullOrEmpty(strPosName) || !m_clParentPage.m_clParentPage.Check_Positionen(strPosName))
                return;

            // The name goes onto the stored position, so a later GetPos call returns it with the
            // name set.
            m_clPos.Name = strPosName;
            txt_Name.Content = strPosName;
            m_clParentPage.Set_BTN_Weiter(App.Translate("ID_Weiter"), true);
        }

        internal Position GetPos()
        {
            return m_clPos;
        }
    }
}
