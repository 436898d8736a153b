/*
 * Reads receiver and radio-modem reply text back into a Receiver_Data object. Parser takes a reply
 * already split into fields and, based on the first field, hands it to Parser_Modus or
 * Parser_Korrekturdatenquelle; each of these checks one fixed field and returns the object. The
 * three Parser_Funkmodem_ methods take raw text instead, use regular expressions to fill the modem
 * settings, and report success as a bool, turning any exception into false. The channel reader can
 * only resolve a channel after the list reader has filled Kanalliste.
 */
using System.Collections.Generic;
using System.Globalization;


namespace obmeno.Receiver.Konfig
{
    internal static class CL_Receiver_Parser_APS3GX
    {

        /// <summary>
        /// Field values keep their leading space, so cases compare against strings such as "
        /// Static". A first field that matches no case returns _Data unchanged.
        /// </summary>
        internal static CL_Receiver_Data.Receiver_Data Parser(string[] _arr, CL_Receiver_Data.Receiver_Data _Data)
        {
            switch (_arr[0])
            {
                case "$R: gpm\r\n  PVTMode":


                    return Parser_Modus(_arr, _Data);


                case "$R: gdio":

                    return Parser_Korrekturdatenquelle(_arr, _Data);


                default:
                    return _Data;

            }
        }



        internal static CL_Receiver_Data.Receiver_Data Parser_Modus(string[] _arr, CL_Receiver_Data.Receiver_Data _Data)
        {

            // Needs at least two fields; a second field other than " Static" or " Rover" leaves
            // Position_Mode as it was.
            switch (_arr[1])
            {
                case " Static":
                    _Data.Position_Mode = ePositionMode.Basis;
                    break;

                case " Rover":
                    _Data.Position_Mode = ePositionMode.Rover;
                    break;


            }

            return _Data;

        }

        internal static bool Parser_Funkmodem_Funkkanal(string _str, ref CL_Receiver_Data.Receiver_Data _Data)
        {
            try
            {
                // Example: "TX 445.1250 MHz, RX 435.1250 MHz" yields RX 435.125; invariant culture
                // makes the dot the decimal mark. If the text does not match, reading the group or
                // parsing throws, and the catch returns false.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("(TX (?<tx>(\\d)+.(\\d+)) MHz, RX (?<rx>(\\d+).(\\d+)) MHz)", System.Text.RegularExpressions.RegexOptions.None);

                System.Text.RegularExpressions.Match m = r.Match(_str);

                double RXValue = double.Parse(m.Result("${rx}"), CultureInfo.InvariantCulture);



                if (_Data.Einstellungen_Funkmodem.Kanalliste != null)
                {


                    foreach (CL_Receiver_Data.Receiver_Funkmodemkanal x in _Data.Einstellungen_Funkmodem.Kanalliste)
                    {
                        // Compares exactly against each stored RX value; every hit overwrites
                        // AktiverKanal, so the last matching entry wins. With no list or no hit,
                        // the method still returns true and AktiverKanal keeps its value.
                        if (x.RX == RXValue) _Data.Einstellungen_Funkmodem.AktiverKanal = x.Kanal;
                    }
                }

                return true;


            }
            catch
            {

                return false;
            }
        }

        internal static bool Parser_Funkmodem_Protokoll(string _str, ref CL_Receiver_Data.Receiver_Data _Data)
        {

            try
            {
                // Takes the digits at the end of the text. With no trailing digits the group is
                // empty, int.Parse throws, and the method returns false. Example: a reply ending
                // in "2" sets the member two after SATEL, reversing the sender's subtraction.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("(?<Protokoll>[0-9]*$)", System.Text.RegularExpressions.RegexOptions.None);


                System.Text.RegularExpressions.Match m = r.Match(_str);


                _Data.Einstellungen_Funkmodem.Protokoll = eRadioProtocol.SATEL + int.Parse(m.Result("${Protokoll}"));



                return true;
            }
            catch
            {

                return false;
            }


        }

