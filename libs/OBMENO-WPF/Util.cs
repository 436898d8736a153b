/*
 * Converts a GDI+ image for WPF by encoding it as PNG into a memory stream and decoding that
 * stream with a BitmapImage.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace obmeno.WPF
{
    public static class Util
    {
        /// <summary>
        /// Wandelt ein System.Drawing-Bild über einen PNG-Strom in eine WPF-ImageSource.
        /// </summary>
        public static ImageSource Convert_DrawingImage_To_ImageSource(System.Drawing.Image _Bild)
        {
            MemoryStream _ms = new MemoryStream();
            _Bild.Save(_ms, System.Drawing.Imaging.ImageFormat.Png);
            // The stream is rewound after Save, because otherwise the decoder would start at the
            // end and find no data.
            _ms.Position = 0;
            BitmapImage _bi = new BitmapImage();
            _bi.BeginInit();
            // OnLoad decodes the whole image during EndInit.
            _bi.CacheOption = BitmapCacheOption.OnLoad;
            _bi.StreamSource = _ms;
            _bi.EndInit();
            return _bi;
        }
    }
}
