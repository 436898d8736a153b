/*
 * Holds one satellite's number, constellation, elevation, azimuth and signal value for Skyplot.
 * Skyplot stores copies made by Clone. List.Remove in Skyplot.SetToSatellite_List relies on
 * Equals, which treats entries with the same number and constellation as equal.
 */
namespace obmeno
{
    //Instanzen von der Klasse Satellite werden zur Parameterübergabe erzeugt, wodurch --> ein weiterer Satellit (mit Daten) in die Satellitenliste eingetragen wird
    public class Satellite
    {
        #region Private Method

        // Satelliten die entfernt werden sollen
        private static Satellite m_ToRemove;
        
        // Satelliten Typ (GPS, GLONASS, SBAS, GALILEO)
        private eSatelliteTyp m_eSatelliteTyp = eSatelliteTyp.None;
        
        // Satelliten Nummer
        private int m_inName = 0;
        
        // 90 Grad ist Zenit
        private double m_doElevation = 0;

        // Norden ist 0 Grad
        private double m_doAzimuth = 0;

        /// <summary>
        /// Signal value. Skyplot colours its bar red below 20, yellow below 40 and green otherwise.
        /// </summary>
        private int m_inDB = 0;

        #endregion

        #region Constructors and Destructors

        public Satellite(int _Name, eSatelliteTyp _SatTyp, double _Elevation, double _Azimuth, int _dB)
        {
            Name = _Name;
            SatTyp = _SatTyp;
            Elevation = _Elevation;
            Azimuth = _Azimuth;
            dB = _dB;
        }
        #endregion

        #region Public Method

        public eSatelliteTyp SatTyp
        {
            get { return (m_eSatelliteTyp); }
            set { m_eSatelliteTyp = value; }
        }

        public int Name
        {
            get { return (m_inName); }
            set { m_inName = value; }
        }

        public double Elevation
        {
            get
            {
                return (m_doElevation);
            }
            set
            {
                m_doElevation = value;
            }
        }

        public double Azimuth
        {
            get
            {
                return (m_doAzimuth);
            }
            set
            {
                m_doAzimuth = value;
            }
        }

        public int dB
        {
            get
            {
                return (m_inDB);
            }
            set
            {
                m_inDB = value;
            }
        }

        /// <summary>
        /// Returns a new instance with the same five values, so changing one does not affect the
        /// other.
        /// </summary>
        public Satellite Clone()
        {
            return new Satellite(Name, SatTyp, Elevation, Azimuth, dB);
        }

        public Satellite ToRemove
        {
            get
            {
                return (m_ToRemove);
            }
        }

        /// <summary>
        /// Two satellites are equal when number and constellation match; position and signal are
        /// ignored. A match also stores obj in the static m_ToRemove.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return (false);
            }

            Satellite Sat = obj as Satellite;

            if (Sat == null)
            {
                return (false);
            }
            else if (m_inName == Sat.Name && m_eSatelliteTyp == Sat.SatTyp)
            {
                m_ToRemove = Sat;
                return (true);
            }
            return false;
        }
        #endregion

    }


}
