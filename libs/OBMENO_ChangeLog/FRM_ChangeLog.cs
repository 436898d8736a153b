/*
 * Read-only window that shows ChangeLog.txt from the application's base directory, or a notice if
 * the file is missing. The file is read once, while the form is being built.
 */
using System.Windows.Forms;

namespace OBMENO_ChangeLog
{
    /// <summary>
    /// Zeigt die Datei ChangeLog.txt neben dem Programm (oder einen Hinweis, dass sie fehlt).
    /// </summary>
    public class FRM_ChangeLog : Form
    {
        public FRM_ChangeLog(string _LaenderCode)
        {
            // The base directory is used instead of the current directory, so the lookup does not
            // depend on where the program was started.
            string _Datei = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ChangeLog.txt");
            Text = "ChangeLog";
            StartPosition = FormStartPosition.CenterScreen;
            Size = new System.Drawing.Size(720, 560);
            Controls.Add(new TextBox
            {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill,
                Text = System.IO.File.Exists(_Datei) ? System.IO.File.ReadAllText(_Datei) : "ChangeLog.txt fehlt."
            });
        }
    }
}
