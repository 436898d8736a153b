/*
 * Shows a wizard page that sums up the connected receiver: position mode, receiver type, solution
 * type, satellite count, correction data state and a skyplot of the satellites in view. While the
 * control is loaded, the connection's incoming bytes go to this control's own NMEA parser. The
 * control also listens to that parser's GGA and GSV events and to the receiver's data-change
 * event. Each handler hands its value to the UI thread, stores it and redraws. GGA and receiver
 * data refresh the labels through Anzeigen, and GSV rebuilds the skyplot from the latest list of
 * every talker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;
using obmeno.COM_TCP;
using obmeno.Receiver.GNSS.RegEx;
using obmeno.Receiver.GNSS.RegEx.Parser;
using obmeno.Receiver.Konfig;

namespace obmeno.Receiver.UserControls
{
    /// <summary>
    /// Übersicht des verbundenen Empfängers im Assistenten: Typ, Lösung, Satelliten (mit Skyplot)
    /// und Zustand der Korrekturdaten, gelesen aus dem Datenstrom der Verbindung.
    /// </summary>
    public partial class SystemCheck : UserControl
    {
        public event EventHandler<Aktion> DoAktion;

        private Connection m_clConnection;
        private CL_Receiver m_clReceiver;
        private CL_Receiver_Data.Receiver_Data m_Data;
        private bool m_bKorrekturdaten;
        private ePositionMode m_ePositionMode;
        private readonly obmeno.Receiver.GNSS.RegEx.CL_GNSS m_clGNSS = new obmeno.Receiver.GNSS.RegEx.CL_GNSS();
        private readonly obmeno.Skyplot m_ucSkyplot;
        /// <summary>
        /// Starts as the parser's empty GGA value, so the solution and satellite labels have
        /// something to show before the first sentence arrives.
        /// </summary>
        private GGA_Data m_GGA = obmeno.Receiver.GNSS.RegEx.Parser.CL_GNSS.nullGGA;
        /// <summary>
        /// Holds the latest satellite list per talker ID, for example GP and GL. A GSV update
        /// replaces only its own talker's entry, so systems reported in separate sentences stay on
        /// the skyplot together.
        /// </summary>
        private readonly Dictionary<string, List<GSV_Satellite>> m_Satelliten = new Dictionary<string, List<GSV_Satellite>>();

        public SystemCheck(Connection _clConnection, CL_Receiver _clReceiver, CL_Receiver_Data.Receiver_Data _Data, bool _bKorrekturdaten, eAldenorLanguage _eLanguage, ePositionMode _ePositionMode)
        {
            InitializeComponent();
            ucRoverEBM_Calib.SetLanguage(_eLanguage);
            m_clConnection = _clConnection;
            m_clReceiver = _clReceiver;
            m_Data = _Data;
            m_bKorrekturdaten = _bKorrekturdaten;
            m_ePositionMode = _ePositionMode;
            m_ucSkyplot = new obmeno.Skyplot(300, _eLanguage);
            border_Skyplot.Child = m_ucSkyplot;
            // Fills the labels once from the constructor arguments, before any data event has
            // arrived.
            Anzeigen();
        }

        private static string T(string _ID, string _Default)
        {
            return ucRoverEBM_Calib.m_cl_aldenorLanguageSettings.Translate(_ID, _Default);
        }

        private void Anzeigen()
        {
            lbl_Modus.Content = T("ID_Modus", "Modus") + ": " + m_ePositionMode;
            lbl_Receiver.Content = T("ID_Receiver", "Empfänger") + ": " + m_Data.Receivertyp;
            lbl_Loesung.Content = T("ID_Loesung", "Lösung") + ": " + m_GGA.PositionType;
            lbl_Satelliten.Content = T("ID_Satelliten", "Satelliten") + ": " + m_GGA.SatelliteCount;
            // With correction data turned off, the label shows the translated word for none
            // instead of the receiver's reception value.
            lbl_Korrekturdaten.Content = T("ID_Korrekturdaten", "Korrekturdaten") + ": " + (m_bKorrekturdaten ? m_Data.Empfang_Korrekturdaten.ToString() : T("ID_Keine", "keine"));
        }

        private void ClGNSS_OnChangeGGA(object sender, GNSS_Events.GGA_Data e)
        {
            // BeginInvoke queues the store and redraw on the control's dispatcher thread, so m_GGA
            // and the labels are written only there, whichever thread raises the event.
            Dispatcher.BeginInvoke(new Action(() => { m_GGA = e.Response; Anzeigen(); }));
        }

        private void ClGNSS_OnChangeGSV(object sender, GNSS_Events.GSV_Data e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Satelliten[e.Response.Talker] = e.Response.Satellites;
                // The skyplot is cleared and refilled from all stored talkers on every GSV event,
                // then drawn at the border's current size.
                m_ucSkyplot.ClearSatellite_List();
                foreach (List<GSV_Satellite> _Liste in m_Satelliten.Values)
                    foreach (GSV_Satellite _Sat in _Liste)
                        m_ucSkyplot.SetToSatellite_List(_Sat.PRN, SatTyp(_Sat.Talker), _Sat.Elevation, _Sat.Azimuth, _Sat.SNR);
                m_ucSkyplot.GetSkyplot(border_Skyplot.ActualHeight, border_Skyplot.ActualWidth);
            }));
        }

        private static obmeno.eSatelliteTyp SatTyp(string _Talker)
        {
            switch (_Talker)
            {
                case "GP": return obmeno.eSatelliteTyp.GPS;
                case "GL": return obmeno.eSatelliteTyp.GLONASS;
                case "GA": return obmeno.eSatelliteTyp.GALILEO;
                // GB and BD both map to BeiDou; any other talker, such as the combined GN, gives
                // None.
                case "GB":
                case "BD": return obmeno.eSatelliteTyp.BEIDOU;
                default: return obmeno.eSatelliteTyp.None;
            }
        }

        private void Receiver_OnReceiverDatenChange(object sender, Konfig_Receiver_EventArgs.Receiver_Daten e)
        {
            Dispatcher.BeginInvoke(new Action(() => { m_Data = e.Response; Anzeigen(); }));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The four subscriptions are added here and removed in Unloaded, so the parser gets
            // bytes and the labels update only while the page is shown.
            m_clConnection.OnReceiving += m_clGNSS.Connection_OnReceiving_NMEA;
            m_clGNSS.OnChangeGGA += ClGNSS_OnChangeGGA;
            m_clGNSS.OnChangeGSV += ClGNSS_OnChangeGSV;
            m_clReceiver.OnReceiverDatenChange += Receiver_OnReceiverDatenChange;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            m_clConnection.OnReceiving -= m_clGNSS.Connection_OnReceiving_NMEA;
            m_clGNSS.OnChangeGGA -= ClGNSS_OnChangeGGA;
            m_clGNSS.OnChangeGSV -= ClGNSS_OnChangeGSV;
            m_clReceiver.OnReceiverDatenChange -= Receiver_OnReceiverDatenChange;
        }
    }
}