        internal static bool Parser_Funkmodem_Funkkanalliste(string _str, ref CL_Receiver_Data.Receiver_Data _Data)
        {
            try
            {

                // Fehlerhaftes abbrechen
                if (_str == "ERROR") return true;


                // The match needs a carriage return after the "CH" text; text without one falls
                // through and returns false.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("(?<Antwort>CH.*\\r)");

                System.Text.RegularExpressions.Match m = r.Match(_str);


                if (m.Success)
                {
                    string _String = m.Result("${Antwort}");

                    // gesammelt
                    if (!string.IsNullOrEmpty(_String))
                    {
                        // Kanalnummer 
                        System.Text.RegularExpressions.Regex _r = new System.Text.RegularExpressions.Regex("CH (?<Kanalnummer>\\d*)");
                        System.Text.RegularExpressions.Match _m = _r.Match(_String);

                        string _Kanalnummer = _m.Result("${Kanalnummer}");

                        // TX-Frequenz
                        System.Text.RegularExpressions.Regex _r_tx = new System.Text.RegularExpressions.Regex("(?<TX>TX (?<TxFrequenz>\\d*.\\d*) MHz)");
                        System.Text.RegularExpressions.Match _m_tx = _r_tx.Match(_String);

                        string _TxHz = _m_tx.Result("${TxFrequenz}");

                        double _dTxHz = double.Parse(_TxHz, CultureInfo.InvariantCulture);

                        // TX values of 448 MHz or more are stored as 0. Example: "CH 3 TX 450.0000
                        // MHz, RX 435.0000 MHz\r" gives Kanal 3, TX 0, RX 435.
                        if (_dTxHz >= 448) _dTxHz = 0;

                        // Rx-Frequenz
                        System.Text.RegularExpressions.Regex _r_rx = new System.Text.RegularExpressions.Regex("(?<RX>RX (?<RxFrequenz>\\d*.\\d*) MHz)");
                        System.Text.RegularExpressions.Match _m_rx = _r_rx.Match(_String);

                        string _RxHz = _m_rx.Result("${RxFrequenz}");

                        double _dRxHz = double.Parse(_RxHz, CultureInfo.InvariantCulture);


                        // Anlegen Liste
                        if (_Data.Einstellungen_Funkmodem.Kanalliste == null) _Data.Einstellungen_Funkmodem.Kanalliste = new List<CL_Receiver_Data.Receiver_Funkmodemkanal>();


                        // Suchen, ob schon vorhanden ist 

                        foreach (CL_Receiver_Data.Receiver_Funkmodemkanal mdk in _Data.Einstellungen_Funkmodem.Kanalliste)
                        {
                            // A channel number already in the list is kept as stored, and the new
                            // frequencies are discarded.
                            if (mdk.Kanal.ToString() == _Kanalnummer)
                            {
                                return true;
                            }
                        }

                        // Nicht vorhanden, einhängen

                        CL_Receiver_Data.Receiver_Funkmodemkanal funkmodemkanal = new CL_Receiver_Data.Receiver_Funkmodemkanal()
                        {
                            Kanal = int.Parse(_Kanalnummer),
                            TX = _dTxHz,
                            RX = _dRxHz
                        };

                        _Data.Einstellungen_Funkmodem.Kanalliste.Add(funkmodemkanal);


                        return true;

                    }

                }
                return false;
            }
            catch
            {
                return false;
            }

        }

        internal static CL_Receiver_Data.Receiver_Data Parser_Korrekturdatenquelle(string[] _arr, CL_Receiver_Data.Receiver_Data _Data)
        {
            // Needs at least four fields. Auto or any of the listed correction formats mean the
            // modem feeds corrections, and " none" means Verbindung. DC1, DC2 and unlisted values
            // leave Empfang_Korrekturdaten unchanged, so a reply read while the daisy chain is up
            // keeps the stored source.
            switch (_arr[3])
            {

                // Dafür entscheid ich mich. Ob auto aktiviert oder deaktiviert spielt keine 
                // Rolle, Daisychain verbindet Funkmodem Anschluss und die aktive Rotation
                // String wird man schon erkennen
                case " auto":
                case " RTCMv2":
                case " RTCMv3":
                case " CMRv2":
                case " RTCMV":

                    _Data.Empfang_Korrekturdaten = eKorrekturdaten.Funkmodem;
                    break;
                case " none":
                    _Data.Empfang_Korrekturdaten = eKorrekturdaten.Verbindung;
                    break;
                case " DC1":

                    break;
                case " DC2":

                    break;
            }

            return _Data;

        }





    }
}
