/*
 * STAND-IN für den GNSS-Empfänger (Basis/Rover). Kein Empfänger: ein kleines TCP-Programm, damit der
 * eigene Befehls- und Parsercode des Programms gegen etwas läuft.
 *   mono ReceiverStandIn.exe <Port> [Breite Länge Höhe(ellipsoidisch) [GGA-Qualität [Name]]]
 * Sendet jede Sekunde einen GGA-Satz (Position und Qualität wie gegeben), alle 5 s GSV-Sätze (GPS, GLONASS),
 * schreibt jeden empfangenen Befehl auf die Konsole und antwortet in der Form, die
 * CL_Receiver / CL_Receiver_Parser_APS3GX liest. Nach "sspg, Geodetic1, ..." und
 * "spm, ..., Geodetic1" meldet er die gesetzte Position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ReceiverStandIn
{
    public class Empfaenger
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private const double Geoid = 47.5;
        private readonly TcpListener m_Listener;
        private readonly object m_Lock = new object();
        private double m_Breite, m_Laenge, m_Hoehe;
        private double[] m_Geodetic1;
        private bool m_Geodetic1Aktiv;
        private int m_Qualitaet;
        private string m_Name;
        private string m_Modus = "Rover";
        private string m_Com2Eingang = "auto";
        private int m_Kanal = 1;
        private int m_Protokoll = 0;
        private string m_EbmDatum = "none";

        public readonly List<string> Befehle = new List<string>();

        public Empfaenger(int _Port, double _Breite, double _Laenge, double _Hoehe, int _Qualitaet, string _Name)
        {
            m_Breite = _Breite; m_Laenge = _Laenge; m_Hoehe = _Hoehe; m_Qualitaet = _Qualitaet; m_Name = _Name;
            m_Listener = new TcpListener(IPAddress.Loopback, _Port);
        }

        public static void Main(string[] args)
        {
            Func<int, double, double> Arg = (i, d) => args.Length > i ? double.Parse(args[i], Inv) : d;
            Empfaenger _e = new Empfaenger((int)Arg(0, 28001), Arg(1, 48.137154), Arg(2, 11.576124), Arg(3, 570.0),
                                           (int)Arg(4, 4), args.Length > 5 ? args[5] : "RenviVex");
            _e.Start();
            Console.WriteLine("Empfänger-Stand-in auf 127.0.0.1:" + ((IPEndPoint)_e.m_Listener.LocalEndpoint).Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(() => { while (true) { TcpClient _c = m_Listener.AcceptTcpClient(); new Thread(() => Bedienen(_c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        private void Bedienen(TcpClient _Client)
        {
            NetworkStream _s = _Client.GetStream();
            Action<string> Schreiben = t => { lock (_s) { byte[] b = Encoding.ASCII.GetBytes(t); _s.Write(b, 0, b.Length); } };
            Timer _Takt = new Timer(n =>
            {
                try
                {
                    Schreiben(GGA());
                    if (DateTime.Now.Second % 5 == 0) Schreiben(GSV());
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }, null, 0, 1000);
            try
            {
                StreamReader _r = new StreamReader(_s, Encoding.ASCII);
                string _Zeile;
                while ((_Zeile = _r.ReadLine()) != null)
                {
                    // Je Zeile ein Befehl; die Escape-Folge "+++" des Funkmodems kommt ohne Zeilenende davor
                    string _Antwort = Befehl(_Zeile.TrimStart('+').Trim());
                    if (_Antwort != null) Schreiben(_Antwort);
                }
            }
            catch (IOException) { }
            finally
            {
                _Takt.Dispose();
                _Client.Close();
            }
        }

        /// <summary>Merkt den Befehl, ändert den Zustand und liefert die Antwort (oder null).</summary>
        public string Befehl(string _Befehl)
        {
            if (_Befehl.Length == 0 || _Befehl.Trim('+', 'S').Length == 0) return null;
            lock (m_Lock)
            {
                Befehle.Add(_Befehl);
                Console.WriteLine("RX: " + _Befehl);
                string[] a = _Befehl.TrimStart('$').Split(',');
                for (int i = 0; i < a.Length; i++) a[i] = a[i].Trim();
                switch (a[0])
                {
                    case "getReceiverInterface":
                        return Antwort(_Befehl, "ReceiverInterface, " + m_Name + ", 1.0");
                    case "gpm":
                        return Antwort(_Befehl, "PVTMode, " + m_Modus + ", StandAlone+DGPS+RTKFloat+RTKFixed, " + (m_Geodetic1Aktiv ? "Geodetic1" : "auto"));
                    case "gdio":
                        return Antwort(_Befehl, "DataInOut, COM2, " + m_Com2Eingang + ", none");
                    case "sdio":
                        if (a.Length > 2 && a[1] == "COM2") m_Com2Eingang = a[2];
                        return Antwort(_Befehl, "DataInOut, " + string.Join(", ", a, 1, a.Length - 1) + ", (on)");
                    case "spm":
                        m_Modus = a[1];
                        m_Geodetic1Aktiv = a.Length > 3 && a[3] == "Geodetic1" && m_Geodetic1 != null;
                        return Antwort(_Befehl, "PVTMode, " + string.Join(", ", a, 1, a.Length - 1));
                    case "sspg":
                        m_Geodetic1 = new[] { double.Parse(a[2], Inv), double.Parse(a[3], Inv), double.Parse(a[4], Inv) };
                        return Antwort(_Befehl, "StaticPosGeodetic, " + string.Join(", ", a, 1, a.Length - 1));
                    case "SL$F?":
                    case "SL&F?":
                        return Kanal(m_Kanal).Substring(Kanal(m_Kanal).IndexOf("TX"));
                    case "SL@S?":
                        return m_Protokoll + "\r\n";
                    case "PEBM":
                        if (a[1] == "CAL") m_EbmDatum = DateTime.Now.ToString("yyyy-MM-dd", Inv);
                        return a[1] == "DATE?" ? "$PEBM,DATE," + m_EbmDatum + "\r\n" : null;
                }
                if (a[0].StartsWith("SL$L?")) return int.Parse(a[0].Substring(5)) <= 8 ? Kanal(int.Parse(a[0].Substring(5))) : "ERROR\r\n";
                int _n = 0;
                if (a[0].StartsWith("SL") && a[0].IndexOf('=') == 4 && !int.TryParse(a[0].Substring(5), out _n)) return "ERROR\r\n";
                if (a[0].StartsWith("SL$F=")) m_Kanal = _n;
                if (a[0].StartsWith("SL@S=")) m_Protokoll = _n;
                if (a[0].StartsWith("SL")) return "OK\r\n";
                if (a[0].StartsWith("PASH")) return null;
                return Antwort(_Befehl, a[0]);
            }
        }

        private static string Antwort(string _Befehl, string _Inhalt)
        {
            return "$R: " + _Befehl.TrimStart('$') + "\r\n  " + _Inhalt + "\r\nCOM3>";
        }

        private static string Kanal(int _n)
        {
            string _f = (430 + _n * 0.025).ToString("0.000", Inv);
            return "CH " + _n + " TX " + _f + " MHz, RX " + _f + " MHz\r\n";
        }

        private static string Satz(string _Inhalt)
        {
            int _cs = 0;
            foreach (char _c in _Inhalt) _cs ^= _c;
            return "$" + _Inhalt + "*" + _cs.ToString("X2") + "\r\n";
        }

        private static string Grad(double _Wert, string _Format)
        {
            double _a = Math.Abs(_Wert);
            return (Math.Floor(_a) * 100 + (_a - Math.Floor(_a)) * 60).ToString(_Format, Inv);
        }

        /// <summary>
        /// Always reports either the position from the constructor or, once spm has activated it,
        /// the Geodetic1 position. The quality is the one given at start, with 12 satellites, HDOP
        /// 0.8 and a geoid separation fixed at 47.5 m, where a real receiver derives all of these
        /// from its current solution.
        /// </summary>
        public string GGA()
        {
            double b, l, h;
            lock (m_Lock)
            {
                bool _g = m_Geodetic1Aktiv;
                b = _g ? m_Geodetic1[0] : m_Breite; l = _g ? m_Geodetic1[1] : m_Laenge; h = _g ? m_Geodetic1[2] : m_Hoehe;
            }
            return Satz(string.Format(Inv, "GPGGA,{0:HHmmss.00},{1},{2},{3},{4},{5},12,0.8,{6:0.000},M,{7:0.000},M,,",
                DateTime.UtcNow, Grad(b, "0000.0000000"), b < 0 ? "S" : "N", Grad(l, "00000.0000000"), l < 0 ? "W" : "E", m_Qualitaet, h - Geoid, Geoid));
        }

        /// <summary>
        /// Sends the same eight GPS and three GLONASS satellites on every call, computed from their
        /// index rather than from any sky position.
        /// </summary>
        private static string GSV()
        {
            StringBuilder _sb = new StringBuilder();
            for (int m = 1; m <= 2; m++)
            {
                string _s = "GPGSV,2," + m + ",08";
                for (int i = (m - 1) * 4 + 1; i <= m * 4; i++)
                    _s += string.Format(Inv, ",{0:00},{1:00},{2:000},{3:00}", i * 3, 15 + i * 8, i * 45 % 360, 30 + i * 2);
                _sb.Append(Satz(_s));
            }
            string _gl = "GLGSV,1,1,03";
            for (int i = 1; i <= 3; i++)
                _gl += string.Format(Inv, ",{0:00},{1:00},{2:000},{3:00}", 64 + i, 20 + i * 15, (i * 110 + 30) % 360, 35 + i);
            return _sb.Append(Satz(_gl)).ToString();
        }
    }
}
