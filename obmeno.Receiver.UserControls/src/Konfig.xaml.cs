/*
 * Shows and changes the radio modem settings. When loaded, it subscribes to the receiver's change
 * event and queues a read-back. Each change is moved to the UI thread and redraws the receiver
 * type, channel list and protocol. Setting queues the chosen channel and protocol, which
 * CL_Receiver follows with another read-back, and reports Ok at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;
using obmeno.COM_TCP;
using obmeno.Receiver.Konfig;

namespace obmeno.Receiver.UserControls
{
    /// <summary>
    /// Einstellungen des Funkmodems: liest Kanalliste, aktiven Kanal und Protokoll über CL_Receiver
    /// und setzt die gewählten Werte.
    /// </summary>
    public partial class Konfig : UserControl
    {
        public event EventHandler<Aktion> DoAktion;

        private CL_Receiver m_clReceiver;
        private CL_Receiver_Data.Receiver_Data m_Data;

        public Konfig(Connection _clConnection, CL_Receiver _clReceiver, CL_Receiver_Data.Receiver_Data _Data, ePositionMode _ePositionMode, eAldenorLanguage _eLanguage)
        {
            InitializeComponent();
            // The label texts are translated through ucRoverEBM_Calib.m_cl_aldenorLanguageSettings
            // after SetLanguage has been given the chosen language.
            ucRoverEBM_Calib.SetLanguage(_eLanguage);
            lbl_Receiver.Content = ucRoverEBM_Calib.m_cl_aldenorLanguageSettings.Translate("ID_Receiver", "Empfänger");
            lbl_Kanal.Content = ucRoverEBM_Calib.m_cl_aldenorLanguageSettings.Translate("ID_Funkkanal", "Funkkanal");
            lbl_Protokoll.Content = ucRoverEBM_Calib.m_cl_aldenorLanguageSettings.Translate("ID_Protokoll", "Protokoll");
            btn_Setzen.Content = ucRoverEBM_Calib.m_cl_aldenorLanguageSettings.Translate("ID_Setzen", "Setzen");
            // The items are the boxed enum values, so SelectedItem can be set from and cast back
            // to eRadioProtocol directly.
            cb_Protokoll.ItemsSource = Enum.GetValues(typeof(eRadioProtocol));

            m_clReceiver = _clReceiver;
            Anzeigen(_Data);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_clReceiver == null) return;
            m_clReceiver.OnReceiverDatenChange += Receiver_OnReceiverDatenChange;
            // Subscribing before the read-back ensures the reply's change event is received.
            m_clReceiver.Funkmodem_Auslesen();
        }

        private void Receiver_OnReceiverDatenChange(object sender, Konfig_Receiver_EventArgs.Receiver_Daten e)
        {
            // Change events come from the receiving thread; BeginInvoke moves the redraw to the UI
            // thread without blocking that thread.
            Dispatcher.BeginInvoke(new Action(() => Anzeigen(e.Response)));
        }

        private void Anzeigen(CL_Receiver_Data.Receiver_Data _Data)
        {
            m_Data = _Data;
            lbl_Receiver_Value.Content = _Data.Receivertyp.ToString();
            // The list is rebuilt on every change, so an unsaved selection is replaced by the
            // active channel; Tag keeps the channel number for btn_Setzen.
            cb_Kanal.Items.Clear();
            if (_Data.Einstellungen_Funkmodem.Kanalliste != null)
                foreach (CL_Receiver_Data.Receiver_Funkmodemkanal _Kanal in _Data.Einstellungen_Funkmodem.Kanalliste)
                    cb_Kanal.Items.Add(new ComboBoxItem { Content = String.Format("{0}: {1:F4} MHz", _Kanal.Kanal, _Kanal.TX), Tag = _Kanal.Kanal, IsSelected = _Kanal.Kanal == _Data.Einstellungen_Funkmodem.AktiverKanal });
            cb_Protokoll.SelectedItem = _Data.Einstellungen_Funkmodem.Protokoll;
        }

        private void btn_Setzen_Click(object sender, RoutedEventArgs e)
        {
            ComboBoxItem _Kanal = cb_Kanal.SelectedItem as ComboBoxItem;
            // Nothing happens unless a receiver, a channel and a protocol are all chosen.
            if (m_clReceiver == null || _Kanal == null || cb_Protokoll.SelectedItem == null) return;
            m_clReceiver.Funkmodem_Einstellen((int)_Kanal.Tag, (eRadioProtocol)cb_Protokoll.SelectedItem);
            // Ok is reported as soon as the commands are queued, not when the receiver confirms
            // them.
            DoAktion?.Invoke(this, new Aktion(Aktion.eAktion.Ok));
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps a reloaded control from handling each change twice and removes
            // the receiver's reference to this control.
            if (m_clReceiver != null) m_clReceiver.OnReceiverDatenChange -= Receiver_OnReceiverDatenChange;
        }
    }
}
