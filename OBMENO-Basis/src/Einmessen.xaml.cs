/*
 * Runs a step-by-step wizard that measures a point with a rover receiver and then sets that
 * position on a base receiver. Navigate is the single place that switches steps: it stores the
 * step in m_eSource, detaches every child control's event, then builds or reuses the child control
 * for the new step and shows it in Frame_Anzeige. The OK and Cancel buttons choose the next step
 * from m_eSource, and child controls report back through their DoAktion events. While a receiver
 * is connected, a 250 ms DispatcherTimer polls the parent window's latest GGA data. It uses that
 * data to enable the start button on a fixed solution and to feed or pause the measurement.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using obmeno.Machine.UserControls;
using aldenor.Language;
using obmeno.Receiver.UserControls;
using obmeno.Receiver.GNSS.RegEx.Parser;
using obmeno.Receiver.Konfig;
using obmeno.Machine;
using obmeno.Global.Classes;
using obmeno.Global.UserControls;
using System.Drawing;
using obmeno.Global;

namespace RenviVex
{
    public partial class Einmessen : UserControl
    {
        internal MainWindow m_clParentPage = null;

		# region Variablen
    	/// <summary>
    	/// Wizard steps in the order OK normally walks them: rover selection, rover edit, rover
    	/// overview, measuring, measured result, base selection, base edit, base overview, finish.
    	/// </summary>
    	internal enum eSource
        {
            AuswahlRover = 0,
            Rover = 1,
            UbersichtRover = 2,
            Messung = 3,
            MessungComplett = 4,
            AuswahlBasis = 5,
            Basis = 6,
            UbersichtBasis = 7,
            Finish = 8,
        }

        /// <summary>
        /// Current step; button handlers, the timer and the selection handler all branch on it, so
        /// it must be set only through Navigate.
        /// </summary>
        private eSource m_eSource;
        private DispatcherTimer m_clTimer = new DispatcherTimer();
        /// <summary>
        /// Name preselected in the selection list; set after saving or cancelling an edit so the
        /// list returns to that item.
        /// </summary>
        private String m_csSelectedItem = String.Empty;
        /// <summary>
        /// Value taken from the Tag of the chosen measuring-time item; it stays 0 until the user
        /// picks one.
        /// </summary>
        private int m_nMesszeit;
        /// <summary>
        /// Last GGA sample added to the measurement; its Dt is compared with the parent's current
        /// sample so the same fix is not added twice.
        /// </summary>
        private GGA_Data m_clGGA = new GGA_Data();

        /// <summary>
        /// Measured position, set when the measurement finishes and again from the result view on
        /// OK; later handed to the base in the base overview step.
        /// </summary>
        private Position m_clPos;

        private aldenor.Language.eAldenorLanguage m_eLanguage = eAldenorLanguage.Deutsch;
        /// <summary>
        /// Adapter length entered by the user; it is subtracted from each measured height and
        /// stored with the position.
        /// </summary>
        private double m_dAdapter = 0.0;

        /// <summary>
        /// One selection control is shared by the rover and base steps; Update_List switches which
        /// machine type it lists.
        /// </summary>
        private UC_Selection m_ucSelection = null;
        private UC_Rover m_ucRover = null;
        private SystemCheck m_ucSystem = null;
        private UC_Messdialog m_ucMeasurement = null;
        private UC_Base m_ucBase = null;
        private UC_Einmessen_Position m_ucPosition = null;
        
        System.Windows.Controls.Image IMG = new System.Windows.Controls.Image();

        /// <summary>
        /// Start from the shared instances, but the "New" action replaces these references with the
        /// objects returned by NewRover or NewBase.
        /// </summary>
        CL_Rover m_clRover = CL_Rover.Instance;
        CL_Base m_clBase = CL_Base.Instance;
        #endregion


        # region Events
        public Einmessen(MainWindow _clParentPage, eAldenorLanguage _eLanguage)
        {   
            InitializeComponent();


            m_clParentPage = _clParentPage;
            
            // ChangeLanguage already calls Translate; Navigate then overwrites the OK button state
            // that Translate set.
            ChangeLanguage(_eLanguage);
            Translate();
            Navigate(eSource.AuswahlRover);
        }

        
        public void ChangeLanguage(eAldenorLanguage _eLanguage)
        {
            m_eLanguage = _eLanguage;
            Translate();
        }
        
        /// <summary>
        /// Cancel in the measurement dialog goes back to the rover overview. Finish converts the
        /// dialog's result, stores it in m_clPos and shows the result step.
        /// </summary>
        void M_ucMeasurement_DoAktion(object sender, Aktion_UC_Messdialog e)
        {
            switch (e.DoAktion)
            {
                case Aktion_UC_Messdialog.eAktion.Cancel:
                    Navigate(eSource.UbersichtRover);
                    break;
                case Aktion_UC_Messdialog.eAktion.Finish:
                    m_clPos = ConvertPos(m_ucMeasurement.FinishGetPos());
                    Navigate(eSource.MessungComplett);
                    break;
            }
        }
        
        void M_ucSystem_DoAktion(object sender, obmeno.Receiver.UserControls.Aktion e)
        {
            switch (e.DoAktion)
            {
                case obmeno.Receiver.UserControls.Aktion.eAktion.Cancel:
                    break;
                case obmeno.Receiver.UserControls.Aktion.eAktion.Ok:
                    break;
            }
        }
        
        /// <summary>
        /// SetKDD passes correction-data parameters that match the rover's connection mode: TCP
        /// with its IP address, serial with its COM port and the UDP type, or neither for any other
        /// mode.
        /// </summary>
        void M_ucRover_DoAktion(object sender, Aktion_UC_Rover e)
        {
            switch (e.DoAktion)
            {
                case Aktion_UC_Rover.eAktion.SetKDD:
                    switch (m_clRover.Connection.ConnectionData.connMode)
                    {
                        case Cl_Connection.ConnectionMode.ConnTcp:
                            OBMENO_Korrekturdaten.NTRIP.Parameter("OBMENO-Geo", new System.Drawing.Point(0, 0), m_clParentPage.m_Sprache.aktuellesLand.Code, OBMENO_Korrekturdaten.Kommunikation.Verbindungsart.TCP, m_clRover.Connection.ConnectionData.ipAddress);
                            break;
                        case Cl_Connection.ConnectionMode.ConnSerial:
                            OBMENO_Korrekturdaten.NTRIP.Parameter("OBMENO-Geo", new System.Drawing.Point(0, 0), m_clParentPage.m_Sprache.aktuellesLand.Code, OBMENO_Korrekturdaten.Kommunikation.Verbindungsart.UDP, m_clRover.Connection.ConnectionData.comPort);
                            break;
                        default:
                            OBMENO_Korrekturdaten.NTRIP.Parameter("OBMENO-Geo", new System.Drawing.Point(0, 0), m_clParentPage.m_Sprache.aktuellesLand.Code);
                            break;
                    }
                    break;
            }
        }


        /// <summary>
        /// Double-clicking an entry ("Detail") or "New" opens the editor. The step decides whether
        /// the rover or the base is loaded or created.
        /// </summary>
        void M_ucAuswahl_DoAktion(object sender, Aktion_UC_Selection e)
        {
            switch (m_eSource)
            {
                case eSource.AuswahlRover:
                    switch (e.DoAktion)
                    {
                        case Aktion_UC_Selection.eAktion.Detail:
                            m_clRover.Load(m_ucSelection.Get_SelectedItem);
                            Navigate(eSource.Rover);
                            break;
                        case Aktion_UC_Selection.eAktion.New:
                            // The reference is replaced, so the rover editor and later steps work
                            // on the new object.
                            m_clRover = m_clRover.NewRover();
                            Navigate(eSource.Rover);
                            break;
                    }
                    break;

                case eSource.AuswahlBasis:
                    switch (e.DoAktion)
                    {
                        case Aktion_UC_Selection.eAktion.Detail:
                            m_clBase.Load(m_ucSelection.Get_SelectedItem);
                            Navigate(eSource.Basis);
                            break;
                        case Aktion_UC_Selection.eAktion.New:
                            m_clBase = m_clBase.NewBase();
                            Navigate(eSource.Basis);
                            break;
                    }
                    break;
            }
        }
        #endregion


        # region Methoden
        /// <summary>
        /// Moves the wizard forward from the current step. Rover and Basis save the edited device
        /// and return to their selection list, with the saved name preselected.
        /// </summary>
        void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            switch (m_eSource)
            {
                case eSource.Rover:
                    m_clRover.Save();
                    m_csSelectedItem = m_clRover.Name;
                    Navigate(eSource.AuswahlRover);
                    break;
                case eSource.Basis:
                    m_clBase.Save();
                    
                    m_csSelectedItem = m_clBase.Name;
                    Navigate(eSource.AuswahlBasis);
                    break;
                case eSource.AuswahlRover:
                    // Loads the selected rover so the overview step can use its connection data
                    // and its APC.
                    m_clRover.Load(m_ucSelection.Get_SelectedItem);
                    Navigate(eSource.UbersichtRover);
                    break;
                case eSource.UbersichtRover:
                    Navigate(eSource.Messung);
                    break;
                case eSource.Messung:
                    Navigate(eSource.MessungComplett);
                    break;
                case eSource.MessungComplett:
                    // The result view may hold edited values, so its position is saved and also
                    // kept in m_clPos. The rover connection is then closed before the base step.
                    m_clParentPage.Save_Position(m_ucPosition.GetPos());
                    m_clPos = m_ucPosition.GetPos();
                    m_clParentPage.Verbindung_Close();
                    Navigate(eSource.AuswahlBasis);
                    break;
                case eSource.AuswahlBasis:
                    m_clBase.Load(m_ucSelection.Get_SelectedItem);
                    Navigate(eSource.UbersichtBasis);
                    break;
                case eSource.UbersichtBasis:
                    // Sends the measured position together with the base's APC to the parent,
                    // which must have the base connection open from the overview step.
                    m_clParentPage.Position_Setzen(m_clPos, m_clBase.APC);
                    Navigate(eSource.Finish);
                    break;
                // Resets the wizard to its first step before leaving, so the next use starts with
                // rover selection.
                case eSource.Finish:
                    Navigate(eSource.AuswahlRover);
                    this.UpdateLayout();
                    m_clParentPage.Navigate(eAnzeige.Normal);
                    break;
            }
        }

        /// <summary>
        /// Steps back one stage. AuswahlRover leaves the wizard. AuswahlBasis and Finish have no
        /// case, and Navigate disables Cancel there anyway.
        /// </summary>
        void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            switch (m_eSource)
            {
                case eSource.Rover:
                    m_csSelectedItem = m_clRover.Name;
                    Navigate(eSource.AuswahlRover);
                    break;
                case eSource.Basis:
                    m_csSelectedItem = m_clBase.Name;
                    Navigate(eSource.AuswahlBasis);
                    break;
                case eSource.AuswahlRover:
                    m_clParentPage.Navigate(eAnzeige.Normal);
                    break;
                case eSource.UbersichtRover:
                    Navigate(eSource.AuswahlRover);
                    break;
                case eSource.Messung:
                    Navigate(eSource.UbersichtRover);
                    break;
                // After a finished measurement, Cancel returns to the rover overview. Navigate
                // then builds a new receiver and reconnects, so the measurement can be repeated.
                case eSource.MessungComplett:
                    Navigate(eSource.UbersichtRover);
                    break;
                case eSource.UbersichtBasis:
                    Navigate(eSource.AuswahlBasis);
                    break;
            }
        }


        /// <summary>
        /// Central step switch. Each case sets the instruction text, the OK text and state, and
        /// Cancel, then shows the child control for that step.
        /// </summary>
        internal void Navigate(eSource _eSource)
        {
            m_eSource = _eSource;
            switch (m_eSource)
            {
                case eSource.AuswahlRover:
                    // The case for each step below sets btn_Cancel again, and that later value is
                    // the one that counts.
                    btn_Cancel.IsEnabled = false;
                    break;
                default:
                    btn_Cancel.IsEnabled = true;
                    break;
            }
            
            // The measurement frame is shown only during Messung. Leaving that step by any path
            // hides it.
            if (m_eSource != eSource.Messung)
                Frame_Anzeige_Messung.Visibility = Visibility.Hidden;

            // Every handler is detached before the step's case attaches its own. Reused controls
            // such as m_ucSelection would otherwise raise the same event to several handlers.
            if (m_ucSelection != null) m_ucSelection.DoAktion -= new System.EventHandler<Aktion_UC_Selection>(M_ucAuswahl_DoAktion);
            if (m_ucRover != null) m_ucRover.DoAktion -= new System.EventHandler<Aktion_UC_Rover>(M_ucRover_DoAktion);
            if (m_ucSystem != null) m_ucSystem.DoAktion -= new System.EventHandler<obmeno.Receiver.UserControls.Aktion>(M_ucSystem_DoAktion);
            if (m_ucMeasurement != null) m_ucMeasurement.DoAktion -= new System.EventHandler<Aktion_UC_Messdialog>(M_ucMeasurement_DoAktion);

            switch (_eSource)
            {
                case eSource.AuswahlRover:
                    Set_Anweisung(App.Translate("Anweisung_RoverAuswählen"));
                    Set_BTN_Weiter(App.Translate("ID_Weiter"), true);
                    btn_Cancel.IsEnabled = true;
                    if (m_ucSelection == null) m_ucSelection = new UC_Selection(new List<UC_Selection.eMaschineTyp>() { UC_Selection.eMaschineTyp.Rover }, m_csSelectedItem, m_eLanguage);
                    // Closes any open receiver connection and stops the poll timer, so returning
                    // to rover selection never leaves a link running.
                    Verbindung_Close();

                    m_ucSelection.DoAktion += new System.EventHandler<Aktion_UC_Selection>(M_ucAuswahl_DoAktion);
                    // Needed even when the control is reused, because the base step may have
                    // switched it to list bases.
                    m_ucSelection.Update_List(new List<UC_Selection.eMaschineTyp>() { UC_Selection.eMaschineTyp.Rover }, m_csSelectedItem);
                    Frame_Anzeige.Navigate(m_ucSelection);
                    break;

                case eSource.Rover:
                    Set_Anweisung(String.Empty);
                    Set_BTN_Weiter(App.Translate("ID_OK"), true);
                    btn_Cancel.IsEnabled = true;
                    if (m_ucRover == null) m_ucRover = new UC_Rover(m_eLanguage);
                    m_ucRover.DoAktion += new System.EventHandler<Aktion_UC_Rover>(M_ucRover_DoAktion);
                    m_ucRover.Update_Rover(m_clRover);
                    Frame_Anzeige.Navigate(m_ucRover);
                    break;

                case eSource.UbersichtRover:
                    Set_Anweisung(App.Translate("Anweisung_ÜbersichtRover"));
                    Set_BTN_Weiter(App.Translate("ID_MessenStarten"), false);
                    btn_Cancel.IsEnabled = true;
                    
                    // A fresh receiver is created each time the overview opens. Correction data
                    // for measuring is requested only if the rover's connection enables the
                    // correction service.
                    m_clParentPage.clReceiver = new CL_Receiver(ePositionMode.Rover, m_clRover.Connection.ConnectionData.corrDataService ? eKorrekturdaten.ROVER_MESSUNG : eKorrekturdaten.NoKorrektur);
                    // On success this starts the poll timer. The OK button stays disabled until a
                    // tick sees an RTK fix.
                    Verbindung_Verbinden(m_clRover.Connection.ConnectionData);

                    // A new SystemCheck is built on each visit, so it binds to the connection and
                    // receiver objects the parent holds at this moment.
                    m_ucSystem = new SystemCheck(m_clParentPage.clConnection, m_clParentPage.clReceiver, 
                                                    m_clParentPage.clReceiverData, m_clRover.Connection.ConnectionData.corrDataService, m_eLanguage, ePositionMode.Rover);
                    m_ucSystem.DoAktion += new System.EventHandler<obmeno.Receiver.UserControls.Aktion>(M_ucSystem_DoAktion);
                    Frame_Anzeige.Navigate(m_ucSystem);
                    GridMesszeit.Visibility = Visibility.Visible;
                    ListBox_Messzeit.IsEnabled = true;
                    txt_Adapter.IsEnabled = true;

                    break;

                case eSource.Messung:
                    Set_Anweisung(App.Translate("Anweisung_Messung"));
                    // An empty text hides the OK button. The measurement ends through the dialog's
                    // own Finish or Cancel event.
                    Set_BTN_Weiter(String.Empty, false);
                    btn_Cancel.IsEnabled = true;
                    if (m_ucMeasurement == null) m_ucMeasurement = new UC_Messdialog(m_eLanguage);
                    Frame_Anzeige_Messung.Visibility = Visibility.Visible;
                    // Measuring time and adapter are locked while measuring, because the adapter
                    // is already applied to the heights being added.
                    ListBox_Messzeit.IsEnabled = false;
                    txt_Adapter.IsEnabled = false;
                    Frame_Anzeige_Messung.Navigate(m_ucMeasurement);
                    // The chosen time is multiplied by 60 before it is passed; for example a Tag
                    // of 5 gives 300.
                    m_ucMeasurement.Start(m_nMesszeit * 60, true);
                    m_ucMeasurement.DoAktion += new System.EventHandler<Aktion_UC_Messdialog>(M_ucMeasurement_DoAktion);
                    break;
                case eSource.MessungComplett:
                    Set_Anweisung(App.Translate("Anweisung_Fertig"));
                    Set_BTN_Weiter(App.Translate("ID_Weiter"), false);
                    btn_Cancel.IsEnabled = true;
                    // The result view gets this control and the position from the finished
                    // measurement, which M_ucMeasurement_DoAktion stored in m_clPos.
                    m_ucPosition = new UC_Einmessen_Position(this, m_clPos, m_eLanguage);
                    Frame_Anzeige.Navigate(m_ucPosition);
                    GridMesszeit.Visibility = Visibility.Hidden;
                    break;
                case eSource.AuswahlBasis:
                    Set_Anweisung(App.Translate("Anweisung_BasisAuswählen"));
                    Set_BTN_Weiter(App.Translate("ID_Weiter"), true);
                    btn_Cancel.IsEnabled = false;
                    // Calls the parent directly, so unlike Verbindung_Close the local poll timer
                    // is not stopped here.
                    m_clParentPage.Verbindung_Close();
                    if (m_ucSelection == null) m_ucSelection = new UC_Selection(new List<UC_Selection.eMaschineTyp>() { UC_Selection.eMaschineTyp.Basis }, m_csSelectedItem, m_eLanguage);
                    m_ucSelection.DoAktion += new System.EventHandler<Aktion_UC_Selection>(M_ucAuswahl_DoAktion);
                    m_ucSelection.Update_List(new List<UC_Selection.eMaschineTyp>() { UC_Selection.eMaschineTyp.Basis }, m_csSelectedItem);
                    Frame_Anzeige.Navigate(m_ucSelection);
                    break;
                case eSource.Basis:
                    Set_Anweisung(String.Empty);
                    Set_BTN_Weiter(App.Translate("ID_OK"), true);
                    btn_Cancel.IsEnabled = true;
                    if (m_ucBase == null) m_ucBase = new UC_Base(m_eLanguage);
                    m_ucBase.Update_Basis(m_clBase);
                    Frame_Anzeige.Navigate(m_ucBase);
                    break;

                case eSource.UbersichtBasis:
                    Set_Anweisung(App.Translate("Anweisung_ÜbersichtBasis"));
                    Set_BTN_Weiter(App.Translate("ID_PosSetzen"), true);
                    btn_Cancel.IsEnabled = true;
                    
                    // The base is connected in BaseCast mode with GPGGA correction data before the
                    // position can be set.
                    m_clParentPage.clReceiver = new CL_Receiver(ePositionMode.BaseCast, eKorrekturdaten.GGA_GPGGA);
                    
                    Verbindung_Verbinden(m_clBase.Connection.ConnectionData);

                    m_ucSystem = new SystemCheck(m_clParentPage.clConnection, m_clParentPage.clReceiver,
                                                    m_clParentPage.clReceiverData, m_clBase.Connection.ConnectionData.corrDataService, m_eLanguage, ePositionMode.BaseCast);
                    m_ucSystem.DoAktion += new System.EventHandler<obmeno.Receiver.UserControls.Aktion>(M_ucSystem_DoAktion);
                    Frame_Anzeige.Navigate(m_ucSystem);
                    break;

                case eSource.Finish:
                    Set_Anweisung(App.Translate("Anweisung_Finish"));
                    Set_BTN_Weiter(App.Translate("ID_Finish"), true);
                    btn_Cancel.IsEnabled = false;

                    // Shows a fixed image from the application's resources as the finish screen.
                    string nsText = @"pack://application:,,,/Resources/Images/ok.png";
                    IMG.Source = new ImageSourceConverter().ConvertFromString(nsText) as ImageSource;
                    IMG.Height = 300;
                    IMG.Width = 300;
                    

                    Frame_Anzeige.Navigate(IMG); 
                    break;
            }
        }

        /// <summary>
        /// An empty or null text hides the instruction border instead of showing an empty label.
        /// </summary>
        private void Set_Anweisung(String _csText)
        {
            if (String.IsNullOrEmpty(_csText))
                border_Anweisung.Visibility = Visibility.Hidden;
            else
            {
                border_Anweisung.Visibility = Visibility.Visible;
                lbl_Anweisung.Content = _csText;
            }
        }

        /// <summary>
        /// Hides the OK button when the text is null or empty. Otherwise it shows the text and sets
        /// the enabled state as given.
        /// </summary>
        internal void Set_BTN_Weiter(String _csText, bool _isEnable)
        {
            btn_OK.Visibility = String.IsNullOrEmpty(_csText) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            btn_OK.Content = _csText;
            btn_OK.IsEnabled = _isEnable;
        }


        /// <summary>
        /// Height is NaN while the control sizes itself automatically. Only a set height is turned
        /// into a frame height, 120 units smaller, for example 600 gives 480.
        /// </summary>
        void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!double.IsNaN(this.Height))
                Frame_Height.Height = new GridLength(this.Height - 120);
        }

        /// <summary>
        /// Clicking the logo leaves the wizard at any step, closing the receiver connection first.
        /// </summary>
        void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_clParentPage.Verbindung_Close();
            m_clParentPage.Navigate(eAnzeige.Normal);
        }

        /// <summary>
        /// Clears the parent's receiver data before connecting, so the checks and the timer do not
        /// work with values from an earlier connection.
        /// </summary>
        private bool Verbindung_Verbinden(Cl_Connection_Data _Data)
        {
            m_clParentPage.clReceiverData = CL_Receiver_Data.nullReceiver_Daten;

            if (m_clParentPage.Verbindung_Verbinden(_Data))
            {
                m_clTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
                m_clTimer.IsEnabled = true;

                // Removing before adding keeps exactly one Tick subscription, even when this runs
                // on repeated visits to an overview step.
                m_clTimer.Tick -= new EventHandler(m_clTimer_Tick);
                m_clTimer.Tick += new EventHandler(m_clTimer_Tick);

                m_clTimer.Start();

                return true;
            }
            else return false;
        }

        private void Verbindung_Close()
        {
            m_clTimer.Stop();
            m_clTimer.Tick -= new EventHandler(m_clTimer_Tick);
            m_clTimer.IsEnabled = false;
            m_clParentPage.Verbindung_Close();
        }

        /// <summary>
        /// The timer is stopped while the tick runs and started again at the end, so the next poll
        /// is timed from the end of this handler. Samples are used only when latitude, longitude
        /// and altitude are all numbers.
        /// </summary>
        private void m_clTimer_Tick(object sender, EventArgs e)
        {
            m_clTimer.Stop();
            
            if (!double.IsNaN(m_clParentPage.m_clGGA.Latitude_Decimal) && !double.IsNaN(m_clParentPage.m_clGGA.Longitude_Decimal) && !double.IsNaN(m_clParentPage.m_clGGA.Altitude))
            {
                switch (m_eSource)
                {
                    case eSource.UbersichtRover:
                        // The start button is enabled only while the solution type is RTK_FIX, and
                        // disabled again as soon as it drops.
                        if (m_clParentPage.m_clGGA.PositionType == e_POSITION_TYPE.RTK_FIX)
                            Set_BTN_Weiter(App.Translate("ID_MessenStarten"), true);
                        else Set_BTN_Weiter(App.Translate("ID_MessenStarten"), false);
                        break;
                    case eSource.Messung:
                        // The measurement runs only on an RTK fix. Any other solution type pauses
                        // it, and a later fix resumes it.
                        if (m_clParentPage.m_clGGA.PositionType == e_POSITION_TYPE.RTK_FIX)
                        {
                            m_ucMeasurement.Resume();

                            if (m_clParentPage.m_clGGA.Dt != m_clGGA.Dt)
                            {
                                m_clGGA = m_clParentPage.m_clGGA;
                                // Height of the measured point: GGA altitude plus geoidal
                                // separation, minus the rover APC and the adapter. For example
                                // 100.000 + 47.500 − 0.080 − 0.250 = 147.170.
                                m_ucMeasurement.Add(m_clParentPage.m_clGGA.Latitude_Decimal, m_clParentPage.m_clGGA.Longitude_Decimal, m_clParentPage.m_clGGA.Altitude + m_clParentPage.m_clGGA.GeoidalSeparation - m_clRover.APC - m_dAdapter);
                            }
                        }
                        else
                            m_ucMeasurement.Pause();
                        break;
                }
            }

            m_clTimer.Start();
        }

        private void ListBox_Messzeit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The items carry the measuring time in their Tag. If no item is selected, the stored
            // value stays unchanged.
            ComboBoxItem clTemp = (sender as ComboBox).SelectedItem as ComboBoxItem;
            if (clTemp != null)
            {
                m_nMesszeit = System.Convert.ToInt32(clTemp.Tag);
            }
        }


        /// <summary>
        /// Maps the dialog's B, L and H values onto a Position and adds the adapter, the rover name
        /// and the rover APC that were used for this measurement.
        /// </summary>
        private Position ConvertPos(obmeno.Global.UserControls.Position _Pos)
        {
            return new Position()
            {
                Latitude = _Pos.B,
                Longitude = _Pos.L,
                Altitude = _Pos.H,
                Std_Lage = _Pos.Std_Lage,
                Std_Hoehe = _Pos.Std_Hoehe,
                AdapterLänge = m_dAdapter,
                DeviceName = m_clRover.Name,
                APC = m_clRover.APC
            };
        }

        private void txt_Adapter_Click(object sender, RoutedEventArgs e)
        {
            // Takes the new value from the on-screen number entry and shows it with three decimals
            // and a unit, for example 0.25 as "0.250 m" in the given culture.
            m_dAdapter = MainWindow.Tastatur_Koordinaten(m_dAdapter);

            txt_Adapter.Content = String.Format(MainWindow.cultInfo, "{0:F3} m", m_dAdapter);
        }
        #endregion

        /// <summary>
        /// Sets the static labels, resets the OK button to the "continue" text, and passes the
        /// language to every child control that already exists.
        /// </summary>
        private void Translate()
        {
            lbl_Messzeit.Content = App.Translate("ID_Messzeit");
            lbl_Adapter.Content = App.Translate("ID_Adapter");
            Set_BTN_Weiter(App.Translate("ID_Weiter"), true);
            
            if (m_ucSelection != null) m_ucSelection.ChangeLanguage(m_eLanguage);
            if (m_ucRover != null) m_ucRover.ChangeLanguage(m_eLanguage);
            if (m_ucBase != null) m_ucBase.ChangeLanguage(m_eLanguage);
            if (m_ucPosition != null) m_ucPosition.ChangeLanguage(m_eLanguage);
        }
    }
}
