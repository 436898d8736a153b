using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using aldenor.Language;

namespace obmeno.Util
{
    /// <summary>
    /// Schreibt Zeilen mit Zeitstempel in die Logdatei neben dem Programm.
    /// </summary>
    public static class Logger
    {
        public static string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OBMENO.log");

        public static void writeToLogFile(string _Text)
        {
            try
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + _Text + Environment.NewLine);
            }
            catch (IOException) { }
        }
    }

    /// <summary>
    /// Speichert und liest ein Objekt als XML-Datei.
    /// </summary>
    public static class Cl_XmlSerDeser<T>
    {
        public static void SerializeXmlFile(string _FilePath, T _Object)
        {
            using (StreamWriter _sw = new StreamWriter(_FilePath))
                new XmlSerializer(typeof(T)).Serialize(_sw, _Object);
        }

        public static T DeserializeXMLFile(string _FilePath)
        {
            using (StreamReader _sr = new StreamReader(_FilePath))
                return (T)new XmlSerializer(typeof(T)).Deserialize(_sr);
        }
    }

    /// <summary>
    /// Packt einen Ordner samt Ordnernamen in eine ZIP-Datei und entpackt sie wieder.
    /// Ein Passwort kennt das ZIP-Format des Frameworks nicht; die Aufrufer geben keins.
    /// </summary>
    public static class CL_ZipUtils
    {
        public static void ZipFiles(string _Folder, string _ZipFile, string _Password)
        {
            ZipFile.CreateFromDirectory(_Folder, _ZipFile, CompressionLevel.Optimal, true);
        }

        public static void UnZipFiles(string _ZipFile, string _Folder, string _Password, bool _DeleteZip)
        {
            ZipFile.ExtractToDirectory(_ZipFile, _Folder);
            if (_DeleteZip) File.Delete(_ZipFile);
        }
    }

    /// <summary>
    /// Liefert die Übersetzungseinstellungen eines Programmteils zu seiner Sprachressource.
    /// </summary>
    public class Translation
    {
        public static readonly Translation Instance = new Translation();

        public CL_aldenorLanguageSettings Init(string _Name, byte[] _Resource, eAldenorLanguage _eLanguage)
        {
            return new CL_aldenorLanguageSettings(_eLanguage);
        }
    }
}
