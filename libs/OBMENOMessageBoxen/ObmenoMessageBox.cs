/*
 * WinForms dialogs. A message box takes its title from the MsgTitle name and has a single button,
 * OK or Nein depending on the layout, and reports the choice through that button's DialogResult. A
 * borderless, topmost progress note shows itself as soon as it is built and, when given a number
 * of seconds, hides again afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OBMENOMessageBoxen
{
    public enum MsgTitle
    {
        Information,
        Warning,
        Error
    }

    public enum ButLayout
    {
        Ok,
        MsgButNoButNo
    }

    /// <summary>
    /// Meldungsfenster mit Titel, Text und den Knöpfen des Layouts.
    /// </summary>
    public class ObmenoMessageBox : Form
    {
        public ObmenoMessageBox(MsgTitle _Titel, ButLayout _Layout, string _Text, Point _Position, Size _Groesse)
        {
            Text = _Titel.ToString();
            // An empty point, (0,0), centres the box on the screen; any other point places it
            // exactly there.
            StartPosition = _Position.IsEmpty ? FormStartPosition.CenterScreen : FormStartPosition.Manual;
            Location = _Position;
            Size = _Groesse;
            Button _Knopf = new Button { Dock = DockStyle.Bottom, Height = 60 };
            if (_Layout == ButLayout.Ok)
            {
                _Knopf.Text = "OK";
                _Knopf.DialogResult = DialogResult.OK;
            }
            else
            {
                // Every layout other than Ok, including MsgButNoButNo, gets this one Nein button,
                // which returns DialogResult.No.
                _Knopf.Text = "Nein";
                _Knopf.DialogResult = DialogResult.No;
            }
            // The label is added before the button. WinForms docks the last-added control first,
            // so the bottom button takes its 60 pixels and the fill label gets the rest.
            Controls.Add(new Label { Text = _Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Controls.Add(_Knopf);
            // Enter presses the single button.
            AcceptButton = _Knopf;
        }

        public ObmenoMessageBox(MsgTitle _Titel, ButLayout _Layout, string _Text, Point _Position, Size _Groesse, string _Sprache)
            : this(_Titel, _Layout, _Text, _Position, _Groesse)
        {
        }
    }

    /// <summary>
    /// Hinweis während eines laufenden Vorgangs; zeigt sich sofort, mit Sekunden schließt er sich danach selbst.
    /// </summary>
    public class Vorgang_Dialog : Form
    {
        private readonly Timer m_Timer = new Timer();

        public Vorgang_Dialog(string _Text)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(500, 120);
            TopMost = true;
            Controls.Add(new Label { Text = _Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            // Show is non-modal and is called from the constructor, so the note appears on
            // creation while the caller keeps working.
            Show();
        }

        public Vorgang_Dialog(string _Text, int _Sec) : this(_Text)
        {
            // Example: _Sec = 3 gives 3000 ms. The tick stops the timer before hiding, so the form
            // hides only once.
            m_Timer.Interval = _Sec * 1000;
            m_Timer.Tick += (s, e) => { m_Timer.Stop(); Hide(); };
            m_Timer.Start();
        }
    }
}
