/*
 * Holds the user's settings (last COM port, locale code, position folders, license-server flag)
 * and stores them as an XML file through XmlSerializer. The constructor's defaults also serve as
 * the fallback whenever loading fails. Save writes the shared instance in
 * CL_RenviVex_Global.m_clUserConfig to DefaultPath and shows the error text as a warning if
 * writing fails. DeserializeXML never throws: it reports problems only through its errorMessage
 * argument.
 */
using System;

namespace RenviVex
{
    public class CL_UserConfig
    {
        public string Title { get; set; }
        public DateTime Created { get; set; }
        public string LastComPort { get; set; }
        public string LänderCode { get; set; }
        public string PositionenVerzeichnis { get; set; }
        public string PositionenDeletedVerzeichnis { get; set; }
        public Boolean LizenzServer { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. The values set here remain in any
        /// property that a loaded file leaves out.
        /// </summary>
        public CL_UserConfig()
        {
            Title = "LastWorkConfig";
            Created = DateTime.Now;
            LastComPort = string.Empty;
            LänderCode = "de-DE";
            PositionenVerzeichnis= @"C:\obmeno-pilot-data\OBMENO-Basis\Positionen\";
            PositionenDeletedVerzeichnis = @"C:\obmeno-pilot-data\OBMENO-Basis\Positionen_Deleted\";
            LizenzServer = true;
         }

        public void Save()
        {
            string cs = string.Empty;
            // Saves the global instance rather than this one, so calling Save on any other
            // instance still writes the global settings.
            if (!CL_RenviVex_Global.m_clUserConfig.SerializeXML(CL_RenviVex_Global.m_clUserConfig.DefaultPath, ref cs))
                MainWindow.Meldung_anzeigen(cs, OBMENOMessageBoxen.MsgTitle.Warning);
        }

        /// <summary>
        /// A blank file name returns false without setting errorMessage. On an exception, the
        /// message holds the outer text plus only the first inner exception's message.
        /// </summary>
        public Boolean SerializeXML(string csFileName, ref string errorMessage)
        {
            Boolean blJa = false;
            if (string.IsNullOrWhiteSpace(csFileName))
                return blJa;

            System.IO.TextWriter writer = null;
            try
            {
                // StreamWriter creates the file or overwrites an existing one. A missing folder
                // makes it throw, which the catch below turns into a message.
                writer = new System.IO.StreamWriter(csFileName);
                System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(CL_UserConfig));
                x.Serialize(writer, this);

                blJa = true;
            }

            catch (Exception ex)
            {
                string csMel = "Outer Exception in CL_UserConfig.SerializeXML:\r\n" + ex.Message;
                if (ex.InnerException != null)
                {
                    csMel = csMel + "\n" + ex.InnerException.Message;
                }
                errorMessage = csMel;
            }
            finally
            {
                // Runs after both success and failure, so the file handle is released even when
                // serialization throws.
                if (writer != null)
                    writer.Close();
            }

            return blJa;
        }

        /// <summary>
        /// Clears errorMessage first. A blank or missing file returns the defaults with an empty
        /// message; a read failure returns the defaults with a filled message.
        /// </summary>
        public static CL_UserConfig DeserializeXML(string csFileName, ref string errorMessage)
        {
            CL_UserConfig clR = new CL_UserConfig();
            errorMessage = string.Empty;
            if (string.IsNullOrWhiteSpace(csFileName) || !System.IO.File.Exists(csFileName))
            {
                return clR;
            }
            try
            {
                System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(CL_UserConfig));
                System.IO.FileStream fs = new System.IO.FileStream(csFileName, System.IO.FileMode.Open);

                try
                {
                    // If Deserialize throws, clR keeps the default instance created above.
                    clR = (CL_UserConfig)xmlSer.Deserialize(fs);
                    fs.Close();
                    return clR;
                }
                catch (Exception e)
                {
                    string csMel = "Outer Exception in CL_UserConfig-Deserialisierung \r\n" + e.Message;
                    // Walks the whole inner-exception chain, so nested XML errors such as the
                    // failing element are all reported.
                    for (Exception ex = e.InnerException; ex != null; ex = ex.InnerException)
                    {
                        csMel = csMel + "\r\n" + ex.Message;
                    }
                    errorMessage = "UserConfig is empty because of:\n" + csMel;
                    if (fs != null) fs.Close();
                    return clR;
                }
            }
            catch (Exception e)
            {
                string csMel = "Outer Exception in Cl_UserConfig-Deserialisierung \r\n" + e.Message;
                for (Exception ex = e.InnerException; ex != null; ex = ex.InnerException)
                {
                    csMel = csMel + "\r\n" + ex.Message;
                }
                errorMessage = "UserConfig is empty because of:\n" + csMel;
                return clR;
            }
        }
        internal string DefaultPath { get { return @"C:\obmeno-pilot-data\OBMENO-Basis\UserConfig.xml"; } }
    }
}
