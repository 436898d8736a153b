/*
 * Lists machine configurations, taken as the subfolders of a fixed Rover and a fixed Basis
 * directory, for the machine types the host passes in, and acts on the chosen entry. Each list
 * item carries its machine type in Tag. Delete, Export and Import use that tag to pick the
 * CL_Rover or CL_Base singleton, load the entry by its folder name and then call the operation.
 * Detail and New only raise the DoAktion event for the host to handle. The type list and the
 * preferred selection are kept in fields, so the parameterless Update_List and the visibility
 * handler can rebuild the list with the last values.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using System.IO;


using System.Windows.Media;

using obmeno.Global.Classes;

using aldenor.Language;
using obmeno.Util;
using OBMENO_Explorer_WPF;


namespace obmeno.Machine.UserControls
{
    /// <summary>
    /// Interaktionslogik für UC_Selection.xaml
    /// </summary>
    public partial class UC_Selection : UserControl
    {
        #region public event
        /// <summary>
        /// Raised for Detail and New only; the event data holds just the action, and the chosen
        /// name can be read through Get_SelectedItem.
        /// </summary>
        public event EventHandler<Aktion_UC_Selection> DoAktion;
        #endregion public event

        #region private member

        /// <summary>
        /// Machine types whose folders are listed; their order sets the order of the groups in the
        /// list.
        /// </summary>
        List<eMaschineTyp> m_eMaschineType      = new List<eMaschineTyp>();
        /// <summary>
        /// Name to re-select after a rebuild. It changes only through the constructor or
        /// Update_List, not when the user clicks another item.
        /// </summary>
        string m_csSelectedItem                 = string.Empty;

        /// <summary>
        /// Set by the constructor; Translate, ChangeLanguage and Meldung_anzeigen all rely on it
        /// being initialised.
        /// </summary>
        CL_aldenorLanguageSettings m_clgtcLanguage  = null;
        Translation m_clTranslation             = Translation.Instance;

        /// <summary>
        /// Root folders whose subfolders form the list; the Update_List_ methods create them when
        /// they are missing, so an empty list rather than an exception results.
        /// </summary>
        string m_csRoverPath                    = "C:\\obmeno-pilot-data\\current\\Maschine\\Rover";
        string m_csBasisPath                    = "C:\\obmeno-pilot-data\\current\\Maschine\\Basis";

        /// <summary>
        /// Desktop folder passed to the Transfer dialog as its working directory for both export
        /// and import.
        /// </summary>
        string m_csWorkingDir                   = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

        #endregion

        #region private enums

        /// <summary>
        /// Type stored in each ListBoxItem.Tag and used by the constructor and Update_List; it is
        /// separate from Aktion_UC_Selection.eMaschineTyp.
        /// </summary>
        public enum eMaschineTyp
        {
            Rover  = 0,    // 0
            Basis = 1     // 1                   
        } // enum eMaschineTyp

        /// <summary>
        /// Selects both the translated text and the title style in Meldung_anzeigen.
        /// </summary>
        private enum eMeldung
        {
            Export_Sucessfull   = 0,    // 0
            Export_Fail         = 1,    // 1
            Import_Sucessfull   = 2,    // 2
            Import_Fail         = 3     // 3
        } // enum eMeldung

        #endregion private enum

        #region constructor

        /// <summary>
        /// The list is not filled here. It is built later by the visibility handler or by an
        /// explicit Update_List call.
        /// </summary>
        public UC_Selection(List<eMaschineTyp> _liMaschineTyp, string _csSelectedItem, eAldenorLanguage _eLanguage)
        {
            InitializeComponent();

            // The language object must exist before Translate runs, and InitializeComponent must
            // run first so the buttons Translate writes to exist.
            m_clgtcLanguage = m_clTranslation.Init("Machine", obmeno.Machine.Properties.Resources.gtcOBMENO_Resources_Machine, _eLanguage);
            Translate();

            m_eMaschineType     = _liMaschineTyp;
            m_csSelectedItem    = _csSelectedItem;
        } // UC_Selection
        #endregion

        #region public properties & methodes

        /// <summary>
        /// Changes the language of the shared settings object and refreshes the button captions;
        /// open message boxes are not affected.
        /// </summary>
        public void ChangeLanguage(eAldenorLanguage _eLanguage)
        {
            m_clgtcLanguage.AktLanguage = _eLanguage;
            Translate();
        } // ChangeLanguage
        
        /// <summary>
        /// Rebuilds with the stored types and selection, as done after Delete and Import.
        /// </summary>
        public void Update_List()
        {
            Update_List(m_eMaschineType, m_csSelectedItem);
        } // Update_List

        /// <summary>
        /// Stores both arguments first, so later parameterless rebuilds reuse them. For example,
        /// passing [Basis, Rover] and "M1" lists the Basis folders, then the Rover folders, and
        /// selects the item shown as "M1".
        /// </summary>
        public void Update_List(List<eMaschineTyp> _liMaschineTyp, string _csSelectedItem)
        {
            m_eMaschineType     = _liMaschineTyp;
            m_csSelectedItem    = _csSelectedItem;

            // Clearing the items also clears the current selection, so an unmatched name below
            // leaves nothing selected.
            listBox_Selection.Items.Clear();

            
            // Each entry appends its folders in turn; a type listed twice would add its folders
            // twice.
            foreach (eMaschineTyp oType in m_eMaschineType)
            {
                switch (oType)
                {
                    case eMaschineTyp.Basis:
                        Update_List_Basis();
                        break;
                    case eMaschineTyp.Rover:
                        Update_List_Rover();
                        break;
                } // switch
            }

            // With an empty preferred name the first item is selected; otherwise the first exact,
            // case-sensitive match of the display text is selected.
            if (listBox_Selection.Items.Count > 0)
            {
                if (string.IsNullOrEmpty(m_csSelectedItem))
                    listBox_Selection.SelectedIndex = 0;
                else
                {
                    foreach (ListBoxItem oItem in listBox_Selection.Items)
                    {
                        if (oItem.Content.ToString() == m_csSelectedItem)
                        {
                            oItem.IsSelected = true;
                            break;
                        }
                    } // foreach (ListBoxItem oItem in listBox_Selection.Items)                
                }
            }
        } // Update_List

        /// <summary>
        /// Adds one item per Rover subfolder, showing the folder name and tagged Rover so the
        /// button handlers choose CL_Rover.
        /// </summary>
        private void Update_List_Rover()
        {
            if (!Directory.Exists(m_csRoverPath))
                Directory.CreateDirectory(m_csRoverPath);

            foreach (string csSubDir in Directory.GetDirectories(m_csRoverPath))
            {
                if (!Directory.Exists(csSubDir))
                    Directory.CreateDirectory(csSubDir);

                // A subfolder named "Stab" is kept out of the list.
                if (Path.GetFileName(csSubDir) != "Stab")
                {
                    ListBoxItem oItem = new ListBoxItem();										// erstelle ein neues Listenelement
                    oItem.Content = Path.GetFileName(csSubDir);									// setze den Anzeigetext des Items
                    oItem.Tag = eMaschineTyp.Rover;                                     // setze den Maschinentyp als Tag
                    listBox_Selection.Items.Add(oItem);									// füge das Listenelement zur ListBox hinzu
                }
            } // foreach (string csSubDir in Directory.GetDirectories(m_csRoverPath))
        } // Update_List_Rover

        /// <summary>
        /// Builds the Basis part the same way, tagging items Basis so the handlers choose CL_Base.
        /// </summary>
        private void Update_List_Basis()
        {
            if (!Directory.Exists(m_csBasisPath))
                Directory.CreateDirectory(m_csBasisPath);

            foreach (string csSubDir in Directory.GetDirectories(m_csBasisPath))
            {
                if (!Directory.Exists(csSubDir))
                    Directory.CreateDirectory(csSubDir);

                if (Path.GetFileName(csSubDir) != "") // für die Zukunft
                {
                    ListBoxItem oItem = new ListBoxItem();										// erstelle ein neues Listenelement
                    oItem.Content = Path.GetFileName(csSubDir);									// setze den Anzeigetext des Items
                    oItem.Tag = eMaschineTyp.Basis;                                     // setze den Maschinentyp als Tag
                    listBox_Selection.Items.Add(oItem);									// füge das Listenelement zur ListBox hinzu
                }
            } // foreach (string csSubDir in Directory.GetDirectories(m_csBasisPath))
        } // Update_List_Basis
        #endregion

        #region [Aktion]
        /// <summary>
        /// Refreshes from disk on every visibility change, showing or hiding, so folders changed
        /// elsewhere appear when the control is shown again.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Update_List(m_eMaschineType, m_csSelectedItem);
        } // UserControl_IsVisibleChanged

        /// <summary>
        /// Does nothing without a selection; there is no confirmation step before the entry is
        /// deleted.
        /// </summary>
        private void btn_Delete_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item    = listBox_Selection.SelectedItem as ListBoxItem;
            if (item == null)
                return;
            // The Tag set in Update_List_Rover or Update_List_Basis decides which singleton
            // handles the entry.
            eMaschineTyp oMaschinenTyp = (eMaschineTyp)item.Tag;
            string csSelectedItem = (string)item.Content;

            switch (oMaschinenTyp)
            {
                case eMaschineTyp.Rover:
                    CL_Rover oRover = CL_Rover.Instance;
                    // Load must come first, since Delete acts on whatever entry the singleton
                    // currently holds.
                    oRover.Load(csSelectedItem);
                    oRover.Delete();
                    // The stored selection is kept; if it named the deleted entry, nothing is
                    // selected after the rebuild.
                    Update_List();
                    break;
                case eMaschineTyp.Basis:
                    CL_Base oBase = CL_Base.Instance;
                    oBase.Load(csSelectedItem);
                    oBase.Delete();
                    Update_List();
                    break;
            } // switch
        } // btn_Delete_Click

        private void btn_Detail_Click(object sender, RoutedEventArgs e)
        {
            My_Aktion(Aktion_UC_Selection.eAktion.Detail);
        } // btn_Detail_Click

        private void btn_New_Click(object sender, RoutedEventArgs e)
        {
            My_Aktion(Aktion_UC_Selection.eAktion.New);
        } // btn_New_Click

        /// <summary>
        /// Returns early without a selection, which also guarantees that Get_SelectedItem below
        /// finds an item.
        /// </summary>
        private void btn_Export_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = listBox_Selection.SelectedItem as ListBoxItem;
            if (item == null)
                return;
            eMaschineTyp oMaschinenTyp = (eMaschineTyp)item.Tag;
            // Pre-fills the dialog with the entry name, so the suggested file is, for example,
            // "M1.zip" for entry "M1".
            string csSelectedItem = Get_SelectedItem;
            string csFilter = "OBMENO-Exportdateien (*.zip)" + "|*.zip";

            // Dialog "Laden/Speichern unter"
            Transfer oTransferDlg = new Transfer("Export", OBMENO_Explorer_WPF.DriveType.Path, csSelectedItem, m_csWorkingDir);
            // Save mode; the entry name goes into SaveAs and the zip filter and extension restrict
            // the target file.
            oTransferDlg.LoadSave   = OBMENO_Explorer_WPF.DialogType.Save;     // enthält den Dialog-Typen
            oTransferDlg.SaveAs     = csSelectedItem;									    // enthält den Pfad und Dateinamen 
            oTransferDlg.Filter     = csFilter;                             // der Dateifilter, der angewandt werden soll
            oTransferDlg.DefaultExt = ".zip";                               // Standardendung bei Eingabe ohne Endung (*.* geht nicht!)
            
            oTransferDlg.ShowDialog();
            
            // A cancelled dialog ends the export before any machine data is loaded.
            if ((bool)oTransferDlg.DialogResult == false)                   // keine Dateiangabe -> Abbruch -> raus hier
                return;

            switch (oMaschinenTyp)
            {
                case eMaschineTyp.Rover:
                    CL_Rover oRover = CL_Rover.Instance;
                    // Loads the entry by name, then exports it to the path and name the dialog
                    // returned; the Boolean result picks the success or failure message.
                    oRover.Load(csSelectedItem);

                    if (oRover.Export(oTransferDlg.FileComplete, oTransferDlg.SaveAs))
                    {
                        Meldung_anzeigen(eMeldung.Export_Sucessfull);
                    } // if (oRover.Export(oTransferDlg.FileComplete, oTransferDlg.SaveAs))
                    else
                    {
                        Meldung_anzeigen(eMeldung.Export_Fail);
                    } // else if (oRover.Export(oTransferDlg.FileComplete, oTransferDlg.SaveAs))
                    break;
                case eMaschineTyp.Basis:
                    CL_Base oBase = CL_Base.Instance;
                    oBase.Load(csSelectedItem);

                    if (oBase.Export(oTransferDlg.FileComplete, oTransferDlg.SaveAs))
                    {
                        Meldung_anzeigen(eMeldung.Export_Sucessfull);
                    } // if (oBase.Export(oTransferDlg.FileComplete, oTransferDlg.SaveAs))
                    else
                    {
                        Meldung_anzeigen(eMeldung.Export_Fail);
                    } // else if (oBase.Export(oTransferDlg.FileComplete, oTransferDlg.SaveAs))
                    break;
            } // switch

        } // btn_Export_Click

        /// <summary>
        /// Opens the dialog in Load mode for a zip file and imports it under the file name without
        /// its extension.
        /// </summary>
        private void btn_Import_Click(object sender, RoutedEventArgs e)
        {
            string csFilter = "OBMENO-Importdateien (*.zip)" + "|*.zip";

            // Dialog "Laden/Speichern unter"
            Transfer oTransferDlg = new Transfer("Import", OBMENO_Explorer_WPF.DriveType.Path, "", m_csWorkingDir);
            oTransferDlg.LoadSave   = OBMENO_Explorer_WPF.DialogType.Load;     // enthält den Dialog-Typen

            oTransferDlg.Filter = csFilter;                            // der Dateifilter, der angewandt werden soll
            oTransferDlg.DefaultExt = ".zip";                               // Standardendung bei Eingabe ohne Endung (*.* geht nicht!)

            oTransferDlg.ShowDialog();

            // For example, "C:\\x\\M2.zip" gives the import name "M2".
            string csImportName = Path.GetFileNameWithoutExtension(oTransferDlg.SaveAs);

            if ((bool)oTransferDlg.DialogResult == false)                   // keine Dateiangabe -> Abbruch -> raus hier
                return;

            // Runs once per listed type, so with both Rover and Basis in the list the same archive
            // is imported into both and two messages appear.
            foreach (eMaschineTyp oType in m_eMaschineType)
            {
                switch (oType)
                {
                    case eMaschineTyp.Rover:
                        csImportName                            = Path.GetFileNameWithoutExtension(oTransferDlg.SaveAs);
                        CL_Rover oRover = CL_Rover.Instance;

                        if (oRover.Import(oTransferDlg.FileComplete, csImportName))
                        {
                            Meldung_anzeigen(eMeldung.Import_Sucessfull); 
                        }// if (oRover.Import(oTransferDlg.FileComplete, csImportName))
                        else
                        {
                            Meldung_anzeigen(eMeldung.Import_Fail);
                        } // else if (oRover.Import(oTransferDlg.FileComplete, csImportName))
                        break;
                    case eMaschineTyp.Basis:
                        csImportName                            = Path.GetFileNameWithoutExtension(oTransferDlg.SaveAs);
                        CL_Base oBase = CL_Base.Instance;

                        if (oBase.Import(oTransferDlg.FileComplete, csImportName))
                        {
                            Meldung_anzeigen(eMeldung.Import_Sucessfull);
                        } // if (oBase.Import(oTransferDlg.FileComplete, csImportName))
                        else
                        {
                            Meldung_anzeigen(eMeldung.Import_Fail);
                        } // else if (oBase.Import(oTransferDlg.FileComplete, csImportName))
                        break;
                } // switch
            }

            // Rebuilds after the import so a new folder appears without waiting for a visibility
            // change.
            Update_List();
        } // btn_Import_Click

        /// <summary>
        /// The null check skips raising when no handler is attached.
        /// </summary>
        private void My_Aktion(Aktion_UC_Selection.eAktion _eAktion)
        {
            if (DoAktion != null)
                DoAktion(this, new Aktion_UC_Selection(_eAktion));
        } // My_Aktion
        #endregion

        #region public properties
        /// <summary>
        /// Requires a selected ListBoxItem, because it reads the item's content without a check.
        /// </summary>
        public string Get_SelectedItem
        {
            get 
            {
                ListBoxItem item    = listBox_Selection.SelectedItem as ListBoxItem;
                return item.Content.ToString();
            }
        } // Get_SelectedItem
        #endregion

        #region private methods
        /// <summary>
        /// Sets the five button captions from the current language; called at construction and by
        /// ChangeLanguage.
        /// </summary>
        private void Translate()
        {
            btn_Delete.Content      = m_clgtcLanguage.Translate("ID_UC_Selection_Delete",    "ID_UC_Selection_Delete");
            btn_Detail.Content      = m_clgtcLanguage.Translate("ID_UC_Selection_Detail",    "ID_UC_Selection_Detail");
            btn_New.Content         = m_clgtcLanguage.Translate("ID_UC_Selection_New",       "ID_UC_Selection_New");
            btn_Import.Content      = m_clgtcLanguage.Translate("ID_UC_Selection_Import",    "ID_UC_Selection_Import");
            btn_Export.Content      = m_clgtcLanguage.Translate("ID_UC_Selection_Export",    "ID_UC_Selection_Export");
        } // Translate



        /// <summary>
        /// Shows one modal message for an export or import result and waits until it is closed.
        /// </summary>
        private void Meldung_anzeigen(eMeldung _eMeldung)
        {
            string csMeldung                = string.Empty;
            OBMENOMessageBoxen.MsgTitle eTitel = OBMENOMessageBoxen.MsgTitle.Information;

            // Success cases use an Information title and failure cases an Error title; the
            // defaults above are replaced by every case.
            switch (_eMeldung)
            {
                case eMeldung.Export_Sucessfull:
                    csMeldung   = m_clgtcLanguage.Translate("ID_UC_Selection_Export_Success", "ID_UC_Selection_Export_Success");
                    eTitel      = OBMENOMessageBoxen.MsgTitle.Information;
                    break;
                case eMeldung.Export_Fail:
                    csMeldung   = m_clgtcLanguage.Translate("ID_UC_Selection_Export_Fail",    "ID_UC_Selection_Export_Fail");
                    eTitel      = OBMENOMessageBoxen.MsgTitle.Error;
                    break;
                case eMeldung.Import_Sucessfull:
                    csMeldung   = m_clgtcLanguage.Translate("ID_UC_Selection_Import_Success", "ID_UC_Selection_Import_Success");
                    eTitel      = OBMENOMessageBoxen.MsgTitle.Information;
                    break;
                case eMeldung.Import_Fail:
                    csMeldung   = m_clgtcLanguage.Translate("ID_UC_Selection_Import_Fail",    "ID_UC_Selection_Import_Fail");
                    eTitel      = OBMENOMessageBoxen.MsgTitle.Error;
                    break;
            }

            // The caption language follows the current setting, so a language change also affects
            // later messages.
            OBMENOMessageBoxen.ObmenoMessageBox oMsgBox = new OBMENOMessageBoxen.ObmenoMessageBox( eTitel                                                   // Titelzeile
                                                                                     , OBMENOMessageBoxen.ButLayout.Ok                                  // Button-Layout
                                                                                     , csMeldung // Meldungstext
                                                                                     , new System.Drawing.Point(0, 0)                                // Position der Dialog-Box.
                                                                                     , new System.Drawing.Size(720, 560)                             // Größe der Dialog-Box
                                                                                     , m_clgtcLanguage.AktLanguage.ToString());                      // GUI-Sprache

            // The finally block disposes the box even if ShowDialog throws.
            try
            {
                oMsgBox.ShowDialog();
            } // try
            finally
            {
                if (oMsgBox != null)
                    oMsgBox.Dispose();
            } // finally
        } // Meldung_anzeigen
        #endregion
    } // public partial class UC_Selection : UserControl
} // namespace obmeno.Machine.UserControls
