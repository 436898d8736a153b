/*
 * Stores a rover configuration (name, folder, APC value, simulator flag, connection) as a
 * Rover.xml file in its own folder under a fixed root, and loads, copies, archives, imports and
 * exports it. Load and Save build the path root\Name\Rover.xml, and Save also rewrites Path to
 * that folder, which Delete later moves. Import and Export pass data through temporary folders
 * next to the root and through zip archives whose file names start with "Rover_".
 */
using System;
using System.IO;
using obmeno.Util;
namespace obmeno.Global.Classes
{
    public class CL_Rover : I_CL_Rover

    {
        #region Attribute        
        /// <summary>
        /// Prefix that marks rover archives: Export puts it in front of the zip name, and Import
        /// strips it from the name and requires it on the zip file.
        /// </summary>
        private String m_csIndikatorImExport = "Rover_";
        #endregion

        #region Propertys
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
        public String Name { get; set; }
        public string Path { get; set; }
        public double APC { get; set; }
        public bool IsSimulator { get; set; }
        public Cl_Connection Connection { get; set; }

        #endregion

        #region Default/Shared Values
        /// <summary>
        /// A new rover starts with an empty name, with Path set to the shared root rather than to a
        /// rover folder, and with Created stamped with the local time.
        /// </summary>
        public CL_Rover()
        {
            this.Name = String.Empty;
            this.Path = this.DefaultPath;
            this.APC = 0.0;
            this.Connection = new Cl_Connection();
            this.IsSimulator = false;
            this.Created = DateTime.Now;
  
        }
        public static readonly CL_Rover Instance = new CL_Rover();
        public string DefaultPath
        {
            get
            {
                return @"C:\obmeno-pilot-data\current\Maschine\Rover";


            }
        }

        private string DefaultNameXML
        {
            get
            {
                return "Rover.xml";
            }
        }

        internal int DefaultBaudRate
        {
            get
            {
                return 115200;
            }
        }
        #endregion

        #region Public Methods
        public CL_Rover NewRover()
        {
            return new CL_Rover();
        }
        /// <summary>
        /// Reads root\_Name\Rover.xml into a temporary object and copies its values over this one;
        /// when the file is missing, nothing changes.
        /// </summary>
        public void Load(string _Name)
        {
            CL_Rover _Tmp = Load_Rover(System.IO.Path.Combine(this.DefaultPath, _Name, this.DefaultNameXML));
            if (_Tmp == null) return;
            this.Name = _Tmp.Name;
            this.Path = _Tmp.Path;
            this.APC = _Tmp.APC;
            // Connection is taken through Clone() rather than by reference to the deserialized
            // object.
            this.Connection = _Tmp.Connection.Clone();
            this.IsSimulator = _Tmp.IsSimulator;
            this.Created = _Tmp.Created;
        }

        private CL_Rover Load_Rover(string _FilePath)
        {
            if (File.Exists(_FilePath))
                return Cl_XmlSerDeser<CL_Rover>.DeserializeXMLFile(_FilePath); 
            else
                return null;
        }

        public bool Save()
        {
            return Save(System.IO.Path.Combine(this.DefaultPath, this.Name, this.DefaultNameXML));
        }

        /// <summary>
        /// Creates the target folder if needed and sets Path to it before serializing, so the
        /// stored Path names the folder the file lives in; any exception yields false.
        /// </summary>
        private bool Save(string _FilePath)
        {
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_FilePath));
                this.Path = System.IO.Path.GetDirectoryName(_FilePath);
                Cl_XmlSerDeser<CL_Rover>.SerializeXmlFile(_FilePath, this);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Builds a fresh rover and copies each value, taking Connection through its own Clone().
        /// </summary>
        public CL_Rover Clone()
        {
            CL_Rover _New = new CL_Rover();
            _New.Name = this.Name;
            _New.Path = this.Path;
            _New.APC = this.APC;
            _New.Connection = this.Connection.Clone();
            _New.IsSimulator = this.IsSimulator;
            _New.Created = Created;
            return _New;
        }

