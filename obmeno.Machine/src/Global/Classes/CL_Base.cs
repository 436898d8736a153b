/*
 * Holds the settings of one machine base (name, folder, APC value, connection and creation time)
 * and stores each base as a Basis.xml file in its own folder under a fixed root. Load and Save go
 * through Cl_XmlSerDeser. Import unzips an archive and re-saves the Basis.xml it finds under a new
 * name. Export saves a renamed clone into a temporary folder and zips that folder. Delete moves
 * the base folder into a parallel "deleted" tree instead of removing it. Cl_Connection wraps a
 * Cl_Connection_Data record and copies it field by field in Clone, which CL_Base.Clone and Load
 * use so a copied base does not share its source's connection object.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Windows.Controls;

using obmeno.Global.Classes;
using obmeno.Util;
using gtc.Tools;


namespace obmeno.Global.Classes
{
    public class CL_Base : I_CL_Base
    {
        #region MemberVariables
        /// <summary>
        /// Prefix for exchange archives. Export names files "Basis_&lt;name&gt;.zip", and Import
        /// strips it from the requested name and accepts only archives whose file name starts with
        /// it.
        /// </summary>
        private string m_csIndikatorImExport = "Basis_";
        #endregion MemberVariables

        /// <summary>
        /// Shared instance; the public constructor still allows further independent instances.
        /// </summary>
        public static readonly CL_Base Instance = new CL_Base();

        /// <summary>
        /// Erzeugt eine valide Instanz von CL_Base
        /// </summary>
        public CL_Base()
        {
            // With the empty default name, Save writes Basis.xml straight into the root folder.
            // APC starts at 0.06 and Created at construction time, and Load and Clone overwrite
            // Created afterwards.
            Name = string.Empty;
            Path = DefaultPath;
            APC = .06;
            Connection = new Cl_Connection();
            Created = DateTime.Now;
        }

        /// <summary>
        /// Erzeugt eine valide Instanz von CL_Base
        /// </summary>
        public CL_Base NewBase()
        {
            return new CL_Base();
        }

        public void Load(string _Name)
        {
            // Reads <root>/<_Name>/Basis.xml; when that file is missing, this instance is left
            // unchanged.
            CL_Base _l = Load_Basis(System.IO.Path.Combine(DefaultPath, _Name, DefaultNameXML));
            if (_l == null) return;
            Name = _l.Name;
            Path = _l.Path;
            APC = _l.APC;
            Connection = _l.Connection.Clone();
            Created = _l.Created;
        }

        private CL_Base Load_Basis(string _FilePath)
        {
            // Null tells the caller that no file exists at the given path.
            if (File.Exists(_FilePath))
                return Cl_XmlSerDeser<CL_Base>.DeserializeXMLFile(_FilePath);
            else
                return null;
        }

        public bool Save()
        {
            // The target folder is derived from Name, so a base saved under a new Name lands in a
            // new folder.
            return Save(System.IO.Path.Combine(DefaultPath, Name, DefaultNameXML));
        }
        private bool Save(string _FilePath)
        {  
            try
            {
                // Creates the folder on first save. Path is set to that folder before serializing,
                // so the written XML already records its own location, which Delete later moves.
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(_FilePath))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_FilePath));
                Path = System.IO.Path.GetDirectoryName(_FilePath);
                Cl_XmlSerDeser<CL_Base>.SerializeXmlFile(_FilePath, this);
                return true;
            }
            catch (Exception)
            {
                // Any IO or serialization error is reported only as false.
                return false;
            }
        }

        public CL_Base Clone()
        {
            CL_Base _new = new CL_Base();
            _new.Name = Name;
            _new.Path = Path;
            _new.APC = APC;
            // Deep copy of the connection; the other members are values or strings.
            _new.Connection = Connection.Clone();
            _new.Created = Created;
            return _new;
        }

        public bool Exist(string _Name)
        {
            // Existence is judged by the folder alone, so an empty folder with that name also
            // counts.
            return Directory.Exists(System.IO.Path.Combine(DefaultPath, _Name));
        }

        public void Delete()
        {
            // Maps the base folder into the parallel tree by replacing every "current" in the
            // path, e.g. ...\current\Maschine\Basis\Nord becomes ...\deleted\Maschine\Basis\Nord.
            string _Path = Path.Replace("current", "deleted");
            if (Directory.Exists(_Path))
            {
                // An earlier deleted copy with the same name is kept; the new one gets a timestamp
                // suffix in yyyy-MM-dd_HH-mm-ss form.
                _Path = _Path + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            }

            if (!Directory.Exists(Directory.GetParent(_Path).FullName)) Directory.CreateDirectory(Directory.GetParent(_Path).FullName);
            // Path must point at an existing folder, as set by Save or Load; Directory.Move throws
            // otherwise.
            Directory.Move(Path, _Path);
        }

        private bool Check_Import(string _ZIPPath, ref string _Name)
        {
            if (_Name.StartsWith(m_csIndikatorImExport)) _Name = _Name.Replace(m_csIndikatorImExport, string.Empty);
            if (System.IO.Path.GetExtension(_ZIPPath) == ".zip" && System.IO.Path.GetFileNameWithoutExtension(_ZIPPath).StartsWith(m_csIndikatorImExport) && !Directory.Exists(System.IO.Path.Combine(DefaultPath, _Name)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Import(string _ZIPPath, string _Name)
        {
            // Replace removes every occurrence of the prefix, e.g. "Basis_Nord" becomes "Nord".
            if (_Name.StartsWith(m_csIndikatorImExport)) _Name = _Name.Replace(m_csIndikatorImExport, string.Empty);
            try
            {
                // Proceeds only for a lower-case ".zip" extension, a file name beginning with the
                // prefix and a target name that has no folder yet. Otherwise it returns false
                // without touching the disk.
                if (System.IO.Path.GetExtension(_ZIPPath) == ".zip" && System.IO.Path.GetFileNameWithoutExtension(_ZIPPath).StartsWith(m_csIndikatorImExport) && !Directory.Exists(System.IO.Path.Combine(DefaultPath, _Name)))
                {
                    // The temporary folder sits under the parent of the root folder and is cleared
                    // first, so files left from an earlier import are not picked up.
                    string _TempDir = System.IO.Path.Combine(Directory.GetParent(DefaultPath).FullName, "ImportTemp");
                    if (Directory.Exists(_TempDir)) Directory.Delete(_TempDir, true);
                    CL_ZipUtils.UnZipFiles(_ZIPPath, _TempDir, string.Empty, false);
                    // Only files one level below the extracted root are searched; the first
                    // Basis.xml found wins and everything else is ignored.
                    foreach (string subDir in Directory.GetDirectories(_TempDir))
                    {
                        foreach (string file in Directory.GetFiles(subDir))
                        {
                            if (System.IO.Path.GetFileName(file) == DefaultNameXML)
                            {
                                CL_Base _Neu = Load_Basis(file);
                                // Renaming before Save makes the copy land in <root>/<_Name> and
                                // sets its Path there.
                                _Neu.Name = _Name;
                                bool _Gespeichert = _Neu.Save();
                                Directory.Delete(_TempDir, true);
                                return _Gespeichert;
                            }
                        }
                    }
                }
                // Reached when the archive is rejected or no first-level folder holds a Basis.xml.
                return false;
            }
            catch
            {
                return false;
            }
        }

        private bool Check_Export(string _ZIPPath)
        {
            if (File.Exists(_ZIPPath))
                return false;
            else
                return true;
        }

        public bool Export(string _ZIPPath, string _ExportName)
        {
            try
            {
                // Example: _ExportName "Nord" and folder D give D\Basis_Nord.zip. An existing file
                // is never overwritten.
                string _ZipDatei = System.IO.Path.Combine(_ZIPPath, m_csIndikatorImExport + _ExportName + ".zip");
                if (File.Exists(_ZipDatei)) return false;
                string _TempDir = System.IO.Path.Combine(Directory.GetParent(DefaultPath).FullName, "ExportTemp");
                if (Directory.Exists(_TempDir)) Directory.Delete(_TempDir, true);
                // Works on a clone because the private Save sets Path to the temporary folder,
                // which must not leak into this instance.
                CL_Base _Export = Clone();
                _Export.Name = _ExportName;
                if (!_Export.Save(System.IO.Path.Combine(_TempDir, _ExportName, DefaultNameXML))) return false;

                // Zips the folder that holds the single Basis.xml, then removes the temporary
                // tree.
                CL_ZipUtils.ZipFiles(System.IO.Path.Combine(_TempDir, _ExportName), _ZipDatei, "");
                Directory.Delete(_TempDir, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Modify(CL_Rover _OldRover, CL_Rover _NewRover)
        {

        }

        #region Getter Setter

        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public double APC { get; set; }
        public Cl_Connection Connection { get; set; }
        #endregion Getter Setter

        #region internal Default
        private string DefaultPath
        {
            get { return "C:\\obmeno-pilot-data\\current\\Maschine\\Basis"; }
        }

        private string DefaultNameXML
        {
            get { return "Basis.xml"; }
        }



        internal int DefaultBaudRate
        {
            get { return 115200; }
        }
        #endregion internal Default


    }

    public class Cl_Connection
    {
        /// <summary>
        /// The four-argument constructor maps its shared parameters only for ConnSerial (port and
        /// baud) and ConnTcp (address and port).
        /// </summary>
        public enum ConnectionMode
        { 
            ConnSerial,
            ConnTcp,
            ConnFile,
            None,
            Simulator
        }

        public Cl_Connection_Data ConnectionData { get; set; }

        public Cl_Connection()
        {
            // Starts from the Cl_Connection_Data defaults; the other constructors chain here and
            // then overwrite fields.
            ConnectionData = new Cl_Connection_Data();
        }

        public Cl_Connection(ConnectionMode mode, string ip, int port, string comport, int baud)
            : this(mode, ip, port, comport, baud, false)
        {
        }

        public Cl_Connection(ConnectionMode mode, string IP_COM, int PORT_BAUD)
            : this(mode, IP_COM, PORT_BAUD, false)
        {
        }

        public Cl_Connection(ConnectionMode mode, string ip, int port, string comport, int baud, bool Korrekturdaten)
            : this()
        {
            ConnectionData.connMode = mode;
            ConnectionData.ipAddress = ip;
            ConnectionData.ipPort = port;
            ConnectionData.comPort = comport;
            ConnectionData.baudrate = baud;
            ConnectionData.corrDataService = Korrekturdaten;
        }

        public Cl_Connection(ConnectionMode mode, string IP_COM, int PORT_BAUD, bool Korrekturdaten)
            : this()
        {
            ConnectionData.connMode = mode;
            ConnectionData.corrDataService = Korrekturdaten;
            // IP_COM and PORT_BAUD are read as COM port and baud rate for ConnSerial and as IP
            // address and port for ConnTcp. For any other mode both are ignored and the defaults
            // stay.
            switch (ConnectionData.connMode)
            {
                case ConnectionMode.ConnSerial:
                    ConnectionData.comPort = IP_COM;
                    ConnectionData.baudrate = PORT_BAUD;
                    break;
                case ConnectionMode.ConnTcp:
                    ConnectionData.ipAddress = IP_COM;
                    ConnectionData.ipPort = PORT_BAUD;
                    break;
                default:
                    break;
            }
        }

        public Cl_Connection Clone()
        {
            // Copies through the six-argument constructor, so the clone gets its own
            // Cl_Connection_Data with equal field values.
            return new Cl_Connection(ConnectionData.connMode, ConnectionData.ipAddress, ConnectionData.ipPort, ConnectionData.comPort, ConnectionData.baudrate, ConnectionData.corrDataService);
        }
    }

    public class Cl_Connection_Data
    {
        #region Sensor Verbindung
        public Cl_Connection.ConnectionMode connMode  { get; set; }
        public string ipAddress   { get; set; }
        public int    ipPort   { get; set; }
        public string comPort   { get; set; }
        public int    baudrate   { get; set; }
        #endregion Sensor Verbindung

        public bool   corrDataService { get; set; }

        public Cl_Connection_Data()
        {
            // Defaults are no mode, an empty address, port 0 and 115200 baud, the same value as
            // CL_Base.DefaultBaudRate.
            connMode = Cl_Connection.ConnectionMode.None;
            ipAddress = string.Empty;
            ipPort = 0;
            comPort = string.Empty;
            baudrate = 115200;
            corrDataService = false;
        }

        public Cl_Connection_Data(Cl_Connection.ConnectionMode mode, string ip, int port, string comport, int baud, bool Korrekturdaten)
        {
            connMode = mode;
            ipAddress = ip;
            ipPort = port;
            comPort = comport;
            baudrate = baud;
            corrDataService = Korrekturdaten;
        }

        public Cl_Connection_Data Clone()
        {
            return new Cl_Connection_Data(connMode, ipAddress, ipPort, comPort, baudrate, corrDataService);
        }
    }
}
