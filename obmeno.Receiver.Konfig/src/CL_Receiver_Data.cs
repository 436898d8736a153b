/*
 * Defines the vocabulary shared by the receiver control and its user controls. It holds enums for
 * manufacturer, receiver type, position mode, correction source, radio protocol and expected
 * reply, plus the queued command item. It also holds the Receiver_Data struct that CL_Receiver
 * fills and passes out in its change event.
 */
using System;
using System.Collections.Generic;
using Basis_Datenstrukturen;

namespace Basis_Datenstrukturen
{
    public enum eReceiverHersteller
    {
        Unknown,
        Septentrio,
        Spectra
    }
}

namespace obmeno.Receiver.Konfig
{
    public enum eReceiverType
    {
        Undefined,
        SP_80,
        SP_60,
        RenviVex_V1,
        MiraQLX_3G
    }

    public enum ePositionMode
    {
        Unknown,
        Basis,
        Rover,
        BaseCast,
        RTK_Network_Korrekturen,
        Normal
    }

    public enum eKorrekturdaten
    {
        Unknown,
        Funkmodem,
        Verbindung,
        ROVER_MESSUNG,
        NoKorrektur,
        GGA_GPGGA,
        GGA_from_Receiver
    }

    /// <summary>
    /// Funkprotokolle des Funkmodems; der Modembefehl SL@S zählt sie ab 0 (Wert - SATEL).
    /// </summary>
    public enum eRadioProtocol
    {
        /// <summary>
        /// Example: TRIMTALK (13) corresponds to SL@S number 3.
        /// </summary>
        SATEL = 10,
        PCC_4FSK = 11,
        PCC_GMSK = 12,
        TRIMTALK = 13
    }

    /// <summary>
    /// Welche Antwort ein gesendeter Befehl erwartet und welcher Parser sie liest.
    /// </summary>
    public enum eBefehl
    {
        /// <summary>
        /// With None, plain text lines from the receiver are not parsed.
        /// </summary>
        None,
        Funkkanal,
        Protokoll,
        Funkkanalliste,
        EBM_Datum
    }

    /// <summary>
    /// Ein Befehl an den Empfänger und die Wartezeit danach (ms). Ohne Befehl wird nur gewartet.
    /// </summary>
    public class ToSendBefehl
    {
        public string Befehl;
        public string Antwort;
        /// <summary>
        /// Milliseconds, passed to Thread.Sleep after sending.
        /// </summary>
        public int WaitTime;
        /// <summary>
        /// Defaults to None, so a command that sets no kind leaves the following plain lines
        /// unparsed.
        /// </summary>
        public eBefehl EBefehl;
    }

    public class CL_Receiver_Data
    {
        public class Receiver_Funkmodemkanal
        {
            public int Kanal { get; set; }
            public double TX { get; set; }
            public double RX { get; set; }
        }

        public struct Receiver_Funkmodem
        {
            public List<Receiver_Funkmodemkanal> Kanalliste;
            public int AktiverKanal;
            public eRadioProtocol Protokoll;
        }

        /// <summary>
        /// Was beim Einrichten gesetzt werden soll.
        /// </summary>
        public struct Receiver_ToSet
        {
            /// <summary>
            /// Given to CL_Receiver's constructor and kept by ResetReceiverData.
            /// </summary>
            public ePositionMode e_PositionMode;
            public eKorrekturdaten e_Korrekturdaten;
        }

        public struct Receiver_Data
        {
            public eReceiverType Receivertyp;
            public eReceiverHersteller Hersteller;
            public ePositionMode Position_Mode;
            public eKorrekturdaten Empfang_Korrekturdaten;
            /// <summary>
            /// A struct holding a list, so copies of Receiver_Data share the same Kanalliste
            /// instance.
            /// </summary>
            public Receiver_Funkmodem Einstellungen_Funkmodem;
            public Receiver_ToSet ToSet_Data;
            public string EBM_Kalib_Datum;
        }

        public static Receiver_Data nullReceiver_Daten
        {
            // Returns a fresh default on each call: Undefined type, Unknown manufacturer and
            // modes, null channel list and date, and Protokoll 0, which names no member.
            get { return new Receiver_Data(); }
        }
    }

    public static class Konfig_Receiver_EventArgs
    {
        public class Receiver_Daten : EventArgs
        {
            public CL_Receiver_Data.Receiver_Data Response;
        }
    }
}
