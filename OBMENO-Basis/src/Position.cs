namespace RenviVex
{
    // Positionsstruktur
    public struct Position
    {
        public string Name;
        public string Dateiname;
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public double Std_Lage;
        public double Std_Hoehe;
        // Hinweis: PC, Adapter, GPS
        public double AdapterLänge;
        // Hinweis: PC
        public string DeviceName;
        // Hinweis: Antenne
        public double APC;
    }
}
