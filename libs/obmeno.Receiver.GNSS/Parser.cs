/*
 * Reads the comma-separated fields of single NMEA sentences, without the $ and the checksum, into
 * small value structs. Numbers are parsed with the invariant culture, so a decimal point is
 * expected. Empty or invalid numbers become NaN and invalid integers become 0. The null values
 * give all-NaN starting points, and GSV appends satellites to a list the caller owns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace obmeno.Receiver.GNSS.RegEx.Parser
{
    /// <summary>
    /// Lösungsart eines GGA-Satzes (Qualitätsfeld).
    /// </summary>
    public enum e_POSITION_TYPE
    {
        Invalid = 0,
        GPS = 1,
        DGPS = 2,
        PPS = 3,
        RTK_FIX = 4,
        RTK_FLOAT = 5,
        Estimated = 6,
        Manual = 7,
        Simulation = 8
    }

    public struct GGA_Data
    {
        public DateTime Dt;
        /// <summary>
        /// Decimal degrees, negative for south; filled by Grad.
        /// </summary>
        public double Latitude_Decimal;
        public double Longitude_Decimal;
        public e_POSITION_TYPE PositionType;
        public int SatelliteCount;
        public double HDOP;
        public double Altitude;
        public double GeoidalSeparation;
    }

    public struct GSA_Data
    {
        public int FixType;
        public double PDOP;
        public double HDOP;
        public double VDOP;
    }

    public struct GST_Data
    {
        public double Std_Latitude;
        public double Std_Longitude;
        public double Std_Altitude;
    }

    public struct GSV_Satellite
    {
        public string Talker;
        public int PRN;
        public double Elevation;
        public double Azimuth;
        public int SNR;
    }

    public struct GSV_Data
    {
        public string Talker;
        public List<GSV_Satellite> Satellites;
    }

    /// <summary>
    /// Liest die Felder einzelner NMEA-Sätze (ohne $ und Prüfsumme, an Kommas getrennt).
    /// Leere Zahlenfelder werden NaN bzw. 0.
    /// </summary>
    public static class CL_GNSS
    {
        /// <summary>
        /// GGA starts from a copy of this, so Dt keeps its default when the time field fails to
        /// parse.
        /// </summary>
        public static readonly GGA_Data nullGGA = new GGA_Data { Latitude_Decimal = double.NaN, Longitude_Decimal = double.NaN, Altitude = double.NaN, GeoidalSeparation = double.NaN, HDOP = double.NaN };
        public static readonly GSA_Data nullGSA = new GSA_Data { PDOP = double.NaN, HDOP = double.NaN, VDOP = double.NaN };
        public static readonly GST_Data nullGST = new GST_Data { Std_Latitude = double.NaN, Std_Longitude = double.NaN, Std_Altitude = double.NaN };
        public static readonly GSV_Data nullGSV = new GSV_Data { Satellites = new List<GSV_Satellite>() };

        private static double Zahl(string _s)
        {
            double _d;
            return double.TryParse(_s, NumberStyles.Float, CultureInfo.InvariantCulture, out _d) ? _d : double.NaN;
        }

        /// <summary>
        /// Empty or invalid integers give 0, so a missing quality field reads as Invalid.
        /// </summary>
        private static int Ganzzahl(string _s)
        {
            int _i;
            return int.TryParse(_s, NumberStyles.Integer, CultureInfo.InvariantCulture, out _i) ? _i : 0;
        }

        /// <summary>(d)ddmm.mmmm mit Halbkugel N/S/E/W in Dezimalgrad</summary>
        private static double Grad(string _Wert, string _Halbkugel)
        {
            double _v = Zahl(_Wert);
            // Example: "4807.038" with N gives Floor(48.07038) = 48 degrees, then 7.038 minutes /
            // 60 = 0.1173, so 48.1173; W or S negate it, and an empty field gives NaN.
            double _Grad = Math.Floor(_v / 100);
            double _dec = _Grad + (_v - _Grad * 100) / 60.0;
            return (_Halbkugel == "S" || _Halbkugel == "W") ? -_dec : _dec;
        }

        public static GGA_Data GGA(string[] f)
        {
            GGA_Data _g = nullGGA;
            DateTime _Zeit;
            // Only whole seconds are parsed here; the date is today's UTC date, and any fraction
            // such as ".50" is added back as 0.50 s.
            if (DateTime.TryParseExact(f[1].Split('.')[0], "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out _Zeit))
                _g.Dt = DateTime.UtcNow.Date + _Zeit.TimeOfDay + TimeSpan.FromSeconds(f[1].Contains(".") ? Zahl("0" + f[1].Substring(f[1].IndexOf('.'))) : 0);
            _g.Latitude_Decimal = Grad(f[2], f[3]);
            _g.Longitude_Decimal = Grad(f[4], f[5]);
            _g.PositionType = (e_POSITION_TYPE)Ganzzahl(f[6]);
            _g.SatelliteCount = Ganzzahl(f[7]);
            _g.HDOP = Zahl(f[8]);
            _g.Altitude = Zahl(f[9]);
            // Field 10 is skipped; field 11 is read as the geoidal separation.
            _g.GeoidalSeparation = Zahl(f[11]);
            return _g;
        }

        public static GSA_Data GSA(string[] f)
        {
            // Field 2 is the fix type and fields 15 to 17 are the PDOP, HDOP and VDOP.
            return new GSA_Data { FixType = Ganzzahl(f[2]), PDOP = Zahl(f[15]), HDOP = Zahl(f[16]), VDOP = Zahl(f[17]) };
        }

        public static GST_Data GST(string[] f)
        {
            return new GST_Data { Std_Latitude = Zahl(f[6]), Std_Longitude = Zahl(f[7]), Std_Altitude = Zahl(f[8]) };
        }

        /// <summary>Die Satelliten eines GSV-Satzes (bis zu vier) an die Liste anhängen.</summary>
        public static void GSV(string[] f, List<GSV_Satellite> _Liste)
        {
            // Satellites come in blocks of four fields starting at index 4, and the condition
            // stops before an incomplete trailing block. Example: ten fields leave six after index
            // 4, so one satellite is added.
            for (int i = 4; i + 3 < f.Length; i += 4)
                _Liste.Add(new GSV_Satellite { Talker = f[0].Substring(0, 2), PRN = Ganzzahl(f[i]), Elevation = Zahl(f[i + 1]), Azimuth = Zahl(f[i + 2]), SNR = Ganzzahl(f[i + 3]) });
        }
    }
}
