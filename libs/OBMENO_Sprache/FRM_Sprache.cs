using System.Drawing;
using System.IO;
using System.Windows.Forms;
using aldenor.Language;

namespace OBMENO_Sprache
{
    /// <summary>
    /// Ein Land der Sprachauswahl. Die Flagge ist ein leerer Platzhalter.
    /// </summary>
    public class Land
    {
        public Land(string _Code, eAldenorLanguage _Sprache)
        {
            Code = _Code;
            Sprache = _Sprache;
            Bild_64 = new Bitmap(64, 64);
        }

        public string Code { get; private set; }
        public eAldenorLanguage Sprache { get; private set; }
        public Image Bild_64 { get; private set; }
    }

    /// <summary>
    /// Spracheinstellung eines Programms: das aktuelle Land nach Ländercode und die Texte seiner Sprachressource.
    /// </summary>
    public class FRM_Sprache
    {
        public static readonly Land[] Laender = { new Land("de-DE", eAldenorLanguage.Deutsch), new Land("en-GB", eAldenorLanguage.English) };

        public FRM_Sprache()
        {
            aktuellesLand = Laender[0];
        }

        public Land aktuellesLand { get; private set; }
        public string DLLName { get; set; }
        public Stream ResourceStream { get; set; }

        public string Code
        {
            get { return aktuellesLand.Code; }
            set
            {
                foreach (Land _l in Laender)
                    if (_l.Code == value) aktuellesLand = _l;
            }
        }

        /// <summary>
        /// Die Sprachtabelle der Ressource ist verschlüsselt und wird nicht gelesen: liefert die ID.
        /// </summary>
        public string UebersetzeText(string _ID)
        {
            return _ID;
        }
    }

    /// <summary>
    /// Flaggenauswahl: ein Knopf je Land; neueLaendereinstellung ist das gewählte (sonst das bisherige) Land.
    /// </summary>
    public class FRM_Flaggen : Form
    {
        public enum Bildformate { w_64 }

        public FRM_Flaggen(FRM_Sprache _Sprache, bool _Modal, Point _Position, Bildformate _Format)
        {
            neueLaendereinstellung = _Sprache.aktuellesLand;
            StartPosition = FormStartPosition.Manual;
            Location = _Position;
            FlowLayoutPanel _Feld = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (Land _l in FRM_Sprache.Laender)
            {
                Land _Land = _l;
                Button _b = new Button { Image = _l.Bild_64, Text = _l.Code, TextImageRelation = TextImageRelation.ImageAboveText, Size = new Size(80, 90) };
                _b.Click += (s, e) => { neueLaendereinstellung = _Land; DialogResult = DialogResult.OK; };
                _Feld.Controls.Add(_b);
            }
            ClientSize = new Size(FRM_Sprache.Laender.Length * 86, 96);
            Controls.Add(_Feld);
        }

        public Land neueLaendereinstellung { get; private set; }
    }
}
