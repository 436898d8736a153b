/*
 * Hosts the main window of a base-station tool: it connects to a GNSS receiver over TCP or a
 * serial port, shows live status fields and stores or sends named base positions. A successful
 * connect wires the connection's incoming data into the receiver and NMEA parser objects. Their
 * change events copy the latest values into fields, and a 250 ms timer copies those fields into
 * the status bar. Closing the connection removes the same handlers and resets the display. Static
 * helpers provide on-screen keyboards, message boxes, busy dialogs, a splash-screen process and
 * process-wide exception logging. The static global class holds the user configuration that paths
 * and language come from.
 */
using OBMENO_Sprache;
using OBMENOMessageBoxen;
using OBMENOTastatur;
using SplashScreenClientLib;
using System;
using System.Globalization;
using System.IO;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using obmeno.Util;
using obmeno.Global.Classes;
using obmeno.COM_TCP;
using COM_TCP = obmeno.COM_TCP;
using Konfig = obmeno.Receiver.Konfig;
using RegEx = obmeno.Receiver.GNSS.RegEx;

namespace RenviVex
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Klassenvariable

        private aldenor.Language.eAldenorLanguage m_eLanguage = aldenor.Language.eAldenorLanguage.Deutsch;

        /// <summary>
        /// The busy dialog currently shown, or null; the Vorgang_* methods keep at most one
        /// referenced at a time.
        /// </summary>
        private Vorgang_Dialog m_clVorgang = null;
        /// <summary>
        /// Invariant culture, used both when writing position files and when parsing keyboard
        /// input, so the decimal separator is always a dot whatever the system locale.
        /// </summary>
        internal static CultureInfo cultInfo = CultureInfo.InvariantCulture;
        internal static NumberStyles NumForm = NumberStyles.Any;
        private bool m_bMini = false;
        /// <summary>
        /// Shared between InitSplash, which computes it, and StartSplash, which uses it; if
        /// InitSplash has not run, it stays at (0,0).
        /// </summary>
        private static System.Drawing.Point StartPoint = new System.Drawing.Point();
        /// <summary>
        /// Set by the connection's exception event and read by Position_Setzen after each receiver
        /// command; nothing in this class clears it.
        /// </summary>
        internal bool m_bException = false;

        private System.Windows.Threading.DispatcherTimer m_clTimer = new System.Windows.Threading.DispatcherTimer();

        internal COM_TCP.Connection clConnection = new COM_TCP.Connection();
        internal Konfig.CL_Receiver clReceiver = null;
        internal Konfig.CL_Receiver_Data.Receiver_Data clReceiverData;
        internal RegEx.CL_GNSS clGNSS = new RegEx.CL_GNSS();

        internal FRM_Sprache m_Sprache = new FRM_Sprache();

        internal DateTime m_DtGGA = new DateTime();
        /// <summary>
        /// The NMEA result fields start as the parser's null templates, so the timer can read them
        /// before the first sentence arrives.
        /// </summary>
        internal RegEx.Parser.GGA_Data m_clGGA = RegEx.Parser.CL_GNSS.nullGGA;
        internal RegEx.Parser.GSA_Data m_clGSA = RegEx.Parser.CL_GNSS.nullGSA;
        internal RegEx.Parser.GST_Data m_clGST = RegEx.Parser.CL_GNSS.nullGST;
        internal RegEx.Parser.GSV_Data m_clGSV = RegEx.Parser.CL_GNSS.nullGSV;

        #endregion Klassenvariable

        #region Bereich - Funktionen

        public MainWindow()
        {
            InitializeComponent();
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;

            // Runs before m_ucNormal is created, so Translate's null checks skip the child views
            // here; they are created with the already-chosen language instead.
            ChangeLanguage(App.m_cl_aldenorLanguageSettings.AktLanguage);

            m_ucNormal = new Normal(this, m_eLanguage);
            // Topmost is kept only until Page_Loaded finishes, so the window stays in front during
            // startup.
            Topmost = true;
            BringIntoView();
            // Existing position files are moved to the new folder before the Normal view is shown,
            // because Navigate reads the positions list at once.
            ConvertOldToCurrent();
            Navigate(eAnzeige.Normal);
        }

        public void ChangeLanguage(aldenor.Language.eAldenorLanguage _eLanguage)
        {
            m_eLanguage = _eLanguage;
            Translate();
        }

        /// <summary>
        /// Moves every top-level file from the legacy positions folder into the current one. The
        /// legacy folder is deleted only if every move succeeded. A single failure, for example a
        /// file with the same name already in the target, which makes File.Move throw, keeps the
        /// old folder so nothing is lost.
        /// </summary>
        private void ConvertOldToCurrent()
        {
            Logger.writeToLogFile("ConvertOldToCurrent beginn");
            string oldDir = @"C:\obmeno-pilot-data\Positionen\";
            string newDir = @"C:\obmeno-pilot-data\OBMENO-Basis\Positionen\";

            bool bSave = true;

            if (!Directory.Exists(newDir))
                Directory.CreateDirectory(newDir);

            if (Directory.Exists(oldDir))
            {
                foreach (var file in Directory.GetFiles(oldDir))
                {
                    try
                    {
                        File.Move(Path.Combine(oldDir, Path.GetFileName(file)), Path.Combine(newDir, Path.GetFileName(file)));
                        Logger.writeToLogFile(file + "Move OK");
                    }
                    catch (Exception ex)
                    {
                        bSave = false;
                        Logger.writeToLogFile(file + " Move FAIL " + ex.Message);
                    }
                }
                if (bSave)
                {
                    Directory.Delete(oldDir, true);
                    Logger.writeToLogFile("Folder delete OK");
                }
            }
            Logger.writeToLogFile("ConvertOldToCurrent end");
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Logger.writeToLogFile("Page_Loaded beginn");
            // Equal min and max sizes pin the window to the primary screen's dimensions.
            MinWidth = SystemParameters.PrimaryScreenWidth;
            MinHeight = SystemParameters.PrimaryScreenHeight;
            MaxWidth = SystemParameters.PrimaryScreenWidth;
            MaxHeight = SystemParameters.PrimaryScreenHeight;
            BringIntoView();

            Uri url = new System.Uri("pack://application:,,,/OBMENO-WPF;component/Resources/Template_OBMENO-Pilot-PAD.xaml", UriKind.RelativeOrAbsolute);
            // The template dictionary is merged at load time, so styles it defines are only
            // available after this line.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = url });

            InitSplash();

            System.Version v = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            txt_Version_Status.Text = v.ToString();
            BringIntoView();
            Topmost = false;
            Logger.writeToLogFile("Page_Loaded end");
        }

        internal void Navigate(eAnzeige _Anzeige)
        {
            switch (_Anzeige)
            {
                case eAnzeige.Normal:
                    // Views are created lazily and then reused, so their state persists between
                    // navigations.
                    if (m_ucNormal == null)
                        m_ucNormal = new Normal(this, m_eLanguage);
                    // Positions are re-read on every switch to the Normal view, so files saved
                    // from the other view appear without a restart.
                    m_ucNormal.m_ucNormalSetzten.Read_Positionen();
                    frame_Haupt.Navigate(m_ucNormal);
                    break;

                case eAnzeige.Einmessen:
                    if (m_ucEinmessen == null)
                        m_ucEinmessen = new Einmessen(this, m_eLanguage);
                    frame_Haupt.Navigate(m_ucEinmessen);
                    // The frame shows the view first, then the view's own page is reset to its
                    // rover selection on every entry.
                    m_ucEinmessen.Navigate(Einmessen.eSource.AuswahlRover);
                    break;
            }
        }

        private void OBMENO_Pilot_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Process exit follows Close so background threads and the open connection cannot keep
            // the process alive.
            Environment.Exit(0);
        }

        private void BTN_Info_Click(object sender, RoutedEventArgs e)
        {
            OBMENO_ChangeLog.FRM_ChangeLog clForm = new OBMENO_ChangeLog.FRM_ChangeLog(m_Sprache.aktuellesLand.Code);
            clForm.ShowDialog();
        }

        private void img_Flagge_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OBMENO_Sprache.FRM_Flaggen clForm = new OBMENO_Sprache.FRM_Flaggen(m_Sprache, true, new System.Drawing.Point((int)img_Flagge.Margin.Left, (int)img_Flagge.Margin.Top), OBMENO_Sprache.FRM_Flaggen.Bildformate.w_64);

            // The flag dialog is modal, so the code below runs only after a choice has been made.
            clForm.ShowDialog();
            m_Sprache.Code = clForm.neueLaendereinstellung.Code;
            // The chosen country code is saved before Translate runs, because Translate reads the
            // code back from the user config to choose the flag image.
            CL_RenviVex_Global.m_clUserConfig.LänderCode = m_Sprache.aktuellesLand.Code;
            CL_RenviVex_Global.m_clUserConfig.Save();
            App.SetLanguage(m_Sprache.aktuellesLand.Sprache);
            clForm.Dispose();

            // App.SetLanguage runs first, so App.m_eAldenorLanguage already holds the new language
            // here.
            ChangeLanguage(App.m_eAldenorLanguage);
        }

        private void btn_Minimaized_Click(object sender, RoutedEventArgs e)
        {
            m_bMini = true;
            WindowState = WindowState.Minimized;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            Logger.writeToLogFile("Window_StateChanged beginn");
            // m_bMini records a minimize done with the window's own button; it is cleared once the
            // window is maximized again.
            if (m_bMini)
            {
                if (WindowState == WindowState.Maximized)
                {
                    m_bMini = false;
                }
            }
            Logger.writeToLogFile("Window_StateChanged end");
        }

        /// <summary>
        /// The four NMEA handlers only store the newest parsed sentence; the display reads them
        /// later on the timer.
        /// </summary>
        private void ClGNSS_OnChangeGSV(object sender, RegEx.GNSS_Events.GSV_Data e)
        {
            m_clGSV = e.Response;
        }

        private void ClGNSS_OnChangeGST(object sender, RegEx.GNSS_Events.GST_Data e)
        {
            m_clGST = e.Response;
        }

        private void ClGNSS_OnChangeGSA(object sender, RegEx.GNSS_Events.GSA_Data e)
        {
            m_clGSA = e.Response;
        }

        private void ClGNSS_OnChangeGGA(object sender, RegEx.GNSS_Events.GGA_Data e)
        {
            m_clGGA = e.Response;
        }

        private void ClConnection_OnException(object sender, ConnectionEventArgs e)
        {
            Logger.writeToLogFile(e.Message.ToString());
            // Flags the failure so the running receiver command in Position_Setzen can detect it
            // afterwards.
            m_bException = true;
        }

        private void clReceiver_OnReceiving(object sender, Konfig.Konfig_Receiver_EventArgs.Receiver_Daten e)
        {
            clReceiverData = e.Response;
        }

        /// <summary>
        /// The timer is stopped while the labels are written and restarted afterwards, so a slow
        /// update cannot let ticks pile up.
        /// </summary>
        private void m_clTimer_Tick(object sender, EventArgs e)
        {
            m_clTimer.Stop();

            txt_Receiver_Status.Text = clReceiverData.Receivertyp.ToString();
            txt_Sat_Status.Text = m_clGGA.SatelliteCount.ToString();
            // Time shown is the UTC time carried in the last GGA sentence, formatted in 24-hour
            // form.
            txt_DateTime_Status.Text = m_clGGA.Dt.ToString("HH:mm:ss");
            txt_Lösung_Status.Text = m_clGGA.PositionType.ToString();

            m_clTimer.Start();
        }

        /// <summary>
        /// Placeholder texts shown when no receiver is connected.
        /// </summary>
        private void nDefAllValues()
        {
            txt_Receiver_Status.Text = "Unkown";
            txt_DateTime_Status.Text = "00:00:00";
            txt_Sat_Status.Text = "n. Def";
            txt_Lösung_Status.Text = "n. Def";
        }

        /// <summary>
        /// Returns at once if already connected. Otherwise it opens TCP when connMode is ConnTcp,
        /// passing address and port, and serial otherwise, passing COM port and baud rate, each
        /// with 5000 ms timeouts. On success it starts the status timer and wires data flow in both
        /// directions: incoming bytes go to the receiver and the NMEA parser, and the receiver's
        /// outgoing commands go to the connection. clReceiver must be assigned before the call
        /// because its events are subscribed here. On failure it shows a warning and returns false.
        /// </summary>
        internal bool Verbindung_Verbinden(Cl_Connection_Data _clData)
        {
            if (clConnection.Verbindung)
                return true;

            Vorgang_Anzeigen(App.Translate("Vorgang_VerbindungOpen"));
            if (clConnection.OpenConnection(_clData.connMode == Cl_Connection.ConnectionMode.ConnTcp,
                                        (_clData.connMode == Cl_Connection.ConnectionMode.ConnTcp) ? _clData.ipAddress : _clData.comPort,
                                        (_clData.connMode == Cl_Connection.ConnectionMode.ConnTcp) ? _clData.ipPort : _clData.baudrate,
                                        5000, 5000))
            {
                m_clTimer.IsEnabled = true;
                m_clTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
                // Each successful connect adds the Tick handler and Verbindung_Close removes it,
                // so repeated connect and close cycles keep one subscription.
                m_clTimer.Tick += new EventHandler(m_clTimer_Tick);
                m_clTimer.Start();

                clConnection.OnException += new EventHandler<ConnectionEventArgs>(ClConnection_OnException);
                clConnection.OnReceiving += new EventHandler<DataStreamEventArgs>(clReceiver.Connection_OnReceiving_Data);
                clConnection.OnReceiving += new EventHandler<DataStreamEventArgs>(clGNSS.Connection_OnReceiving_NMEA);

                clReceiver.OnTransmitting += new EventHandler<DataStreamEventArgs>(clConnection.Send);
                clReceiver.OnReceiverDatenChange += new EventHandler<Konfig.Konfig_Receiver_EventArgs.Receiver_Daten>(clReceiver_OnReceiving);

                clGNSS.OnChangeGGA += new EventHandler<RegEx.GNSS_Events.GGA_Data>(ClGNSS_OnChangeGGA);
                clGNSS.OnChangeGSA += new EventHandler<RegEx.GNSS_Events.GSA_Data>(ClGNSS_OnChangeGSA);
                clGNSS.OnChangeGST += new EventHandler<RegEx.GNSS_Events.GST_Data>(ClGNSS_OnChangeGST);
                clGNSS.OnChangeGSV += new EventHandler<RegEx.GNSS_Events.GSV_Data>(ClGNSS_OnChangeGSV);

                Vorgang_Ausblenden();
                // After a connect, the receiver's pending settings are marked for base position
                // mode.
                clReceiverData.ToSet_Data.e_PositionMode = Konfig.ePositionMode.Basis;
                return true;
            }
            Vorgang_Ausblenden();
            StopSplash();
            Meldung_anzeigen(App.Translate("Meldung_VerbindungFailed"), MsgTitle.Warning);
            return false;
        }

        /// <summary>
        /// Undoes Verbindung_Verbinden in reverse: it sends a final command, closes the link, and
        /// detaches every handler that was attached. Removal with freshly created delegates works
        /// because delegates compare equal when target and method match. It then clears the
        /// receiver data, stops the timer and restores the placeholder labels. It does nothing if
        /// no connection is open.
        /// </summary>
        internal void Verbindung_Close()
        {
            if (!clConnection.Verbindung)
                return;

            Vorgang_Anzeigen(App.Translate("Vorgang_VerbindungClose"));

            clConnection.Send(Encoding.ASCII.GetBytes("SSSSSSSSSS\r\n"));
            clConnection.CloseConnection();

            clConnection.OnException -= new EventHandler<ConnectionEventArgs>(ClConnection_OnException);
            clConnection.OnReceiving -= new EventHandler<DataStreamEventArgs>(clReceiver.Connection_OnReceiving_Data);
            clConnection.OnReceiving -= new EventHandler<DataStreamEventArgs>(clGNSS.Connection_OnReceiving_NMEA);

            clReceiver.OnTransmitting -= new EventHandler<DataStreamEventArgs>(clConnection.Send);
            clReceiver.OnReceiverDatenChange -= new EventHandler<Konfig.Konfig_Receiver_EventArgs.Receiver_Daten>(clReceiver_OnReceiving);

            clGNSS.OnChangeGGA -= new EventHandler<RegEx.GNSS_Events.GGA_Data>(ClGNSS_OnChangeGGA);
            clGNSS.OnChangeGSA -= new EventHandler<RegEx.GNSS_Events.GSA_Data>(ClGNSS_OnChangeGSA);
            clGNSS.OnChangeGST -= new EventHandler<RegEx.GNSS_Events.GST_Data>(ClGNSS_OnChangeGST);
            clGNSS.OnChangeGSV -= new EventHandler<RegEx.GNSS_Events.GSV_Data>(ClGNSS_OnChangeGSV);

            clReceiver.ResetReceiverData();
            clReceiverData = Konfig.CL_Receiver_Data.nullReceiver_Daten;
            m_clTimer.Stop();
            m_clTimer.IsEnabled = false;
            m_clTimer.Tick -= new EventHandler(m_clTimer_Tick);
            nDefAllValues();

            Vorgang_Ausblenden();
        }

        /// <summary>
        /// Returns true when the name is free. The name always gets ".txt" appended before the
        /// check, so "Base1" tests for "Base1.txt" in the configured positions folder.
        /// </summary>
        internal bool Check_Positionen(string Dateiname)
        {
            if (!File.Exists(Path.Combine(CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis, Dateiname + ".txt")))
                return true;
            Meldung_anzeigen("Diese Position existiert bereits. Bitte anderen Namen vergeben", MsgTitle.Error);
            return false;
        }

        /// <summary>
        /// Writes a two-line text file: the name without extension, then
        /// lat;lon;alt;std_lat;std_alt;adapter length;device text. "Base1" and "Base1.txt" both
        /// give Base1.txt. Latitude and longitude are rounded to 9 decimals, the other numbers to
        /// 3, all with a dot separator. APC is always written with three decimals, so 1.5 becomes
        /// "1.500". Any exception, including a failure to create the folder, returns false; an
        /// existing file with the same name is overwritten.
        /// </summary>
        internal bool Save_Position(Position _Pos)
        {
            string filename;
            if (Path.GetExtension(_Pos.Name) == ".txt")
                filename = _Pos.Name;
            else filename = _Pos.Name + ".txt";

            try
            {
                string lat = String.Format(cultInfo, "{0}", Math.Round(_Pos.Latitude, 9));
                string lon = String.Format(cultInfo, "{0}", Math.Round(_Pos.Longitude, 9));
                string alt = String.Format(cultInfo, "{0}", Math.Round(_Pos.Altitude, 3));

                string std_lat = String.Format(cultInfo, "{0}", Math.Round(_Pos.Std_Lage, 3));
                string std_alt = String.Format(cultInfo, "{0}", Math.Round(_Pos.Std_Hoehe, 3));
                string adLen = String.Format(cultInfo, "{0}", Math.Round(_Pos.AdapterLänge, 3));

                string adName = _Pos.DeviceName + ": APC: " + String.Format(cultInfo, "{0:F3}", _Pos.APC);

                string PosPath = CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis;
                if (!Directory.Exists(PosPath))
                    Directory.CreateDirectory(PosPath);

                using (StreamWriter sw = new StreamWriter(Path.Combine(CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis, filename)))
                {
                    sw.WriteLine(Path.GetFileNameWithoutExtension(Path.Combine(CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis, filename)));
                    sw.WriteLine(lat + ";" + lon + ";" + alt + ";" + std_lat + ";" + std_alt + ";" + adLen + ";" + adName);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The base height sent is the stored altitude plus the APC, rounded to 3 decimals; for
        /// example 100.0 + 0.065 gives 100.065. A restart is sent only if setting the position
        /// raised no connection exception, and the 30-second busy dialog covers the reboot. The
        /// exception flag is checked again after the restart command.
        /// </summary>
        internal void Position_Setzen(Position _Pos, double APC)
        {
            clReceiver.Basis_Position_Setzen(Math.Round(_Pos.Latitude, 9), Math.Round(_Pos.Longitude, 9), Math.Round(_Pos.Altitude + APC, 3));
            if (m_bException)
            {
                Meldung_anzeigen(App.Translate("Meldung_VorgangFailed"), MsgTitle.Error);
                StopSplash();
                Vorgang_Ausblenden();
            }
            else
            {
                // Short pause between the position command and the restart command.
                Thread.Sleep(100);
                clReceiver.Restart_Receiver();
                Vorgang_Anzeigen(App.Translate("Vorgang_BasisReboot"), 30);
                if (m_bException)
                {
                    Meldung_anzeigen(App.Translate("Meldung_VorgangFailed"), MsgTitle.Error);
                    StopSplash();
                    Vorgang_Ausblenden();
                }
            }
        }

        private void Translate()
        {
            // Requires the user config to be loaded already, since the flag image is chosen from
            // its country code.
            m_Sprache.Code = CL_RenviVex_Global.m_clUserConfig.LänderCode;
            img_Flagge.Source = obmeno.WPF.Util.Convert_DrawingImage_To_ImageSource(m_Sprache.aktuellesLand.Bild_64);

            txt_DateTime.Text = App.Translate("ID_UTC") + ": ";
            txt_Sat.Text = App.Translate("ID_Sateliten") + ": ";
            txt_Lösung.Text = App.Translate("ID_Lösung") + ": ";
            txt_Version.Text = App.Translate("ID_Version") + ": ";

            // Child views that already exist are translated as well; views created later get the
            // language through their constructor.
            if (m_ucEinmessen != null)
                m_ucEinmessen.ChangeLanguage(m_eLanguage);
            if (m_ucNormal != null)
                m_ucNormal.ChangeLanguage(m_eLanguage);
        }

        /// <summary>
        /// Uses a WinForms TextBox as the buffer that the keyboard dialog edits. Returns the edited
        /// text on OK and null on cancel, so callers can tell an empty entry from a cancel.
        /// </summary>
        internal static string Tastatur_Alpha(string IniText)
        {
            System.Windows.Forms.TextBox _Text = new System.Windows.Forms.TextBox();
            _Text.Text = IniText;
            using (TastaturAlpha TA = new TastaturAlpha(_Text))
            {
                TA.ShowDialog();
                if (TA.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    return _Text.Text;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the typed number on OK. On cancel or when the text does not parse, it returns
        /// the starting value, so callers always get a usable number. Parsing uses NumberStyles.Any
        /// with the invariant culture, so "12.5" reads as 12.5.
        /// </summary>
        internal static double Tastatur_Koordinaten(double IniKoordinaten)
        {
            System.Windows.Forms.TextBox _Koordinate = new System.Windows.Forms.TextBox();
            _Koordinate.Text = String.Format(cultInfo, "{0}", IniKoordinaten);
            using (TastaturNum TA = new TastaturNum(_Koordinate))
            {
                TA.ShowDialog();
                if (TA.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    double Hilfsdouble = double.NaN;
                    if (!double.TryParse(_Koordinate.Text, NumForm, cultInfo, out Hilfsdouble))
                        return IniKoordinaten;
                    return Hilfsdouble;
                }
                else
                    return IniKoordinaten;
            }
        }

        /// <summary>
        /// Modal OK box with a fixed size; the call blocks until the user confirms.
        /// </summary>
        internal static void Meldung_anzeigen(string Text, MsgTitle Titel)
        {
            using (ObmenoMessageBox meldung = new ObmenoMessageBox(Titel, ButLayout.Ok, Text, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560)))
            {
                meldung.ShowDialog();
            }
        }

        /// <summary>
        /// Any dialog already showing is hidden first, so a new message replaces the old one
        /// instead of stacking.
        /// </summary>
        internal void Vorgang_Anzeigen(string Text)
        {
            if (m_clVorgang != null)
                Vorgang_Ausblenden();

            m_clVorgang = new Vorgang_Dialog(Text);
        }

        /// <summary>
        /// Same as the one-argument overload but passes a seconds value to the dialog, used for the
        /// 30-second reboot wait.
        /// </summary>
        internal void Vorgang_Anzeigen(string Text, int Sec)
        {
            if (m_clVorgang != null)
                Vorgang_Ausblenden();

            m_clVorgang = new Vorgang_Dialog(Text, Sec);
        }

        internal void Vorgang_Ausblenden()
        {
            if (m_clVorgang != null)
                m_clVorgang.Hide();

            m_clVorgang = null;
        }

        #region Splash

        /// <summary>
        /// Computes the splash position from the primary screen's centre with fixed offsets. On
        /// 1920x1080 that gives x = 960 - 61 = 899 and y = 540 - 55 + 90 = 575. When the WMI
        /// computer model starts with "FZ", both offsets from centre are scaled by 125/100: x = 899
        /// / 100 * 125 = 1123.75, truncated to 1123, and y = 485 / 100 * 125 + 90, which gives 606
        /// + 90 = 696. It then starts the splash server unless a process whose name contains
        /// "SplashScreenServer" is already running; any error in that step is swallowed.
        /// </summary>
        public static void InitSplash()
        {
            int x = (int)(SystemParameters.PrimaryScreenWidth / 2 - 61);
            int y = (int)(SystemParameters.PrimaryScreenHeight / 2 - 55 + 90);
            string DeviceModel = String.Empty;

            ManagementObjectSearcher _objSearcher = new ManagementObjectSearcher("root\\CIMV2",
                                                            "SELECT * FROM Win32_ComputerSystem");

            // If several computer-system objects are returned, the last one's model wins.
            foreach (ManagementObject _obj in _objSearcher.Get())
            {
                DeviceModel = _obj["Model"].ToString();
            }

            if (DeviceModel.StartsWith("FZ"))
            {
                x = (int)((SystemParameters.PrimaryScreenWidth / 2 - 61) / 100 * 125);
                y = (int)((SystemParameters.PrimaryScreenHeight / 2 - 55) / 100 * 125) + 90;
            }
            StartPoint.X = x;
            StartPoint.Y = y;

            try
            {
                // True here means no running splash server has been found yet; the loop sets it
                // false on a match.
                bool FoundProzess = true;
                System.Diagnostics.Process[] proz_arr = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process proz in proz_arr)
                {
                    if (proz.ProcessName.Contains("SplashScreenServer"))
                        FoundProzess = false;
                }

                if (FoundProzess)
                {
                    System.Diagnostics.Process.Start(@"C:\Program Files (x86)\OBMENO\OBMENO-Basis\SplashScreenServer.exe");
                    // Gives the newly started server time to come up before a client tries to
                    // reach it.
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch
            { }
        }

        public static void StartSplash()
        {
            SplashScreenClient.Start(StartPoint);
        }

        public static void StopSplash()
        {
            SplashScreenClient.Stop();
        }

        /// <summary>
        /// Handles exceptions on WinForms threads, such as those running the keyboard and message
        /// dialogs. It logs the error, removes the splash and shuts down the WPF application.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.writeToLogFile("Schwerer Fehler" + e.Exception?.ToString());
            LogExceptionDetails(e.Exception);
            StopSplash();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Last-chance handler for exceptions that escape any thread; the object is cast to
        /// Exception before its details are logged.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogExceptionDetails(e.ExceptionObject as Exception);
            StopSplash();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Writes message, inner message, failing method and stack trace to the log, then shows the
        /// same text without the stack trace in a message box.
        /// </summary>
        private static void LogExceptionDetails(Exception ex)
        {
            string innerExceptionMessage = (ex.InnerException != null && !String.IsNullOrEmpty(ex.InnerException.Message)) ? ex.InnerException.Message : "";
            Logger.writeToLogFile("Exception caught: " + ex.Message + "\n" + innerExceptionMessage + "\n" + ex.TargetSite.ToString() + ex.StackTrace);
            StopSplash();
            MessageBox.Show("Exception caught: " + ex.Message + "\n" + innerExceptionMessage + "\n" + ex.TargetSite.ToString());
        }

        #endregion Splash
        #endregion



        #region Normale Messung
        private Einmessen m_ucEinmessen = null;
        private Normal m_ucNormal = null;
        internal bool m_bEinmessen = false;

        /// <summary>
        /// Creates the calibration view the first time its frame becomes visible, so it exists
        /// before anything uses it.
        /// </summary>
        private void Frame_Einmessen_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (m_ucEinmessen == null)
                    m_ucEinmessen = new Einmessen(this, m_eLanguage);
            }
        }

        private void btn_Assistent_Click(object sender, RoutedEventArgs e)
        {
            if (m_ucEinmessen == null)
                m_ucEinmessen = new Einmessen(this, m_eLanguage);
            frame_Haupt.Navigate(m_ucEinmessen);
        }
        #endregion

    }

    /// <summary>
    /// Process-wide settings shared by all views; m_clUserConfig stays null until it is assigned,
    /// and Translate, Check_Positionen and Save_Position read it.
    /// </summary>
    internal static class CL_RenviVex_Global
    {
        internal static CL_UserConfig m_clUserConfig = null;

        internal static string m_csUserConfigPath = @"C:\obmeno-pilot-data\OBMENO-Basis\UserConfig.xml";
    }
}
