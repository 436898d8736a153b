/*
 * Drives a connected receiver as two halves joined by shared state. Commands go onto a blocking
 * queue, and a background thread sends them one by one through OnTransmitting, waiting after each
 * and recording the reply kind it expects. Incoming data is buffered under a lock and cut into
 * lines. Each line is collected into a "$R" reply block, matched as a type or EBM reply, or handed
 * to the modem parser chosen by the last sent command. Every change is reported through
 * OnReceiverDatenChange, and identifying the type queues further read commands.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Basis_Datenstrukturen;
using obmeno.COM_TCP;

namespace obmeno.Receiver.Konfig
{
    /// <summary>
    /// Steuert den angeschlossenen Empfänger: sendet die Befehlslisten von CL_ReceiverBefehle_APS3GX
    /// und CL_ReceiverBefehle_SP80_V2 der Reihe nach (OnTransmitting, mit ihren Wartezeiten) und liest
    /// die Antworten aus dem Datenstrom (Connection_OnReceiving_Data) in die Receiver_Data.
    /// Beim ersten Empfang wird der Empfängertyp erfragt.
    /// </summary>
    public class CL_Receiver
    {
        /// <summary>
        /// A struct, so Receiver_Data and the events hand out copies, though a list inside is still
        /// shared by reference.
        /// </summary>
        private CL_Receiver_Data.Receiver_Data m_Data = CL_Receiver_Data.nullReceiver_Daten;
        /// <summary>
        /// Filled by Einreihen from any thread and drained in order by Senden.
        /// </summary>
        private readonly BlockingCollection<ToSendBefehl> m_Warteschlange = new BlockingCollection<ToSendBefehl>();
        private readonly StringBuilder m_Puffer = new StringBuilder();
        private readonly List<string> m_Block = new List<string>();
        /// <summary>
        /// Written by the sender thread and read while received lines are parsed, so modem lines
        /// are routed to the parser of the command sent last.
        /// </summary>
        private volatile eBefehl m_eAktBefehl = eBefehl.None;
        /// <summary>
        /// Set on the first received data so the type query is queued only once per connection or
        /// reset.
        /// </summary>
        private bool m_bTypAngefragt = false;
        private string m_strFunkkanal = null;

        public event EventHandler<DataStreamEventArgs> OnTransmitting;
        public event EventHandler<Konfig_Receiver_EventArgs.Receiver_Daten> OnReceiverDatenChange;

        public CL_Receiver(ePositionMode _ePositionMode, eKorrekturdaten _eKorrekturdaten)
        {
            m_Data.ToSet_Data.e_PositionMode = _ePositionMode;
            m_Data.ToSet_Data.e_Korrekturdaten = _eKorrekturdaten;
            // The sender thread blocks while the queue is empty; as a background thread it does
            // not keep the process alive.
            new Thread(Senden) { IsBackground = true, Name = "CL_Receiver" }.Start();
        }

        public CL_Receiver_Data.Receiver_Data Receiver_Data
        {
            get { return m_Data; }
        }

        public void ResetReceiverData()
        {
            // The wanted settings survive the reset, while everything read from the receiver
            // returns to defaults.
            CL_Receiver_Data.Receiver_ToSet _ToSet = m_Data.ToSet_Data;
            lock (m_Puffer)
            {
                m_Data = CL_Receiver_Data.nullReceiver_Daten;
                m_Data.ToSet_Data = _ToSet;
                m_Puffer.Clear();
                m_Block.Clear();
                m_bTypAngefragt = false;
                m_strFunkkanal = null;
            }
        }

        /// <summary>
        /// Selects the APS3GX command set; every other type, including an unidentified one, uses
        /// the SP80_V2 set.
        /// </summary>
        private bool IstAPS3
        {
            get { return m_Data.Receivertyp == eReceiverType.MiraQLX_3G; }
        }

        public void Basis_Position_Ermittel()
        {
            // Nothing is queued until a type reply has identified a Septentrio receiver.
            if (m_Data.Hersteller == eReceiverHersteller.Septentrio)
                Einreihen(IstAPS3 ? CL_ReceiverBefehle_APS3GX.Basis_Position_Ermitteln(m_Data) : CL_ReceiverBefehle_SP80_V2.Basis_Position_Ermittel_Septentrio());
        }

        public void Basis_Position_Setzen(double _Latitude, double _Longitude, double _Altitude)
        {
            if (m_Data.Hersteller == eReceiverHersteller.Septentrio)
                Einreihen(IstAPS3 ? CL_ReceiverBefehle_APS3GX.Basis_Position_Setzen(m_Data, _Latitude, _Longitude, _Altitude)
                                  : CL_ReceiverBefehle_SP80_V2.Basis_Position_Setzten_Septentrio_RenviVex(_Latitude, _Longitude, _Altitude));
        }

        public void Restart_Receiver()
        {
            if (m_Data.Hersteller == eReceiverHersteller.Septentrio)
                Einreihen(CL_ReceiverBefehle_APS3GX.Restart_Receiver(m_Data));
        }

        public void Funkmodem_Auslesen()
        {
            Einreihen(IstAPS3 ? CL_ReceiverBefehle_APS3GX.Funkmodem_Auslesen(m_Data) : CL_ReceiverBefehle_SP80_V2.Einstellungen_Receiver(m_Data));
        }

        public void Funkmodem_Einstellen(int _Kanal, eRadioProtocol _Protokoll)
        {
            if (IstAPS3)
                Einreihen(CL_ReceiverBefehle_APS3GX.Funkmodem_Einstellen(m_Data, _Kanal, _Protokoll));
            else if (m_Data.Hersteller == eReceiverHersteller.Septentrio)
                Einreihen(CL_ReceiverBefehle_SP80_V2.Funkmodem_Einstellen_Septentrio(_Kanal, _Protokoll));
            // The read-back is queued after the settings, so the display refreshes with the
            // receiver's values; for other receivers only this read-back is sent.
            Funkmodem_Auslesen();
        }

        /// <summary>Startet die Kalibrierung des Neigungssensors (EBM) im Rover.</summary>
        public void EBM_Kalib()
        {
            Einreihen(new List<ToSendBefehl> { new ToSendBefehl { Befehl = "$PEBM,CAL\r\n", WaitTime = 100 } });
        }

        /// <summary>Fragt das Datum der letzten EBM-Kalibrierung ab (Antwort $PEBM,DATE,...).</summary>
        public void EBM_Kalib_Date_Auslesen()
        {
            Einreihen(new List<ToSendBefehl> { new ToSendBefehl { Befehl = "$PEBM,DATE?\r\n", WaitTime = 250, EBefehl = eBefehl.EBM_Datum } });
        }

        private void Einreihen(List<ToSendBefehl> _Liste)
        {
            foreach (ToSendBefehl _tb in _Liste)
                m_Warteschlange.Add(_tb);
        }

        private void Senden()
        {
            foreach (ToSendBefehl _tb in m_Warteschlange.GetConsumingEnumerable())
            {
                // Set before sending so that reply lines arriving during the wait are parsed as
                // this command's answer.
                m_eAktBefehl = _tb.EBefehl;
                if (!string.IsNullOrEmpty(_tb.Befehl))
                    OnTransmitting?.Invoke(this, new DataStreamEventArgs(Encoding.ASCII.GetBytes(_tb.Befehl)));
                // The wait also spaces out the next command.
                Thread.Sleep(_tb.WaitTime);
            }
        }

        /// <summary>
        /// Liest Antworten aus dem Datenstrom: Befehlsantworten "$R..." samt ihren eingerückten
        /// Folgezeilen, die Typantwort "$PASHR,RID", und Zeilen des Funkmodems nach dem laufenden Befehl.
        /// </summary>
        public void Connection_OnReceiving_Data(object sender, DataStreamEventArgs e)
        {
            List<ToSendBefehl> _Anfrage = null;
            lock (m_Puffer)
            {
                m_Puffer.Append(Encoding.ASCII.GetString(e.Data));
                string _Text = m_Puffer.ToString();
                int _Ende = _Text.LastIndexOf('\n');
                // A prompt such as "COM1>" has no newline. When the text after the last newline
                // starts with one, the whole buffer counts as complete, so the prompt is processed
                // and removed.
                if (Regex.IsMatch(_Text.Substring(_Ende + 1), "^COM\\d>")) _Ende = _Text.Length - 1;
                if (_Ende >= 0)
                {
                    m_Puffer.Remove(0, _Ende + 1);
                    foreach (string _Zeile in _Text.Substring(0, _Ende + 1).Split('\n'))
                        if (_Zeile.Length > 0) Zeile(_Zeile);
                    // A leftover partial line that does not begin with a space cannot continue the
                    // open block, so the block is closed now instead of waiting for more data.
                    if (m_Block.Count > 0 && m_Puffer.Length > 0 && !m_Puffer.ToString().StartsWith(" ")) Block_Ende();
                }
                if (!m_bTypAngefragt)
                {
                    m_bTypAngefragt = true;
                    // The type query goes out once, on the first data received, after that data
                    // has been processed.
                    _Anfrage = CL_ReceiverBefehle_SP80_V2.Receiver_Typ();
                }
            }
            if (_Anfrage != null) Einreihen(_Anfrage);
        }

        private void Zeile(string _Zeile)
        {
            if (m_Block.Count > 0)
            {
                // Continuation lines of a reply block start with two spaces; the first other line
                // closes the block and is then handled on its own.
                if (_Zeile.StartsWith("  "))
                {
                    m_Block.Add(_Zeile.TrimEnd('\r'));
                    return;
                }
                Block_Ende();
            }
            if (_Zeile.StartsWith("$R"))
            {
                m_Block.Add(_Zeile.TrimEnd('\r'));
                return;
            }
            if (_Zeile.StartsWith("$PASHR,RID,"))
            {
                Typ_Setzen(_Zeile.Contains("SP60") ? eReceiverType.SP_60 : eReceiverType.SP_80, eReceiverHersteller.Spectra);
                return;
            }
            if (_Zeile.StartsWith("$PEBM,DATE,"))
            {
                m_Data.EBM_Kalib_Datum = _Zeile.Substring(11).Trim();
                Melden();
                return;
            }
            if (_Zeile.StartsWith("$"))
                return;

            // Lines here may still end in '\r', and only the protocol case trims them. With None
            // or EBM_Datum as the current command nothing is parsed.
            bool _Geaendert = false;
            switch (m_eAktBefehl)
            {
                case eBefehl.Funkkanal:
                    _Geaendert = _Zeile.Contains("MHz") && CL_Receiver_Parser_APS3GX.Parser_Funkmodem_Funkkanal(_Zeile, ref m_Data);
                    if (_Geaendert) m_strFunkkanal = _Zeile;
                    break;
                case eBefehl.Protokoll:
                    _Geaendert = Regex.IsMatch(_Zeile.Trim(), "^[0-9]+$") && CL_Receiver_Parser_APS3GX.Parser_Funkmodem_Protokoll(_Zeile.Trim(), ref m_Data);
                    break;
                case eBefehl.Funkkanalliste:
                    _Geaendert = CL_Receiver_Parser_APS3GX.Parser_Funkmodem_Funkkanalliste(_Zeile, ref m_Data);
                    // SP80_V2 fragt den Kanal vor der Liste ab: die Antwort wird mit der Liste erneut zugeordnet
                    if (_Geaendert && m_strFunkkanal != null) CL_Receiver_Parser_APS3GX.Parser_Funkmodem_Funkkanal(m_strFunkkanal, ref m_Data);
                    break;
            }
            if (_Geaendert) Melden();
        }

        private void Block_Ende()
        {
            string _Antwort = string.Join("\r\n", m_Block);
            m_Block.Clear();
            Match _m = Regex.Match(_Antwort, "ReceiverInterface, *(?<Name>[^,\\r]*)");
            // A "ReceiverInterface" reply identifies a Septentrio receiver: a name containing 3G
            // means MiraQLX_3G, and any other name means RenviVex_V1.
            if (_m.Success)
                Typ_Setzen(_m.Groups["Name"].Value.Contains("3G") ? eReceiverType.MiraQLX_3G : eReceiverType.RenviVex_V1, eReceiverHersteller.Septentrio);
            else if (_Antwort.Split(',').Length > 3 || !_Antwort.StartsWith("$R: gdio"))
            {
                // Every other reply is split at commas and parsed. "$R: gdio" replies with three
                // fields or fewer are dropped; for example, "$R: gdio, a" has two.
                m_Data = CL_Receiver_Parser_APS3GX.Parser(_Antwort.Split(','), m_Data);
                Melden();
            }
        }

        private void Typ_Setzen(eReceiverType _Typ, eReceiverHersteller _Hersteller)
        {
            m_Data.Receivertyp = _Typ;
            m_Data.Hersteller = _Hersteller;
            Melden();
            // Only Septentrio receivers get the follow-up reads of correction source and mode.
            if (_Hersteller == eReceiverHersteller.Septentrio)
            {
                Einreihen(CL_ReceiverBefehle_APS3GX.Receiver_Korrekturdatenquelle_Auslesen(m_Data));
                Einreihen(CL_ReceiverBefehle_APS3GX.Receiver_Modus_Auslesen(m_Data));
            }
        }

        private void Melden()
        {
            // Handlers run on the thread that delivered the data, while m_Puffer is locked.
            OnReceiverDatenChange?.Invoke(this, new Konfig_Receiver_EventArgs.Receiver_Daten { Response = m_Data });
        }
    }
}
