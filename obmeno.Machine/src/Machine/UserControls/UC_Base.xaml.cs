/*
 * A WPF user control edits one base record (CL_Base): its name, its APC value in metres and its
 * connection settings (mode, COM port, baud rate, IP address and port). The constructor loads the
 * translation set and fills the connection and serial-port lists. Each time the control is shown,
 * it decides whether name and APC may be edited and pushes the record into the controls through
 * Update_Basis. User edits go through modal on-screen keyboards working on a temporary WinForms
 * TextBox. A connection edit replaces the record's Cl_Connection with a new one built from the old
 * data plus the one changed value. Aktion_UC_Rover is an EventArgs that carries one requested
 * action.
 */
using System;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;

//Gtc
#region UsingGtc
using aldenor.Language;
using gtc.Tools;
#endregion

using obmeno.Global;
using obmeno.Util;
using OBMENOTastatur;
using obmeno.Machine.UserControls;
using obmeno.Machine.Properties;

namespace obmeno.Machine.UserControls
{
    /// <summary>
    /// Interaktionslogik für UC_Base.xaml
    /// </summary>
    public partial class UC_Base : UserControl
    {
        #region privateVariables

        /// <summary>
        /// Starts as the shared CL_Base.Instance until Update_Basis swaps in another record; every
        /// edit handler changes whichever object is held here, and Get_CL_Base hands that same
        /// object back.
        /// </summary>
        private Global.Classes.CL_Base m_clBasis = Global.Classes.CL_Base.Instance;
        private CL_aldenorLanguageSettings m_clgtcLanguage = null;
        private Translation m_clTranslation = Translation.Instance;
        /// <summary>
        /// Set only while Update_Basis runs, so the SelectionChanged events raised by its
        /// programmatic selections do not rebuild the connection from half-loaded values.
        /// </summary>
        private bool m_bUpdate = false;
        /// <summary>
        /// Invariant culture keeps APC formatting and parsing on '.' as the decimal separator
        /// whatever the system locale is.
        /// </summary>
        internal CultureInfo cultInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// Any lets Double.TryParse accept signs, thousand separators, exponents and surrounding
        /// white space in keyboard input.
        /// </summary>
        internal NumberStyles NumForm = NumberStyles.Any;
        #endregion privateVariables

        #region Constructors
        /// <summary>
        /// Konstruktor UC_Base
        /// </summary>
        /// <param name="_eLanguage">gtc.eAldenorLanguage</param>
        public UC_Base(eAldenorLanguage _eLanguage)
        {
            InitializeComponent();

            // Must run before Translate, which reads m_clgtcLanguage, and before ChangeLanguage
            // can be used.
            m_clgtcLanguage = Translation.Instance.Init("Global", Machine.Properties.Resources.gtcOBMENO_Resources_Machine, _eLanguage);
            Translate();

            // The lists must be filled before Update_Basis runs, because Get_ItemByTag only
            // searches items that are already present.
            Get_Connections();
            Get_ComPorts();
        }
        #endregion Constructors

        #region publicMethodes
        /// <summary>
        /// Sprache setzen
        /// </summary>
        /// <param name="_eLanguage">eAldenorLanguage</param>
        public void ChangeLanguage(eAldenorLanguage _eLanguage)
        {
            // Translate reuses each label's current text as the fallback, so after a first pass
            // the fallback is the earlier translation rather than the XAML text.
            m_clgtcLanguage.AktLanguage = _eLanguage;
            Translate();
        }