        /// <summary>
        /// True only if a folder named _Name exists under the root; the Rover.xml inside is not
        /// checked.
        /// </summary>
        public bool Exist(string _Name)
        {
            return System.IO.Directory.Exists(System.IO.Path.Combine(DefaultPath, _Name));            
        }
        /// <summary>
        /// Archives rather than removes: it swaps "current" for "deleted" in Path, so
        /// ...\current\Maschine\Rover\R1 becomes ...\deleted\Maschine\Rover\R1.
        /// </summary>
        public void Delete()
        {
            string _DeletePath = Path.Replace("current", "deleted");

            // An earlier archive with the same name keeps its place, and the new one gets a suffix
            // in the form _yyyy-MM-dd_HH-mm-ss.
            if (System.IO.Directory.Exists(_DeletePath))
            {
                _DeletePath += "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            }

            // Directory.Move needs the target's parent to exist, so the parent is created first.
            if (!System.IO.Directory.Exists(System.IO.Directory.GetParent(_DeletePath).FullName))
                System.IO.Directory.CreateDirectory(System.IO.Directory.GetParent(_DeletePath).FullName);

            System.IO.Directory.Move(Path, _DeletePath);
        }

        private bool Check_Import(String _ZIPPath, ref String _Name)
        {
            if (_Name.StartsWith(m_csIndikatorImExport))
                _Name = _Name.Replace(m_csIndikatorImExport, String.Empty);

            if ( System.IO.Path.GetExtension(_ZIPPath) == ".zip" && System.IO.Path.GetFileNameWithoutExtension(_ZIPPath).StartsWith(m_csIndikatorImExport) && !System.IO.Directory.Exists(System.IO.Path.Combine(DefaultPath, _Name)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Accepts only a .zip file whose name starts with "Rover_", and only if no rover folder
        /// with the target name exists; for example, the name "Rover_R1" becomes "R1" and needs
        /// root\R1 to be absent.
        /// </summary>
        public bool Import(String _ZIPPath, String _Name)
        {
            if (_Name.StartsWith(m_csIndikatorImExport))
                _Name = _Name.Replace(m_csIndikatorImExport, String.Empty);

            try
            {
                if (System.IO.Path.GetExtension(_ZIPPath) == ".zip" && System.IO.Path.GetFileNameWithoutExtension(_ZIPPath).StartsWith(m_csIndikatorImExport) && !System.IO.Directory.Exists(System.IO.Path.Combine(DefaultPath, _Name)))
                {
                    // The temp folder sits beside the root (...\current\Maschine\ImportTemp) and
                    // is cleared first so leftovers from an earlier run are not searched.
                    string _TempImportPath = System.IO.Path.Combine(System.IO.Directory.GetParent(DefaultPath).FullName, "ImportTemp");
                    if (System.IO.Directory.Exists(_TempImportPath))
                        System.IO.Directory.Delete(_TempImportPath, true);

                    CL_ZipUtils.UnZipFiles(_ZIPPath, _TempImportPath, String.Empty, false);

                    // Only files directly inside first-level subfolders are checked; the first
                    // Rover.xml found is saved under the new name through Save(), which writes
                    // root\_Name\Rover.xml.
                    foreach (string _Folder in Directory.GetDirectories(_TempImportPath))
                    {
                        foreach (string _File in Directory.GetFiles(_Folder))
                        {
                            if (System.IO.Path.GetFileName(_File) == DefaultNameXML)
                            {
                                CL_Rover _Import = Load_Rover(_File);
                                _Import.Name = _Name;
                                bool _Gespeichert = _Import.Save();
                                System.IO.Directory.Delete(_TempImportPath, true);
                                return _Gespeichert;
                            }
                        }
                    }

                }
                // Reached when the checks fail or when no Rover.xml was found in the archive.
                return false;
            }
            catch
            {
                return false;
            }
        }

        private bool Check_Export(String _ZIPPath)
        {
            if (File.Exists(_ZIPPath))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Writes _ZIPPath\Rover_&lt;_ExportName&gt;.zip, and returns false without touching that
        /// file if it already exists.
        /// </summary>
        public bool Export(String _ZIPPath, String _ExportName)
        {
            try
            {
                string _ZipDatei = System.IO.Path.Combine(_ZIPPath, m_csIndikatorImExport + _ExportName + ".zip");
                if (File.Exists(_ZipDatei))
                    return false;


                // Same cleanup pattern as Import, using an ExportTemp folder beside the root.
                string _TempExportPath = System.IO.Path.Combine(System.IO.Directory.GetParent(DefaultPath).FullName, "ExportTemp");
                if (Directory.Exists(_TempExportPath))
                    System.IO.Directory.Delete(_TempExportPath, true);

                // A renamed clone is saved so that this rover's Name and Path stay as they are;
                // the private Save overload points the clone's Path at the temp folder.
                CL_Rover _Export = this.Clone();
                _Export.Name = _ExportName;

                if (!_Export.Save(System.IO.Path.Combine(_TempExportPath, _ExportName, DefaultNameXML)))
                    return false;

                // Zips the folder that holds the exported Rover.xml, then removes the temporary
                // copy.
                CL_ZipUtils.ZipFiles(System.IO.Path.Combine(_TempExportPath, _ExportName), _ZipDatei, "");
                System.IO.Directory.Delete(_TempExportPath, true);

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public void Modify(CL_Rover _OldRover,CL_Rover _NewRover)
        {
        }
        #endregion
    }
}
