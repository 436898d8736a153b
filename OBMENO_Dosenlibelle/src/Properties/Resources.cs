using System.Drawing;

namespace OBMENO_Dosenlibelle.Properties
{
    /// <summary>
    /// Bilder der Dosenlibelle. Dosenlibelle2 ist ein leerer Platzhalter (Resources/Dosenlibelle2.png).
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Dosenlibelle2
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("OBMENO_Dosenlibelle.Resources.Dosenlibelle2.png")); }
        }
    }
}
