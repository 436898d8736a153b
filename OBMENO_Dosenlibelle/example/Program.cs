using System;
using System.Drawing;
using System.Windows.Forms;

namespace obmeno
{
    /// <summary>
    /// Beispiel: zeigt die Dosenlibelle in einem Fenster und setzt jede Sekunde die nächste Neigung.
    /// Ein Klick auf die Libelle schaltet den Zoom um; die neue Größe gilt ab dem nächsten SetBubble.
    /// </summary>
    static class Program
    {
        static readonly double[][] m_Neigungen = { new[] { 0.0, 0.0 }, new[] { 5.0, 0.5 }, new[] { -12.0, 8.0 }, new[] { 3.0, -2.0 } };

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form _Form = new Form { Text = "Dosenlibelle", ClientSize = new Size(240, 260) };
            WF_Dosenlibelle _Libelle = new WF_Dosenlibelle(100, 200) { Location = new Point(20, 20) };
            Label _Anzeige = new Label { Dock = DockStyle.Bottom, Height = 20 };
            _Form.Controls.Add(_Libelle);
            _Form.Controls.Add(_Anzeige);

            int _Index = 0;
            Timer _Timer = new Timer { Interval = 1000 };
            EventHandler _Setzen = (s, e) =>
            {
                double[] _N = m_Neigungen[_Index++ % m_Neigungen.Length];
                _Libelle.SetBubble(_N[0], _N[1]);
                _Anzeige.Text = string.Format("X = {0}  Y = {1}  Größe = {2}", _N[0], _N[1], _Libelle.GetSize());
            };
            _Timer.Tick += _Setzen;
            _Form.Shown += (s, e) => { _Setzen(s, e); _Timer.Start(); };
            Application.Run(_Form);
        }
    }
}
