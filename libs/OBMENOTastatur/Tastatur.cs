/*
 * On-screen WinForms keyboards. A base form builds a flow panel with one button per character of a
 * key string, plus backspace, OK and X, under an edit box filled with the target's text. Typing
 * changes only that box. OK copies it into the target TextBox and closes with OK; X closes with
 * Cancel and leaves the target unchanged. Subclasses pick the key set and the number of columns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace OBMENOTastatur
{
    /// <summary>
    /// Bildschirmtastatur: bearbeitet eine Kopie des Textes; OK schreibt ihn in die übergebene TextBox.
    /// </summary>
    public class Tastatur : Form
    {
        private readonly TextBox m_Ziel;
        private readonly TextBox m_Eingabe = new TextBox { Dock = DockStyle.Top, Font = new Font(FontFamily.GenericSansSerif, 20) };

        protected Tastatur(TextBox _Ziel, string _Tasten, int _Spalten)
        {
            m_Ziel = _Ziel;
            m_Eingabe.Text = _Ziel.Text;
            Text = string.Empty;
            StartPosition = FormStartPosition.CenterScreen;
            // The height is one 60-pixel row for the edit box plus the key rows, rounded up.
            // Example: the alpha set has 43 characters + 3 buttons = 46 keys over 11 columns, (46
            // + 10) / 11 = 5 rows, so 360 pixels high and 660 wide.
            ClientSize = new Size(_Spalten * 60, 60 + ((_Tasten.Length + 3 + _Spalten - 1) / _Spalten) * 60);
            FlowLayoutPanel _Feld = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (char _c in _Tasten)
                _Feld.Controls.Add(Taste(_c.ToString(), (s, e) => m_Eingabe.AppendText(((Button)s).Text)));
            _Feld.Controls.Add(Taste("<", (s, e) => { if (m_Eingabe.Text.Length > 0) m_Eingabe.Text = m_Eingabe.Text.Substring(0, m_Eingabe.Text.Length - 1); }));
            // Setting DialogResult on a modal form closes it.
            _Feld.Controls.Add(Taste("OK", (s, e) => { m_Ziel.Text = m_Eingabe.Text; DialogResult = DialogResult.OK; }));
            _Feld.Controls.Add(Taste("X", (s, e) => DialogResult = DialogResult.Cancel));
            Controls.Add(_Feld);
            Controls.Add(m_Eingabe);
        }

        private static Button Taste(string _Text, System.EventHandler _Klick)
        {
            Button _b = new Button { Text = _Text, Size = new Size(54, 54) };
            _b.Click += _Klick;
            return _b;
        }
    }

    public class TastaturAlpha : Tastatur
    {
        public TastaturAlpha(TextBox _Ziel) : base(_Ziel, "1234567890QWERTZUIOPÜASDFGHJKLÖÄYXCVBNM-_. ", 11) { }
    }

    public class TastaturNum : Tastatur
    {
        public TastaturNum(TextBox _Ziel) : this(_Ziel, false) { }

        /// <param name="_NurGanzzahl">ohne Dezimalpunkt und Vorzeichen (z. B. für einen Port)</param>
        public TastaturNum(TextBox _Ziel, bool _NurGanzzahl) : base(_Ziel, _NurGanzzahl ? "7894561230" : "789456123-0.", 3) { }
    }
}
