using System;
using System.Collections.Generic;

namespace obmeno.Global.UserControls
{
    /// <summary>
    /// Gemittelte Position einer Messung: B (Breite), L (Länge) in Grad, H in m und die
    /// Standardabweichungen der Lage und der Höhe in m.
    /// </summary>
    public struct Position
    {
        private const double GradInMeter = 6378137.0 * Math.PI / 180.0;

        public double B;
        public double L;
        public double H;
        public double Std_Lage;
        public double Std_Hoehe;

        /// <summary>Mittelt die Epochen {B, L, H}; Standardabweichungen mit n - 1.</summary>
        internal static Position Mitteln(IList<double[]> _Epochen)
        {
            Position _Pos = new Position();
            int n = _Epochen.Count;
            if (n == 0) return new Position { B = double.NaN, L = double.NaN, H = double.NaN };
            foreach (double[] e in _Epochen) { _Pos.B += e[0] / n; _Pos.L += e[1] / n; _Pos.H += e[2] / n; }
            if (n < 2) return _Pos;
            double _Lage = 0, _Hoehe = 0, _cosB = Math.Cos(_Pos.B * Math.PI / 180.0);
            foreach (double[] e in _Epochen)
            {
                double dN = (e[0] - _Pos.B) * GradInMeter, dE = (e[1] - _Pos.L) * GradInMeter * _cosB;
                _Lage += dN * dN + dE * dE;
                _Hoehe += (e[2] - _Pos.H) * (e[2] - _Pos.H);
            }
            _Pos.Std_Lage = Math.Sqrt(_Lage / (n - 1));
            _Pos.Std_Hoehe = Math.Sqrt(_Hoehe / (n - 1));
            return _Pos;
        }
    }
}
