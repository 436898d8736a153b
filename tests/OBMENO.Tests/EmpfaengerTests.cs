/*
 * Integration tests run the program's Connection, CL_Receiver and NMEA parser against the
 * Empfaenger TCP program, plus one parser test without any connection. Each test starts a fresh
 * Empfaenger on a free loopback port. It wires receiver and parser to the same connection, with
 * the receiver sending through it, and closes both afterwards. Replies arrive asynchronously, so
 * assertions poll their condition with Warten.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using obmeno.COM_TCP;
using obmeno.Receiver.GNSS.RegEx;
using obmeno.Receiver.GNSS.RegEx.Parser;
using obmeno.Receiver.Konfig;
using ReceiverStandIn;
using Basis_Datenstrukturen;
using GNSS = obmeno.Receiver.GNSS.RegEx.CL_GNSS;

namespace OBMENO.Tests
{
    /// <summary>Verbindung, CL_Receiver und NMEA gegen den Empfänger-Stand-in, verbunden wie MainWindow.</summary>
    [TestFixture]
    public class EmpfaengerTests
    {
        private Empfaenger m_Empfaenger;
        private Connection m_Connection;
        private CL_Receiver m_Receiver;
        private GNSS m_GNSS;

        private static int FreierPort()
        {
            // Port 0 lets the operating system pick a free port; the listener is stopped at once
            // so Empfaenger can bind that number.
            TcpListener _l = new TcpListener(IPAddress.Loopback, 0);
            _l.Start();
            int _p = ((IPEndPoint)_l.LocalEndpoint).Port;
            _l.Stop();
            return _p;
        }

        private static bool Warten(Func<bool> _Bedingung, int _ms = 15000)
        {
            Stopwatch _sw = Stopwatch.StartNew();
            while (!_Bedingung() && _sw.ElapsedMilliseconds < _ms) Thread.Sleep(50);
            // The condition is checked once more after the loop, so it also passes when it becomes
            // true right at the timeout.
            return _Bedingung();
        }

        [SetUp]
        public void Verbinden()
        {
            int _Port = FreierPort();
            // Name des Empfängers: das Text-Argument des Testfalls, sonst "RenviVex"
            string _Name = TestContext.CurrentContext.Test.Arguments.OfType<string>().FirstOrDefault() ?? "RenviVex";
            m_Empfaenger = new Empfaenger(_Port, 48.137154, 11.576124, 570.0, 4, _Name);
            m_Empfaenger.Start();
            m_Connection = new Connection();
            m_Receiver = new CL_Receiver(ePositionMode.Basis, eKorrekturdaten.Funkmodem);
            m_GNSS = new GNSS();
            m_Connection.OnReceiving += m_Receiver.Connection_OnReceiving_Data;
            m_Connection.OnReceiving += m_GNSS.Connection_OnReceiving_NMEA;
            m_Receiver.OnTransmitting += m_Connection.Send;
            Assert.That(m_Connection.OpenConnection(true, "127.0.0.1", _Port, 5000, 5000), Is.True);
        }

        [TearDown]
        public void Trennen()
        {
            m_Connection.CloseConnection();
            m_Empfaenger.Stop();
        }

        [Test]
        public void Typ_erkannt_und_GGA_gelesen()
        {
            Assert.That(Warten(() => m_Receiver.Receiver_Data.Receivertyp == eReceiverType.RenviVex_V1), Is.True);
            Assert.That(m_Receiver.Receiver_Data.Hersteller, Is.EqualTo(eReceiverHersteller.Septentrio));
            Assert.That(Warten(() => !double.IsNaN(m_GNSS.GGA.Latitude_Decimal)), Is.True);
            Assert.That(m_GNSS.GGA.Latitude_Decimal, Is.EqualTo(48.137154).Within(1e-7));
            Assert.That(m_GNSS.GGA.Longitude_Decimal, Is.EqualTo(11.576124).Within(1e-7));
            // Empfaenger writes altitude as height minus 47.5 and separation as 47.5, so their sum
            // gives back the 570 m it was started with. Its default quality 4 is the expected
            // RTK_FIX.
            Assert.That(m_GNSS.GGA.Altitude + m_GNSS.GGA.GeoidalSeparation, Is.EqualTo(570.0).Within(1e-3));
            Assert.That(m_GNSS.GGA.PositionType, Is.EqualTo(e_POSITION_TYPE.RTK_FIX));
        }

        [Test]
        public void Basisposition_setzen_wird_vom_Empfaenger_gemeldet()
        {
            Assert.That(Warten(() => m_Receiver.Receiver_Data.Receivertyp == eReceiverType.RenviVex_V1), Is.True);
            m_Receiver.Basis_Position_Setzen(47.5, 11.25, 600.125);
            // Empfaenger switches its GGA to the Geodetic1 position only after an sspg command
            // followed by an spm naming Geodetic1, so this wait passes only if
            // Basis_Position_Setzen sent both in that order.
            Assert.That(Warten(() => Math.Abs(m_GNSS.GGA.Latitude_Decimal - 47.5) < 1e-7), Is.True);
            Assert.That(m_GNSS.GGA.Longitude_Decimal, Is.EqualTo(11.25).Within(1e-7));
            Assert.That(m_GNSS.GGA.Altitude + m_GNSS.GGA.GeoidalSeparation, Is.EqualTo(600.125).Within(1e-3));

            m_Receiver.Restart_Receiver();
            m_Receiver.EBM_Kalib();
            m_Receiver.EBM_Kalib_Date_Auslesen();
            // The reported date stays none until a PEBM,CAL command has arrived, so another value
            // shows the calibration reached Empfaenger before the date query.
            Assert.That(Warten(() => !string.IsNullOrEmpty(m_Receiver.Receiver_Data.EBM_Kalib_Datum) && m_Receiver.Receiver_Data.EBM_Kalib_Datum != "none"), Is.True);
            Assert.That(m_Empfaenger.Befehle.Any(b => b.StartsWith("$PEBM,CAL")), Is.True);
        }

        [TestCase("RenviVex", eReceiverType.RenviVex_V1)]
        [TestCase("RenviVex 3G", eReceiverType.MiraQLX_3G)]
        public void Funkmodem_auslesen_und_einstellen(string _Name, eReceiverType _Typ)
        {
            Assert.That(Warten(() => m_Receiver.Receiver_Data.Receivertyp == _Typ), Is.True);
            m_Receiver.Funkmodem_Auslesen();
            // Empfaenger answers SL$L? only for channels up to 8 and starts on channel 1, which is
            // where the expected list length and active channel come from.
            Assert.That(Warten(() => m_Receiver.Receiver_Data.Einstellungen_Funkmodem.Kanalliste != null && m_Receiver.Receiver_Data.Einstellungen_Funkmodem.Kanalliste.Count == 8
                                     && m_Receiver.Receiver_Data.Einstellungen_Funkmodem.AktiverKanal == 1), Is.True, "Kanalliste und aktiver Kanal");
            m_Receiver.Funkmodem_Einstellen(6, eRadioProtocol.PCC_GMSK);
            Assert.That(Warten(() => m_Receiver.Receiver_Data.Einstellungen_Funkmodem.AktiverKanal == 6 && m_Receiver.Receiver_Data.Einstellungen_Funkmodem.Protokoll == eRadioProtocol.PCC_GMSK), Is.True,
                "Kanal " + m_Receiver.Receiver_Data.Einstellungen_Funkmodem.AktiverKanal + " " + m_Receiver.Receiver_Data.Einstellungen_Funkmodem.Protokoll);
        }
    }

    /// <summary>NMEA-Zerlegung und Prüfsumme ohne Verbindung.</summary>
    [TestFixture]
    public class NmeaTests
    {
        [Test]
        public void Satz_ueber_zwei_Pakete_und_falsche_Pruefsumme()
        {
            GNSS _g = new GNSS();
            int _n = 0;
            _g.OnChangeGGA += (s, e) => _n++;
            // Latitude 4807.0000000 S is 48 + 7/60 degrees and longitude 01134.5000000 W is 11 +
            // 34.5/60, both negative for south and west. Quality 2 maps to DGPS.
            string _Satz = "$GPGGA,120000.00,4807.0000000,S,01134.5000000,W,2,09,0.9,500.000,M,47.500,M,,*";
            int _cs = 0;
            // The checksum is the XOR of every character between $ and *, written as two hex
            // digits.
            foreach (char c in _Satz.Substring(1, _Satz.Length - 2)) _cs ^= c;
            string _Gut = _Satz + _cs.ToString("X2") + "\r\n";
            // The first 20 bytes end inside the sentence, so no GGA event may fire until the rest
            // arrives in a second chunk.
            _g.Connection_OnReceiving_NMEA(null, new DataStreamEventArgs(Encoding.ASCII.GetBytes(_Gut.Substring(0, 20))));
            Assert.That(_n, Is.EqualTo(0));
            _g.Connection_OnReceiving_NMEA(null, new DataStreamEventArgs(Encoding.ASCII.GetBytes(_Gut.Substring(20))));
            Assert.That(_n, Is.EqualTo(1));
            Assert.That(_g.GGA.Latitude_Decimal, Is.EqualTo(-48.116666667).Within(1e-8));
            Assert.That(_g.GGA.Longitude_Decimal, Is.EqualTo(-11.575).Within(1e-8));
            Assert.That(_g.GGA.PositionType, Is.EqualTo(e_POSITION_TYPE.DGPS));

            _g.Connection_OnReceiving_NMEA(null, new DataStreamEventArgs(Encoding.ASCII.GetBytes(_Satz + "00\r\n")));
            Assert.That(_n, Is.EqualTo(1), "falsche Prüfsumme wird verworfen");
        }
    }
}