        /// <summary>
        /// Aktuelle Basis Updaten
        /// </summary>
        /// <param name="_Basis">aktuelle Basis</param>
        public void Update_Basis(Global.Classes.CL_Base _Basis)
        {
            // Raised for the whole reload; the combo handlers return early while it is true.
            m_bUpdate = true;
            m_clBasis = _Basis;
            txt_Name.Content = m_clBasis.Name;
            // Shown as text with three decimals and a metre suffix through Set_APC, not as the raw
            // double.
            txt_APC.Content = Set_APC(m_clBasis.APC);

            // Matched by string form, so an enum value finds the item tagged with the same enum;
            // if nothing matches, null is assigned and the box shows no selection.
            cob_Verbindung.SelectedItem = Get_ItemByTag(cob_Verbindung, m_clBasis.Connection.ConnectionData.connMode);
            txt_IPAdresse.Content = m_clBasis.Connection.ConnectionData.ipAddress;
            txt_IPPort.Content = m_clBasis.Connection.ConnectionData.ipPort;
            cob_Serialport.SelectedItem = Get_ItemByTag(cob_Serialport, m_clBasis.Connection.ConnectionData.comPort);
            // The baud-rate items are not filled in this class; a stored 9600 selects the item
            // whose Tag prints as "9600".
            cob_BaudRate.SelectedItem = Get_ItemByTag(cob_BaudRate, m_clBasis.Connection.ConnectionData.baudrate);

            m_bUpdate = false;
        }
        #endregion

        #region privateMethodes
        /// <summary>
        /// UserControl_IsVisibleChanged
        /// Zugriff auf txt_Name und txt_APC sperren wenn die Basis bereits einen Namen hat
        /// </summary>
        /// <param name="sender">UserControl</param>
        /// <param name="e">TRUE wenn Usercontrol angezeigt wird</param>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is true when the control becomes visible; hiding it does nothing.
            if ((bool)e.NewValue)
            {
                //Eigabe der Werte möglich wenn Name leer = ADD
                if (String.IsNullOrEmpty(m_clBasis.Name))
                {
                    txt_Name.IsEnabled = true;
                    txt_APC.IsEnabled = true;
                    // Changes ConnectionData in place instead of building a new Cl_Connection, as
                    // the handlers do.
                    m_clBasis.Connection.ConnectionData.connMode = Global.Classes.Cl_Connection.ConnectionMode.ConnSerial;
                }
                else
                {
                    txt_Name.IsEnabled = false;
                    txt_APC.IsEnabled = false;
                }

                // Reloads all controls on every show, so changes made to the record while the
                // control was hidden become visible.
                Update_Basis(m_clBasis);
            }
        }

        /// <summary>
        /// Liste der verfügbaren Verbindungen holen
        /// </summary>
        private void Get_Connections()
        {
            cob_Verbindung.Items.Clear();
            // One item per enum value except ConnFile and Simulator; None is added with a Tag but
            // without Content, which gives a blank entry.
            foreach (Global.Classes.Cl_Connection.ConnectionMode _conn in Enum.GetValues(typeof(Global.Classes.Cl_Connection.ConnectionMode)))
            {
                ComboBoxItem NeuerEintrag = new ComboBoxItem();
                if (_conn != Global.Classes.Cl_Connection.ConnectionMode.ConnFile && _conn != Global.Classes.Cl_Connection.ConnectionMode.Simulator)
                {
                    NeuerEintrag.Tag = _conn;
                    if (_conn != Global.Classes.Cl_Connection.ConnectionMode.None)
                        NeuerEintrag.Content = _conn.ToString().Replace("Conn", string.Empty);
                    cob_Verbindung.Items.Add(NeuerEintrag);
                }
            }
        }

        private void Get_ComPorts()
        {
            cob_Serialport.Items.Clear();
            OBMENO_COM.OBMENO_COM comPorts = new OBMENO_COM.OBMENO_COM();
            comPorts.Liste();						// Aktuelle COM Port Liste abfragen.
            // The port key becomes the Tag, which is what Update_Basis and
            // cob_Serialport_SelectionChanged use, and "key: value" becomes the text shown.
            foreach (KeyValuePair<string, string> kvp in comPorts.Liste())
            {
                cob_Serialport.Items.Add(new ComboBoxItem()
                {
                    Content = kvp.Key + ": " + kvp.Value,
                    Tag = kvp.Key
                });
            }
        }

        /// <summary>
        /// Linear search that returns the first item whose Tag has the same ToString text as the
        /// given value, or null when no item matches.
        /// </summary>
        private ComboBoxItem Get_ItemByTag(ComboBox _box, object Tag)
        {
            foreach (ComboBoxItem item in _box.Items)
            {
                if (item.Tag.ToString() == Tag.ToString())
                {
                    return item;
                }
            }
            return null;
        }
        #endregion privateMethodes

