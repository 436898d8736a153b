/*
 * Code-behind for a WPF editor of one CL_Rover. It shows the rover's name, APC value and
 * connection settings and writes each change straight back into that rover object. Update_Rover
 * copies the model into the controls while m_bUpdate is set, so selection handlers fired during
 * that refresh only adjust the layout. Each connection edit replaces Connection with a new
 * Cl_Connection built from the current values plus the changed one. Text and numbers are entered
 * through the TastaturAlpha and TastaturNum dialogs over a temporary WinForms TextBox. The
 * correction-data setup button is passed on to the host through DoAktion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using aldenor.Language;
using obmeno.Global.Classes;
using obmeno.Util;
using OBMENO_COM;
using OBMENOMessageBoxen;
using OBMENOTastatur;
using gtc.Tools;

namespace obmeno.Machine.UserControls
{
    /// <summary>
    /// Interaction logic for UC_Rover.xaml
    /// </summary>
    public partial class UC_Rover : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised via My_Aktion with SetKDD when the correction-data setup button is clicked.
        /// </summary>
        public event EventHandler<Aktion_UC_Rover> DoAktion;

        /// <summary>
        /// The rover being edited. It starts as the shared instance and is replaced by
        /// Update_Rover, so edits go to whichever object was last passed in.
        /// </summary>
        CL_Rover m_clRover = CL_Rover.Instance;
        CL_aldenorLanguageSettings m_clgtcLanguage = null;
        Translation m_clTranslation = Translation.Instance;
        /// <summary>
        /// Invariant culture keeps a point as the decimal separator for both display and parsing.
        /// </summary>
        internal CultureInfo cultInfo = System.Globalization.CultureInfo.InvariantCulture;
        internal NumberStyles NumForm = NumberStyles.Any;
        /// <summary>
        /// True while Update_Rover fills the controls. Selection handlers check it so that a
        /// programmatic selection is not written back as a user edit.
        /// </summary>
        bool m_bUpdate = false;

        public UC_Rover(eAldenorLanguage _eLanguage)
        {
            InitializeComponent();
            // The language object must exist before Translate runs. Both combo lists are filled
            // here so that Update_Rover can later select items from them.
            m_clgtcLanguage = Translation.Instance.Init("Machine", obmeno.Machine.Properties.Resources.gtcOBMENO_Resources_Machine, _eLanguage);
            Translate();
            Get_Connections();
            Get_ComPorts();
        }

        public void ChangeLanguage(eAldenorLanguage _eLanguage)
        {
            // Only the texts are refreshed; combo lists and values stay as they are.
            m_clgtcLanguage.AktLanguage = _eLanguage;
            Translate();
        }

        public void Update_Rover(CL_Rover _Rover)
        {
            m_bUpdate = true;
            m_clRover = _Rover;
            txt_Name.Content = m_clRover.Name;
            txt_APC.Content = Set_APC(m_clRover.APC);
            // Get_ItemByTag returns null when no item matches, for example a COM port no longer
            // listed, and that clears the selection.
            cob_Verbindung.SelectedItem = Get_ItemByTag(cob_Verbindung, m_clRover.Connection.ConnectionData.connMode);
            txt_IPAdresse.Content = m_clRover.Connection.ConnectionData.ipAddress;
            txt_IPPort.Content = m_clRover.Connection.ConnectionData.ipPort;
            cob_Serialport.SelectedItem = Get_ItemByTag(cob_Serialport, m_clRover.Connection.ConnectionData.comPort);
            cob_BaudRate.SelectedItem = Get_ItemByTag(cob_BaudRate, m_clRover.Connection.ConnectionData.baudrate);
            // The correction-data handler derives the flag from the selected item's Tag, not from
            // this index.
            cbo_Korrekturdaten.SelectedIndex = m_clRover.Connection.ConnectionData.corrDataService ? 1 : 0;
            m_bUpdate = false;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // An empty name marks a rover still being created, so name and APC are editable
                // and the mode defaults to serial. A named rover keeps both fields locked.
                if (string.IsNullOrEmpty(m_clRover.Name))
                {
                    txt_Name.IsEnabled = true;
                    txt_APC.IsEnabled = true;
                    m_clRover.Connection.ConnectionData.connMode = Cl_Connection.ConnectionMode.ConnSerial;
                }
                else
                {
                    txt_Name.IsEnabled = false;
                    txt_APC.IsEnabled = false;
                }
                // Refreshes the controls from the model each time the control is shown.
                Update_Rover(m_clRover);
            }
        }

        private void Get_Connections()
        {
            cob_Verbindung.Items.Clear();
            // Lists every mode except ConnFile and drops the "Conn" prefix from the label, so
            // ConnSerial shows "Serial" and ConnTcp shows "Tcp". None gets an item without text,
            // which shows as blank.
            foreach (Cl_Connection.ConnectionMode mode in Enum.GetValues(typeof(Cl_Connection.ConnectionMode)))
            {
                ComboBoxItem item = new ComboBoxItem();
                if (mode == Cl_Connection.ConnectionMode.ConnFile) continue;
                item.Tag = mode;
                if(mode != Cl_Connection.ConnectionMode.None)
                { 
                    item.Content = mode.ToString().Replace("Conn", string.Empty);
                }
                cob_Verbindung.Items.Add(item);
            }
        }

        private void Get_ComPorts()
        {
            cob_Serialport.Items.Clear();
            OBMENO_COM.OBMENO_COM obmenoCom = new OBMENO_COM.OBMENO_COM();
            obmenoCom.Liste();
            foreach (KeyValuePair<string, string> item in obmenoCom.Liste())
            {
                // Each key/value pair is shown as "key: value". The key is kept as Tag because
                // comPort stores it and Update_Rover matches against it.
                cob_Serialport.Items.Add(new ComboBoxItem() { Content = item.Key + ": " + item.Value, Tag = item.Key });
            }
        }

        private ComboBoxItem Get_ItemByTag(ComboBox _box, object Tag)
        {
            foreach (ComboBoxItem item in _box.Items)
            {
                // Tags and the search value are compared as strings, so an enum mode, an int baud
                // rate and a string port all match on their text form.
                if (item.Tag.ToString() == Tag.ToString())
                {
                    return item;
                }
            }
            return null; 
        }

        public CL_Rover Get_CL_Rover
        {
            get
            {
                return m_clRover;
            }
        }

        #region Eingabe
        
        #region Name
        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {
            Logger.writeToLogFile("00");
            // Eingabe_Alpha returns the old name on cancel, so a cancel, an unchanged name and an
            // empty entry all leave the rover as it is.
            string newName = Eingabe_Alpha(m_clRover.Name);
            Logger.writeToLogFile("10");
            if (newName == m_clRover.Name || string.IsNullOrEmpty(newName)) return;
            // A name that is already taken shows an error and then reopens the input through a
            // recursive call. This repeats until a free name is entered or the dialog is
            // cancelled.
            if (m_clRover.Exist(newName))
            {
                using (ObmenoMessageBox msg = new ObmenoMessageBox(MsgTitle.Error, ButLayout.MsgButNoButNo, String.Format(gtc.Tools.CL_gtcString.DefLinesCrLf(m_clgtcLanguage.Translate("WARN_ExistiertSchon", "{0} bereits vorhanden. Bitte anderen Name eingeben")), m_clgtcLanguage.Translate("Glossar_Rover", "Rover")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), m_clgtcLanguage.AktLanguage.ToString()))
                {
                    msg.ShowDialog();
                    txt_Name_Click(this, e);
                } 
            }
            else
            {
                m_clRover.Name = newName;
                txt_Name.Content = m_clRover.Name;
            }
        }
        #endregion Name

        #region APC
        private void txt_APC_Click(object sender, RoutedEventArgs e)
        {
            // Eingabe_Num returns the old value on cancel or unparsable input, so this comparison
            // covers those cases too.
            double newAPC = Eingabe_Num(m_clRover.APC);
            if (newAPC == m_clRover.APC) return;
            m_clRover.APC = newAPC;
            txt_APC.Content = Set_APC(m_clRover.APC);
        }
        #endregion APC

        #region Connection
        private void cob_Verbindung_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cl_Connection.ConnectionMode mode = (Cl_Connection.ConnectionMode)((sender as ComboBox).SelectedItem as ComboBoxItem).Tag;
            // Heights are set before the m_bUpdate check, so the rows follow the mode even during
            // Update_Rover. Serial shows the COM rows, TCP the IP rows and None hides all three;
            // Simulator leaves the heights as they were.
            switch (mode)
            {
                case Cl_Connection.ConnectionMode.ConnSerial:
                    Com.Height = new GridLength(120);
                    IP.Height = new GridLength(0);
                    Korrekutdatendienst.Height = new GridLength(60);
                    break;
                case Cl_Connection.ConnectionMode.ConnTcp:
                    Com.Height = new GridLength(0);
                    IP.Height = new GridLength(120);
                    Korrekutdatendienst.Height = new GridLength(60);
                    break;
                case Cl_Connection.ConnectionMode.None:
                    Com.Height = new GridLength(0);
                    IP.Height = new GridLength(0);
                    Korrekutdatendienst.Height = new GridLength(0);
                    break;
            }
            if (m_bUpdate) return;
            // Only a user change gets here; the new connection keeps every other field and swaps
            // the mode.
            m_clRover.Connection = new Cl_Connection(mode, m_clRover.Connection.ConnectionData.ipAddress, m_clRover.Connection.ConnectionData.ipPort, m_clRover.Connection.ConnectionData.comPort, m_clRover.Connection.ConnectionData.baudrate, m_clRover.Connection.ConnectionData.corrDataService);
        }

        private void cob_Serialport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_bUpdate) return;
            // Takes the selected item's Tag, which is the port key, as comPort.
            m_clRover.Connection = new Cl_Connection(m_clRover.Connection.ConnectionData.connMode, m_clRover.Connection.ConnectionData.ipAddress,m_clRover.Connection.ConnectionData.ipPort,
                                           ((sender as ComboBox).SelectedItem as ComboBoxItem).Tag.ToString(), m_clRover.Connection.ConnectionData.baudrate, m_clRover.Connection.ConnectionData.corrDataService);
        }

        private void cob_Baudrate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_bUpdate) return;
            // Convert.ToInt32 accepts the Tag either as an int or as its string form.
            m_clRover.Connection = new Cl_Connection(m_clRover.Connection.ConnectionData.connMode, m_clRover.Connection.ConnectionData.ipAddress, m_clRover.Connection.ConnectionData.ipPort,
                                           m_clRover.Connection.ConnectionData.comPort, Convert.ToInt32(((sender as ComboBox).SelectedItem as ComboBoxItem).Tag), m_clRover.Connection.ConnectionData.corrDataService);
        }

        private void txt_IPAdresse_Click(object sender, RoutedEventArgs e)
        {
            // A cancel returns the old text and leaves the rover unchanged; an entered address is
            // stored as typed.
            string ipAdr = Eingabe_IP_AdressPort(m_clRover.Connection.ConnectionData.ipAddress, true);
            if(ipAdr == m_clRover.Connection.ConnectionData.ipAddress) return;
            txt_IPAdresse.Content = ipAdr;
            m_clRover.Connection = new Cl_Connection(m_clRover.Connection.ConnectionData.connMode, ipAdr, m_clRover.Connection.ConnectionData.ipPort,
                                            m_clRover.Connection.ConnectionData.comPort, m_clRover.Connection.ConnectionData.baudrate, m_clRover.Connection.ConnectionData.corrDataService);
        }

        private void cbo_Korrekturdaten_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Any Tag other than the text "false" counts as enabled.
            bool bState = ((sender as ComboBox).SelectedItem as ComboBoxItem).Tag.ToString() != "false";
            
            
            // The setup row follows the selection even during Update_Rover; only the write-back
            // below is skipped.
            KorrekutdatendienstEinrichten.Height = bState ? new GridLength(60) : new GridLength(0);
            
            if (m_bUpdate) return;
            m_clRover.Connection = new Cl_Connection(m_clRover.Connection.ConnectionData.connMode, m_clRover.Connection.ConnectionData.ipAddress, m_clRover.Connection.ConnectionData.ipPort,
                                           m_clRover.Connection.ConnectionData.comPort, m_clRover.Connection.ConnectionData.baudrate, bState);
        }

        private void btn_SetKorrekturdaten_Click(object sender, RoutedEventArgs e)
        {
            My_Aktion(Aktion_UC_Rover.eAktion.SetKDD);
        }

        private void txt_IPPort_Click(object sender, RoutedEventArgs e)
        {
            string ipPort = Eingabe_IP_AdressPort(m_clRover.Connection.ConnectionData.ipPort.ToString(), false);
            int nPort;
            // The entry is kept only when it changed and parses as an int, so "8080" is stored and
            // "80a" is ignored.
            if(ipPort == m_clRover.Connection.ConnectionData.ipPort.ToString() || !int.TryParse(ipPort, out nPort)) return;
            txt_IPPort.Content = ipPort;
            m_clRover.Connection = new Cl_Connection(m_clRover.Connection.ConnectionData.connMode, m_clRover.Connection.ConnectionData.ipAddress, nPort,
                                           m_clRover.Connection.ConnectionData.comPort, m_clRover.Connection.ConnectionData.baudrate, m_clRover.Connection.ConnectionData.corrDataService);
        }
        #endregion Connection        
        #endregion Eingabe

        


        #region Math
        private double Eingabe_Num(double _Value)
        {
            System.Windows.Forms.TextBox _Field = new System.Windows.Forms.TextBox();
            // Shows the value with three decimals, e.g. 0.06 as "0.060". NumberStyles.Any on the
            // way back also accepts signs, thousands separators and exponents.
            _Field.Text = string.Format(cultInfo, "{0:F3}", _Value);
            using (TastaturNum Tast = new TastaturNum(_Field))
            {
                Tast.ShowDialog();
                double _Neu;
                // A cancel or unparsable text leaves the incoming value as the result.
                if (Tast.DialogResult == System.Windows.Forms.DialogResult.OK && double.TryParse(_Field.Text, NumForm, cultInfo, out _Neu))
                    _Value = _Neu;
            }
            return _Value;
        }

        private string Eingabe_Alpha(string _Text)
        {
            // The Logger calls write fixed step markers around the dialog.
            Logger.writeToLogFile("1");
            System.Windows.Forms.TextBox _Field = new System.Windows.Forms.TextBox();
            _Field.Text = _Text;
            Logger.writeToLogFile("2");
            using (TastaturAlpha Tast = new TastaturAlpha(_Field))
            {
                Logger.writeToLogFile("3");
                Tast.ShowDialog();
                // The edited text is returned only on OK; any other dialog result gives back the
                // original text.
                if (Tast.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    Logger.writeToLogFile("4");
                    return _Field.Text;
                }
            }
            Logger.writeToLogFile("5");
            return _Text;
        }

        private string Eingabe_IP_AdressPort(string _Text, bool _Adress)
        {
            System.Windows.Forms.TextBox _Field = new System.Windows.Forms.TextBox();
            _Field.Text = _Text;
            // The keyboard's second argument is the negation of _Adress, so address input and port
            // input open it differently.
            using (TastaturNum Tast = new TastaturNum(_Field, !_Adress))
            {
                Tast.ShowDialog();
                if (Tast.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    return _Field.Text;
                }
            }
            return _Text;
        }
        

        private string Set_APC(double _Value)
        {
            // For example, 1.5 gives "1.500 m".
            return string.Format(cultInfo, "{0:f3} m", _Value);
        }
        #endregion Math
        #region Aktion
        private void My_Aktion(Aktion_UC_Rover.eAktion _eAktion)
        {
            // With no handler attached, the action is dropped silently.
            if (DoAktion != null) DoAktion(this, new Aktion_UC_Rover(_eAktion));
        }

        #endregion Aktion
        #region Translate
        private void Translate()
        {
            // Called from the constructor and from ChangeLanguage, and each text is looked up by
            // its key.
            lbl_Name.Content = m_clgtcLanguage.Translate("ID_Name", "ID_Name");
            lbl_APC.Content = m_clgtcLanguage.Translate("ID_APC", "ID_APC");
            lbl_Verbindung.Content = m_clgtcLanguage.Translate("ID_Verbindung", "ID_Verbindung");
            lbl_ComPort.Content = m_clgtcLanguage.Translate("ID_COM-Port", "ID_COM-Port");
            lbl_Baudrate.Content = m_clgtcLanguage.Translate("ID_Baudrate", "ID_Baudrate");
            lbl_IPAdresse.Content = m_clgtcLanguage.Translate("ID_IpAddr", "ID_IpAddr");
            lbl_IPPort.Content = m_clgtcLanguage.Translate("ID_IpPort", "ID_IpPort");
            lbl_Korrekturdaten.Content = m_clgtcLanguage.Translate("ID_KorrDaten", "ID_KorrDaten");
            btn_SetKorrekturdaten.Content = m_clgtcLanguage.Translate("ID_KorrDatenConfig", "ID_KorrDatenConfig");

            // Two combo-box items are translated along with the labels.
            CBI_Basis.Content = m_clgtcLanguage.Translate("ID_UC_Rover_CBI_Basis", "ID_UC_Rover_CBI_Basis");
            CBI_Toughpad.Content = m_clgtcLanguage.Translate("ID_UC_Rover_CBI_Toughpad", "ID_UC_Rover_CBI_Toughpad");
        }

        #endregion Translate
    }
}
