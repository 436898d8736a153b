/*
 * Stand-in für den Einstelldialog des NTRIP-Korrekturdatendienstes (ein eigenes Programm):
 * zeigt die Zugangsdaten (Caster, Port, Mountpoint, Benutzer, Passwort) zur Verbindung des Rovers
 * und speichert sie je Verbindung in NTRIP_<Verbindung>.txt im Anwendungsdatenordner.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace OBMENO_Korrekturdaten
{
    public static class Kommunikation
    {
        public enum Verbindungsart { TCP, UDP }
    }

    /// <summary>
    /// Keeps the five access fields per program and connection as one text line each, in the order
    /// of m_Felder.
    /// </summary>
    public static class NTRIP
    {
        private static readonly string[] m_Felder = { "Caster", "Port", "Mountpoint", "Benutzer", "Passwort" };

        public static void Parameter(string _Programm, Point _Position, string _LaenderCode)
        {
            // Without a connection name the file is NTRIP_TCP_.txt.
            Parameter(_Programm, _Position, _LaenderCode, Kommunikation.Verbindungsart.TCP, string.Empty);
        }

        public static void Parameter(string _Programm, Point _Position, string _LaenderCode, Kommunikation.Verbindungsart _Art, string _Verbindung)
        {
            // Splitting on invalid file-name characters and joining the pieces removes them, so
            // connection COM3:1 becomes NTRIP_TCP_COM31.txt, in a folder per program under the
            // roaming application data folder.
            string _Datei = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _Programm,
                "NTRIP_" + string.Concat((_Art + "_" + _Verbindung).Split(Path.GetInvalidFileNameChars())) + ".txt");
            // If the file is missing or short, the remaining boxes start empty; extra lines are
            // ignored.
            string[] _Werte = File.Exists(_Datei) ? File.ReadAllLines(_Datei) : new string[0];
            using (Form _f = new Form { Text = "NTRIP " + _Art + " " + _Verbindung, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(400, 230) })
            {
                TextBox[] _Boxen = new TextBox[m_Felder.Length];
                for (int i = 0; i < m_Felder.Length; i++)
                {
                    _f.Controls.Add(new Label { Text = m_Felder[i], Location = new Point(10, 12 + i * 32), Width = 100 });
                    _Boxen[i] = new TextBox { Location = new Point(120, 10 + i * 32), Width = 260, Text = i < _Werte.Length ? _Werte[i] : string.Empty };
                    _f.Controls.Add(_Boxen[i]);
                }
                Button _Ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(120, 180) };
                _f.Controls.Add(_Ok);
                _f.AcceptButton = _Ok;
                // Closing without OK discards the edits and writes nothing.
                if (_f.ShowDialog() != DialogResult.OK) return;
                // Creates the program folder on the first save; an existing folder is left as it
                // is.
                Directory.CreateDirectory(Path.GetDirectoryName(_Datei));
                // Lines are written in field order, so the next read fills each box by its index.
                File.WriteAllLines(_Datei, Array.ConvertAll(_Boxen, b => b.Text));
            }
        }
    }
}