        #region Properties
        /// <summary>
        /// Aktuelle Basis holen
        /// </summary>
        public Global.Classes.CL_Base Get_CL_Base
        {
            get
            {
                // Returns the live record, including edits not yet saved elsewhere.
                return m_clBasis;
            }
        }
        #endregion Properties

        #region UC_Functions
        /// <summary>
        /// Cancelling, entering nothing or keeping the same name does nothing. A name for which
        /// Exist returns true shows an error and reopens the keyboard. This repeats until the name
        /// is accepted or the user leaves it unchanged or empty.
        /// </summary>
        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {
            string _Text = Eingabe_Alpha(m_clBasis.Name);

            if(_Text == m_clBasis.Name || String.IsNullOrEmpty(_Text)) return;

            if (m_clBasis.Exist(_Text))
            {
                using (OBMENOMessageBoxen.ObmenoMessageBox msgErr = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Error, OBMENOMessageBoxen.ButLayout.Ok,
                    String.Format(CL_gtcString.DefLinesCrLf(m_clgtcLanguage.Translate("WARN_ExistiertSchon", "{0} bereits vorhanden. Bitte anderen Name eingeben")), m_clgtcLanguage.Translate("Glossar_Rover", "Rover")),
                    new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), m_clgtcLanguage.AktLanguage.ToString()))
                {
                    msgErr.ShowDialog();
                    // Recursive call, so each rejected name adds one nesting level until the user
                    // gives up or enters a free name.
                    txt_Name_Click(this, e);
                }
            }
            else
            {
                m_clBasis.Name = _Text;
                txt_Name.Content = m_clBasis.Name;
            }
        }

        private void txt_APC_Click(object sender, RoutedEventArgs e)
        {
            double _Value = Eingabe_Num(m_clBasis.APC);
            // Exact comparison; Eingabe_Num returns the old value on cancel or unreadable input,
            // so those cases end here.
            if(_Value == m_clBasis.APC) return;

            m_clBasis.APC = _Value;
            txt_APC.Content = Set_APC(m_clBasis.APC);
        }
        
        private void cob_Verbindung_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The Tag holds a ConnectionMode, set in Get_Connections, so the cast follows that
            // list.
            Global.Classes.Cl_Connection.ConnectionMode _connMode = (Global.Classes.Cl_Connection.ConnectionMode)((sender as ComboBox).SelectedItem as ComboBoxItem).Tag;
            // Row heights run before the m_bUpdate check, so the serial or IP rows also match a
            // mode loaded by Update_Basis: serial shows only the Com row, TCP only the IP row, and
            // None collapses both.
            switch (_connMode)
            {
                case obmeno.Global.Classes.Cl_Connection.ConnectionMode.ConnSerial:
                    Com.Height = new GridLength(120);
                    IP.Height = new GridLength(0);
                    break;
                case obmeno.Global.Classes.Cl_Connection.ConnectionMode.ConnTcp:
                    Com.Height = new GridLength(0);
                    IP.Height = new GridLength(120);
                    break;
                case obmeno.Global.Classes.Cl_Connection.ConnectionMode.None:
                case obmeno.Global.Classes.Cl_Connection.ConnectionMode.Simulator:
                    Com.Height = new GridLength(0);
                    IP.Height = new GridLength(0);
                    break;
                default:
                    break;
            }

            if(m_bUpdate) return;
            // Every other connection value, including corrDataService, is copied from the current
            // connection into the new one.
            m_clBasis.Connection = new Global.Classes.Cl_Connection(_connMode, m_clBasis.Connection.ConnectionData.ipAddress, m_clBasis.Connection.ConnectionData.ipPort,
                m_clBasis.Connection.ConnectionData.comPort, m_clBasis.Connection.ConnectionData.baudrate, m_clBasis.Connection.ConnectionData.corrDataService);
        }

        private void cob_Serialport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(m_bUpdate) return;
            // The Tag is the port key string from Get_ComPorts.
            m_clBasis.Connection = new Global.Classes.Cl_Connection(m_clBasis.Connection.ConnectionData.connMode, m_clBasis.Connection.ConnectionData.ipAddress, m_clBasis.Connection.ConnectionData.ipPort,
                (string)(((sender as ComboBox).SelectedItem as ComboBoxItem).Tag), m_clBasis.Connection.ConnectionData.baudrate, m_clBasis.Connection.ConnectionData.corrDataService);
        }

        private void cob_Baudrate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(m_bUpdate) return;
            m_clBasis.Connection = new Global.Classes.Cl_Connection(m_clBasis.Connection.ConnectionData.connMode, m_clBasis.Connection.ConnectionData.ipAddress, m_clBasis.Connection.ConnectionData.ipPort,
                m_clBasis.Connection.ConnectionData.comPort, Convert.ToInt32(((sender as ComboBox).SelectedItem as ComboBoxItem).Tag), m_clBasis.Connection.ConnectionData.corrDataService);
        }

        private void txt_IPAdresse_Click(object sender, RoutedEventArgs e)
        {
            // true marks address entry; the returned text is stored as is, and only an unchanged
            // value ends early.
            string _Text = Eingabe_IP_AdressPort(m_clBasis.Connection.ConnectionData.ipAddress, true);
            if(_Text == m_clBasis.Connection.ConnectionData.ipAddress) return;

            txt_IPAdresse.Content = _Text;
            m_clBasis.Connection = new Global.Classes.Cl_Connection(m_clBasis.Connection.ConnectionData.connMode, _Text, m_clBasis.Connection.ConnectionData.ipPort,
                m_clBasis.Connection.ConnectionData.comPort, m_clBasis.Connection.ConnectionData.baudrate, m_clBasis.Connection.ConnectionData.corrDataService);
        }

        private void txt_IPPort_Click(object sender, RoutedEventArgs e)
        {
            string _Text = Eingabe_IP_AdressPort(m_clBasis.Connection.ConnectionData.ipPort.ToString(), false);
            int _Port;
            // Input that does not parse as an integer is ignored, for example "abc"; "5000" is
            // stored as port 5000.
            if(_Text == m_clBasis.Connection.ConnectionData.ipPort.ToString() || !int.TryParse(_Text, out _Port)) return;

            txt_IPPort.Content = _Text;
            m_clBasis.Connection = new Global.Classes.Cl_Connection(m_clBasis.Connection.ConnectionData.connMode, m_clBasis.Connection.ConnectionData.ipAddress, _Port,
                m_clBasis.Connection.ConnectionData.comPort, m_clBasis.Connection.ConnectionData.baudrate, m_clBasis.Connection.ConnectionData.corrDataService);
        }

        /// <summary>
        /// Numerische Eingabe 
        /// </summary>
        /// <param name="_Value">Wert der im TextBox angezeigt werden soll</param>
        /// <returns>eingegebener Wert</returns>
        private double Eingabe_Num(double _Value)
        {
            // The keyboard dialogs edit a WinForms TextBox, so a temporary one carries the start
            // value in and the result out.
            System.Windows.Forms.TextBox NameVorgabe = new System.Windows.Forms.TextBox();
            // For example, 1.5 is shown as "1.500" with the invariant culture.
            NameVorgabe.Text = String.Format(cultInfo, "{0:F3}", _Value);
            using (TastaturNum numTastatur = new TastaturNum(NameVorgabe))
            {
                numTastatur.ShowDialog();
                double _Neu;
                // The parsed value is kept only on OK; otherwise the original value is returned
                // unchanged.
                if (numTastatur.DialogResult == System.Windows.Forms.DialogResult.OK && Double.TryParse( NameVorgabe.Text, NumForm, cultInfo, out _Neu))
                    _Value = _Neu;
            }

            return _Value;
        }

        /// <summary>
        /// Alphanummerische Eingabe holen 
        /// </summary>
        /// <param name="_Text">Text der im TextBox angezeigt werden soll</param>
        /// <returns>eingegebener Text</returns>
        private string Eingabe_Alpha(string _Text)
        {
            // Writes fixed markers to the log before and while opening the keyboard.
            Logger.writeToLogFile("1");
            System.Windows.Forms.TextBox NameVorgabe = new System.Windows.Forms.TextBox();
            NameVorgabe.Text = _Text;
            Logger.writeToLogFile("2");
            using (TastaturAlpha alpTastatur = new TastaturAlpha(NameVorgabe))
            {
                Logger.writeToLogFile("3");
                alpTastatur.ShowDialog();
                if(alpTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                           
                    // On OK the edited text is returned even when it is empty; txt_Name_Click
                    // rejects empty names.
                    return NameVorgabe.Text;
                }
            }

            return _Text;
        }

        /// <summary>
        /// Numerische Eingabe 
        /// </summary>
        /// <param name="_Text">Text der im TextBox angezeigt werden soll</param>
        /// <returns>eingegebener Text</returns>
        private string Eingabe_IP_AdressPort(string _Text, bool _Adress)
        {
            System.Windows.Forms.TextBox NameVorgabe = new System.Windows.Forms.TextBox();
            NameVorgabe.Text = _Text;
            // The second constructor argument is the negated address flag, so it is true for port
            // entry.
            using (TastaturNum numTastatur = new TastaturNum(NameVorgabe, !_Adress))
            {
                numTastatur.ShowDialog();
                if(numTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                           
                    return NameVorgabe.Text;
                }
            }

            return _Text;
        }
        #endregion UC_Functions

        #region UC_Translates
        /// <summary>
        /// APC Text setzen
        /// </summary>
        /// <param name="_Value">APC in Meter</param>
        /// <returns>formatierter Text</returns>
        private string Set_APC(double _Value)
        {
            // Three decimals with the invariant culture, for example 2.5 becomes "2.500 m".
            return String.Format(cultInfo, "{0:f3} m", _Value);
        }

		/// <summary>
		/// Übersetzungen setzen
		/// </summary>
		private void Translate()
		{
			// Each label is looked up by its resource key, with its current text passed as the
			// fallback.
			lbl_Name.Content = m_clgtcLanguage.Translate("ID_Name", lbl_Name.Content.ToString());
			lbl_APC.Content = m_clgtcLanguage.Translate("ID_APC", lbl_APC.Content.ToString());
			lbl_Verbindung.Content = m_clgtcLanguage.Translate("ID_Verbindung", lbl_Verbindung.Content.ToString());
			lbl_ComPort.Content = m_clgtcLanguage.Translate("ID_COM-Port", lbl_ComPort.Content.ToString());
			lbl_Baudrate.Content = m_clgtcLanguage.Translate("ID_Baudrate", lbl_Baudrate.Content.ToString());
			lbl_IPAdresse.Content = m_clgtcLanguage.Translate("ID_IpAddr", lbl_IPAdresse.Content.ToString());
			lbl_IPPort.Content = m_clgtcLanguage.Translate("ID_IpPort", lbl_IPPort.Content.ToString());
			lbl_Korrekturdaten.Content = m_clgtcLanguage.Translate("ID_KorrDaten", lbl_Korrekturdaten.Content.ToString());
		}
		#endregion UC_Translates
	}

	/// <summary>
	/// Event Argument für die Einstellungen
	/// </summary>
	public class Aktion_UC_Rover : EventArgs
	{
		/// <summary>
		/// SetKDD is the only action value.
		/// </summary>
		public enum eAktion { SetKDD, };
		private eAktion _eAktions;
		/// <summary>
		/// Konstruktor Aktion
		/// </summary>
		/// <param name="eAktions">eAktionen</param>
		public Aktion_UC_Rover(eAktion eAktions)
		{
            // Stored once; DoAktion only reads it back.
            _eAktions = eAktions;
		}

		/// <summary>
		/// Geforderte Aktion zurück geben
		/// </summary>
		public eAktion DoAktion { get { return _eAktions; } }
	}
}
