using System;
using System.Drawing;

namespace obmeno
{
    /// <summary>
    /// Skala der Dosenlibelle: der Rand des Kreises entspricht 15 bzw. 30 Einheiten Neigung.
    /// </summary>
    public enum eBackground
    {
        _15 = 15,
        _30 = 30
    }

    /// <summary>
    /// Größe des Steuerelements (normal oder Zoom), Größe der Blase und ihre Pixelposition aus der
    /// Neigung auf der gewählten Skala.
    /// </summary>
    public class Berechnung
    {
        public eBackground m_eBackground = eBackground._15;
        private double m_dSize = 100;
        private double m_dZoomSize = 200;
        private bool m_bZoom = false;
        private int m_nSize = 100;

        public void SetSize(double _Size, double _ZoomSize, eBackground _eBackground)
        {
            m_dSize = _Size;
            m_dZoomSize = _ZoomSize;
            m_eBackground = _eBackground;
            SetSize();
        }

        /// <summary>Übernimmt die Größe des aktuellen Zoom-Zustands.</summary>
        public void SetSize()
        {
            m_nSize = (int)Math.Round(m_bZoom ? m_dZoomSize : m_dSize);
        }

        public int GetSize()
        {
            return m_nSize;
        }

        public bool GetZoom()
        {
            return m_bZoom;
        }

        public void SetZoom(bool _Zoom)
        {
            m_bZoom = _Zoom;
        }

        /// <summary>Die Blase hat ein Achtel des Durchmessers.</summary>
        public int GetBubbleSize()
        {
            return Math.Max(1, m_nSize / 8);
        }

        /// <summary>
        /// Linke obere Ecke der Blase: Mitte plus Neigung / Skala mal nutzbarem Radius; X nach rechts,
        /// Y nach oben, außerhalb der Skala bleibt die Blase am Rand.
        /// </summary>
        public Point GetBubblePos(double _X, double _Y)
        {
            double _Skala = (double)m_eBackground;
            double _Radius = (m_nSize - GetBubbleSize()) / 2.0;
            double _x = _X / _Skala, _y = _Y / _Skala;
            double _Betrag = Math.Sqrt(_x * _x + _y * _y);
            if (_Betrag > 1) { _x /= _Betrag; _y /= _Betrag; }
            return new Point((int)Math.Round(_Radius + _x * _Radius), (int)Math.Round(_Radius - _y * _Radius));
        }
    }
}
