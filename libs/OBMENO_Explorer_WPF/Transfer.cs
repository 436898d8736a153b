/*
 * Wraps the Microsoft.Win32 file dialogs for import and export. The caller sets LoadSave, Filter,
 * DefaultExt and the suggested name, then calls ShowDialog. When it returns true, FileComplete and
 * SaveAs hold the result, split differently for each mode.
 */
using System.IO;
using Microsoft.Win32;

namespace OBMENO_Explorer_WPF
{
    public enum DriveType { Path }

    public enum DialogType { Load, Save }

    /// <summary>
    /// Dateiauswahl für Export (Save) und Import (Load).
    /// Save: FileComplete ist der gewählte Ordner, SaveAs der Name ohne Endung.
    /// Load: FileComplete ist die gewählte Datei, SaveAs ihr Dateiname.
    /// </summary>
    public class Transfer
    {
        private readonly string m_Titel;
        private readonly string m_Verzeichnis;

        public Transfer(string _Titel, DriveType _Laufwerk, string _Name, string _Verzeichnis)
        {
            m_Titel = _Titel;
            SaveAs = _Name;
            m_Verzeichnis = _Verzeichnis;
        }

        public DialogType LoadSave { get; set; }
        public string SaveAs { get; set; }
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public string FileComplete { get; private set; }
        public bool? DialogResult { get; private set; }

        public bool? ShowDialog()
        {
            FileDialog _Dlg = LoadSave == DialogType.Save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            _Dlg.Title = m_Titel;
            _Dlg.Filter = Filter;
            _Dlg.DefaultExt = DefaultExt;
            _Dlg.FileName = SaveAs;
            // A start folder that does not exist is skipped, and the dialog opens at its own
            // default location.
            if (Directory.Exists(m_Verzeichnis)) _Dlg.InitialDirectory = m_Verzeichnis;
            DialogResult = _Dlg.ShowDialog();
            // After a cancel, FileComplete and SaveAs keep their earlier values.
            if (DialogResult == true)
            {
                // Example: saving Export\Punkte.csv gives FileComplete Export and SaveAs Punkte;
                // loading the same file gives the full path and Punkte.csv.
                FileComplete = LoadSave == DialogType.Save ? Path.GetDirectoryName(_Dlg.FileName) : _Dlg.FileName;
                SaveAs = LoadSave == DialogType.Save ? Path.GetFileNameWithoutExtension(_Dlg.FileName) : Path.GetFileName(_Dlg.FileName);
            }
            return DialogResult;
        }
    }
}
