/*
 * Turns the receiver's raw byte stream into NMEA sentences. Incoming bytes are buffered as ASCII
 * and split into complete lines. Each line whose checksum matches is dispatched by its
 * three-letter type to the field parsers in Parser. GGA results are also kept in the GGA field,
 * and GSV satellites are collected over the numbered sentences of one sequence and reported as a
 * single list after the last one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using obmeno.COM_TCP;
using P = obmeno.Receiver.GNSS.RegEx.Parser;

namespace obmeno.Receiver.GNSS.RegEx
{
    public static class GNSS_Events
    {
        public class GGA_Data : EventArgs { public P.GGA_Data Response; }
        public class GSA_Data : EventArgs { public P.GSA_Data Response; }
        public class GST_Data : EventArgs { public P.GST_Data Response; }
        public class GSV_Data : EventArgs { public P.GSV_Data Response; }
    }

    /// <summary>
    /// Zerlegt den Datenstrom des Empfängers in NMEA-Sätze, prüft deren Prüfsumme und meldet
    /// GGA, GSA, GST und (nach dem letzten Satz einer Folge) GSV.
    /// </summary>
    public class CL_GNSS
    {
        private readonly StringBuilder m_Puffer = new StringBuilder();
        private readonly List<P.GSV_Satellite> m_GSV = new List<P.GSV_Satellite>();

        public event EventHandler<GNSS_Events.GGA_Data> OnChangeGGA;
        public event EventHandler<GNSS_Events.GSA_Data> OnChangeGSA;
        public event EventHandler<GNSS_Events.GST_Data> OnChangeGST;
        public event EventHandler<GNSS_Events.GSV_Data> OnChangeGSV;

        /// <summary>
        /// Starts as the all-NaN default and holds the last valid GGA after that.
        /// </summary>
        public P.GGA_Data GGA = P.CL_GNSS.nullGGA;

        public void Connection_OnReceiving_NMEA(object sender, DataStreamEventArgs e)
        {
            m_Puffer.Append(Encoding.ASCII.GetString(e.Data));
            string _Text = m_Puffer.ToString();
            // Only text up to the last newline is handled; a trailing partial sentence stays
            // buffered for the next chunk.
            int _Ende = _Text.LastIndexOf('\n');
            if (_Ende < 0) return;
            m_Puffer.Remove(0, _Ende + 1);
            foreach (string _Zeile in _Text.Substring(0, _Ende).Split('\n'))
                Satz(_Zeile.Trim());
        }

        /// <summary>Prüfsumme: XOR aller Zeichen zwischen $ und *</summary>
        public static bool Pruefsumme(string _Satz)
        {
            int _Stern = _Satz.IndexOf('*');
            // Requires a leading $, a '*' and at least two characters after it.
            if (!_Satz.StartsWith("$") || _Stern < 0 || _Stern + 3 > _Satz.Length) return false;
            int _cs = 0;
            // Example: for "$AB*03", 'A' (0x41) XOR 'B' (0x42) gives 0x03, formatted as "03",
            // which matches.
            for (int i = 1; i < _Stern; i++) _cs ^= _Satz[i];
            return _Satz.Substring(_Stern + 1, 2).Equals(_cs.ToString("X2"), StringComparison.OrdinalIgnoreCase);
        }

        private void Satz(string _Satz)
        {
            if (!Pruefsumme(_Satz)) return;
            string[] f = _Satz.Substring(1, _Satz.IndexOf('*') - 1).Split(',');
            // The address must be two talker letters plus three type letters, as in GPGGA, so
            // Substring(2) yields the type.
            if (f[0].Length != 5) return;
            // Sentences with too few fields make the parsers index past the array; the catch below
            // drops them.
            try
            {
                switch (f[0].Substring(2))
                {
                    case "GGA":
                        GGA = P.CL_GNSS.GGA(f);
                        OnChangeGGA?.Invoke(this, new GNSS_Events.GGA_Data { Response = GGA });
                        break;
                    case "GSA":
                        OnChangeGSA?.Invoke(this, new GNSS_Events.GSA_Data { Response = P.CL_GNSS.GSA(f) });
                        break;
                    case "GST":
                        OnChangeGST?.Invoke(this, new GNSS_Events.GST_Data { Response = P.CL_GNSS.GST(f) });
                        break;
                    case "GSV":
                        // Field 2 is the sentence number and field 1 the total; sentence 1 starts
                        // a new list, and a copy is reported when both are equal.
                        if (f[2] == "1") m_GSV.Clear();
                        P.CL_GNSS.GSV(f, m_GSV);
                        if (f[1] == f[2])
                            OnChangeGSV?.Invoke(this, new GNSS_Events.GSV_Data { Response = new P.GSV_Data { Talker = f[0].Substring(0, 2), Satellites = new List<P.GSV_Satellite>(m_GSV) } });
                        break;
                }
            }
            catch (IndexOutOfRangeException) { }
        }
    }
}
