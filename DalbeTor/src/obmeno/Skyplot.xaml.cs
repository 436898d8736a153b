/*
 * Draws a square sky chart of satellites inside a WPF control and keeps the list it draws from.
 * Callers fill the list with SetToSatellite_List, which keeps one entry per number and
 * constellation, or empty it with ClearSatellite_List. They then call GetSkyplot with the
 * available size; it sizes the chart, stores the chart's side in m_HeightSat and calls
 * DrawSkyplot, which rebuilds every marker from the list. drawSatellitePos reads m_HeightSat, so
 * markers are placed for the current size only after GetSkyplot has run. The constellation
 * checkboxes bind to the With... properties, whose setters redraw at once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using aldenor.Language;
using System.Windows.Threading;

namespace obmeno
{
    public partial class Skyplot : UserControl
    {

        #region Private Methods

        // Die Seitenlänge des Skyplots ohne die Höhe der Grid_Legende
        private int m_Size = 0;
        
        /// <summary>
        /// Extra height added below the chart for the legend when a constructor sizes MainGrid, so
        /// the total height is Size + 310.
        /// </summary>
        private int m_Legende = 310;

        /// <summary>
        /// Reused by drawSatellitePos; because Point is a struct, each caller gets a copy of its
        /// value at the time of return.
        /// </summary>
        private System.Windows.Point Sat_Point = new Point ();

        // Die Breite des Satellitenbalkens
        private int m_Width = 14;
        
        // Die Höhe des Satellitenbalkens
        private int m_Height_1 = 14;

        // Die Höhe des Satellitenbarometers
        private int m_Height_2 = 5;

        /// <summary>
        /// m_WithLegend is read only by GetSkyplot, and the other flags filter constellations in
        /// DrawSkyplot. At start only GPS and GLONASS markers are drawn.
        /// </summary>
        private bool m_WithLegend = true;
        private bool m_WithGPS = true;
        private bool m_WithGlonass = true;
        private bool m_WithGalileo = false;
        private bool m_WithBeidou = false;
        private bool m_WithSbas = false;

        // List mit allen subscribed Satelliten
        private List<Satellite> m_Satellite_List = new List<Satellite>();

        // Die Höhe und Breite der Gridsatelliteplot
        private double m_HeightSat = 0;

        /// <summary>
        /// When set, DrawSkyplot replaces the list with ten fixed GPS entries: the zenith, the four
        /// compass points on the horizon, and 15° elevation steps due east.
        /// </summary>
        private bool mTest = false;
       #endregion
        
        #region Constructors and Destructors

        /// <summary>
        /// Builds the control without sizing or translating it. Setting each checkbox's DataContext
        /// to the control is what lets its IsChecked binding reach the matching With... property.
        /// </summary>
        private Skyplot()
        {
            InitializeComponent();
            CB_GPS.DataContext = this;
            CB_GLONASS.DataContext = this;
            CB_GALILEO.DataContext = this;
            CB_BEIDOU.DataContext = this;
            CB_SBAS.DataContext = this;
        }

        /// <summary>
        /// Sizes the root grid to Size wide and Size + m_Legende high, then loads German texts.
        /// Convert.ToInt32 rounds Size to a whole number.
        /// </summary>
        public Skyplot(double Size)
        {
            m_Size = Convert.ToInt32(Size);
            InitializeComponent();
            CB_GPS.DataContext = this;
            CB_GLONASS.DataContext = this;
            CB_GALILEO.DataContext = this;
            CB_BEIDOU.DataContext = this;
            CB_SBAS.DataContext = this;
            MainGrid.Width = m_Size;
            MainGrid.Height = m_Size + m_Legende;
            Translate(eAldenorLanguage.Deutsch);
        }

        /// <summary>
        /// Same as the one-argument constructor, but loads the texts for the given language.
        /// </summary>
        public Skyplot(double Size, eAldenorLanguage eSprache)
        {
            m_Size = Convert.ToInt32(Size);
            InitializeComponent();
            CB_GPS.DataContext = this;
            CB_GLONASS.DataContext = this;
            CB_GALILEO.DataContext = this;
            CB_BEIDOU.DataContext = this;
            CB_SBAS.DataContext = this;
            MainGrid.Width = m_Size;
            MainGrid.Height = m_Size + m_Legende;
            Translate(eSprache);
        }

        #endregion
        
        #region Private Methods

        /// <summary>
        /// Maps elevation and azimuth to the top-left margin of a marker inside Grid_Skyplot_Sat.
        /// The radius r is half the chart minus its two 15-pixel border rows, and the distance from
        /// the centre is r·(1 − elevation/90), so 90° lands in the centre and 0° on the rim.
        /// Subtracting 90° from azimuth puts north at the top and east to the right, because screen
        /// Y grows downward. Adding r moves the origin to the centre, and half the marker size is
        /// subtracted. Example: side 240, elevation 45, azimuth 90 gives r 105, distance 52.5, X
        /// 150, Y 98.
        /// </summary>
        private System.Windows.Point drawSatellitePos(double elevation, double azimuth)
        {
            double _OffsetHeightLine = (m_HeightSat - Border_Grid_Skyplot.ActualHeight*2) / 2;
            double _PointOnHeightLine = _OffsetHeightLine + elevation * -(_OffsetHeightLine / 90);
            double _Rad = ConvertDegtoRad(azimuth - 90);
            double _X = Math.Cos(_Rad) * _PointOnHeightLine;
            double _Y = Math.Sin(_Rad) * _PointOnHeightLine;
            double _X_Verschiebung = _X + _OffsetHeightLine - m_Width / 2;
            double _Y_Verschiebung = _Y + _OffsetHeightLine - m_Height_1 / 2;
            // Both coordinates are truncated to whole pixels.
            Sat_Point.X = (int)_X_Verschiebung;
            Sat_Point.Y = (int)_Y_Verschiebung;
            return Sat_Point;

        }

        private double ConvertDegtoRad(double deg)
        {
            return (Math.PI/180)*deg;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Only empties the data; the chart keeps its markers until GetSkyplot or a constellation
        /// flag redraws it.
        /// </summary>
        public void ClearSatellite_List()
        {
            m_Satellite_List.Clear();
        }

        /// <summary>
        /// Wraps the values in a Satellite and stores it through the overload below.
        /// </summary>
        public void SetToSatellite_List(int Name, eSatelliteTyp Typ, double Elevation, double Azimuth, int dB)
        {
            Satellite _Sat = new Satellite (Name, Typ, Elevation, Azimuth, dB);
            SetToSatellite_List (_Sat);
        }

        /// <summary>
        /// Adding through this method keeps at most one entry per satellite number and
        /// constellation. An existing match is removed before a copy of Sat is added, so later
        /// changes to the caller's object do not reach the list. List.Remove finds the match
        /// through Satellite.Equals, which compares number and type. The loop breaks right after
        /// removing, because changing a List while foreach enumerates it throws.
        /// </summary>
        public void SetToSatellite_List(Satellite Sat)
        {
            foreach (Satellite _Sat in m_Satellite_List)
                if (_Sat.Name == Sat.Name && _Sat.SatTyp == Sat.SatTyp)
                {
                    m_Satellite_List.Remove(Sat);
                    break;
                }
            m_Satellite_List.Add(Sat.Clone());
        }

        /// <summary>
        /// Fits the chart into AktWidth × AktHeight and then redraws; 290 pixels are reserved for
        /// the legend unless WithLegend is false. When the remaining height is less than the width,
        /// the Abs expression reduces to AktHeight − reserve − 20, so 500 × 300 gives 190.
        /// Otherwise the side is AktWidth − 20, so 700 × 300 gives 280. The 20 is twice the
        /// legend's top margin of 10 from the XAML.
        /// </summary>
        public void GetSkyplot(double AktHeight, double AktWidth)
        {
            double _Skyplot_Height = 50 + 240;
            //_Skyplot_Height: 50 für Grid_Item, _240 für die GridSkyplot

            if (m_WithLegend == false)
            {
                // Collapses the legend and drops the reserve, so the chart may use the full
                // height.
                Grid_Legende.Height = 0;
                _Skyplot_Height = 0;
            }
            else
                Grid_Legende.Height = double.NaN;
            // Any exception while sizing is swallowed, and the redraw below still runs with
            // the side the chart keeps.
            try
            {
                MainGrid.Width = AktWidth;
                MainGrid.Height = AktHeight;
                
                if (AktHeight - _Skyplot_Height < AktWidth)
                {
                    m_HeightSat = AktWidth - Math.Abs((AktHeight) - (_Skyplot_Height) - AktWidth - Grid_Legende.Margin.Top * 2);
                    Grid_Skyplot.Height = m_HeightSat;
                    Grid_Skyplot.Width = m_HeightSat;
                }
                else
                {
                    m_HeightSat = AktWidth - Grid_Legende.Margin.Top * 2;
                    Grid_Skyplot.Height = m_HeightSat;
                    Grid_Skyplot.Width = m_HeightSat;
                }
            }
            catch
            {
                m_HeightSat = Grid_Skyplot.Height;
            }
            DrawSkyplot();
        }

        /// <summary>
        /// Removes all markers, then builds one small grid for each listed satellite whose
        /// constellation is enabled. The grid has a 14-pixel row with the number in a coloured box
        /// and a 5-pixel row with the signal bar. Each grid is placed by the top-left margin from
        /// drawSatellitePos. An exception stops the loop and leaves the markers already added in
        /// place.
        /// </summary>
        private void DrawSkyplot()
        {
            clearSkyplot();

            try
            {
                if (mTest)
                {
                    m_Satellite_List.Clear();

                    m_Satellite_List.Add(new Satellite(1, eSatelliteTyp.GPS, 90, 0, 100));
                    m_Satellite_List.Add(new Satellite(2, eSatelliteTyp.GPS, 0, 0, 100));
                    m_Satellite_List.Add(new Satellite(3, eSatelliteTyp.GPS, 0, 90, 100));
                    m_Satellite_List.Add(new Satellite(4, eSatelliteTyp.GPS, 0, 180, 100));
                    m_Satellite_List.Add(new Satellite(5, eSatelliteTyp.GPS, 0, 270, 100));
                    m_Satellite_List.Add(new Satellite(6, eSatelliteTyp.GPS, 75, 90, 100));
                    m_Satellite_List.Add(new Satellite(7, eSatelliteTyp.GPS, 60, 90, 100));
                    m_Satellite_List.Add(new Satellite(8, eSatelliteTyp.GPS, 45, 90, 100));
                    m_Satellite_List.Add(new Satellite(9, eSatelliteTyp.GPS, 30, 90, 100));
                    m_Satellite_List.Add(new Satellite(10, eSatelliteTyp.GPS, 15, 90, 100));
                }
                // Hidden constellations are skipped here but stay in the list, so turning a flag
                // back on redraws them.
                foreach (Satellite _Sat in m_Satellite_List)
                {
                    if (m_WithGPS == false)
                    {
                        if (_Sat.SatTyp == eSatelliteTyp.GPS)
                        {
                            continue;
                        }
                    }

                    if (m_WithGlonass == false)
                    {
                        if (_Sat.SatTyp == eSatelliteTyp.GLONASS)
                        {
                            continue;
                        }
                    }

                    if (m_WithGalileo == false)
                    {
                        if (_Sat.SatTyp == eSatelliteTyp.GALILEO)
                        {
                            continue;
                        }
                    }

                    if (m_WithSbas == false)
                    {
                        if (_Sat.SatTyp == eSatelliteTyp.SBAS)
                        {
                            continue;
                        }
                    }

                    if (m_WithBeidou == false)
                    {
                        if (_Sat.SatTyp == eSatelliteTyp.BEIDOU)
                        {
                            continue;
                        }
                    }

                    Grid gridSatellite = new Grid();
                    RowDefinition RowDefinition_1 = new RowDefinition();
                    RowDefinition RowDefinition_2 = new RowDefinition();
                    ColumnDefinition ColumnDefinition = new ColumnDefinition();

                    RowDefinition_1.Height = new GridLength(m_Height_1);
                    RowDefinition_2.Height = new GridLength(m_Height_2);
                    ColumnDefinition.Width = new GridLength(m_Width);

                    gridSatellite.RowDefinitions.Add(RowDefinition_1);
                    gridSatellite.RowDefinitions.Add(RowDefinition_2);
                    gridSatellite.ColumnDefinitions.Add(ColumnDefinition);

                    // Kreis des Satelliten Namens
                    Border Sat_Ellipse = new Border();
                    Sat_Ellipse.BorderBrush = System.Windows.Media.Brushes.Silver;
                    Sat_Ellipse.BorderThickness  = new Thickness (1);
                    Sat_Ellipse.Width = 15;
                    Sat_Ellipse.Height = 15;
                    
                    //Kreis des Satelliten dB
                    Border Sat_Height = new Border();
                    Sat_Height.BorderBrush = System.Windows.Media.Brushes.Silver;
                    Sat_Height.BorderThickness = new Thickness(1);
                    Sat_Height.Width = 15;
                    Sat_Height.Height = 5;

                    // Satelliten Name
                    TextBlock Sat_Name = new TextBlock();
                    Sat_Name.Text = _Sat.Name.ToString();
                    Sat_Name.Height = m_Height_1;
                    Sat_Name.Width = m_Width;
                    Sat_Name.FontSize = 9;
                    Sat_Name.TextAlignment = System.Windows.TextAlignment.Center;
                    Sat_Name.Margin = new Thickness(-2, 00, -2, 0);
                    // Colours match the legend boxes in the XAML, and BeiDou uses black text. A
                    // satellite of type None gets no background and the default text colour.
                    switch (_Sat.SatTyp)
                    {
                        case eSatelliteTyp.GPS:
                            Sat_Ellipse.Background = System.Windows.Media.Brushes.Blue;
                            Sat_Name.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case eSatelliteTyp.GLONASS:
                            Sat_Ellipse.Background = System.Windows.Media.Brushes.Red;
                            Sat_Name.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case eSatelliteTyp.GALILEO:
                            Sat_Ellipse.Background = System.Windows.Media.Brushes.Magenta;
                            Sat_Name.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case eSatelliteTyp.SBAS:
                            Sat_Ellipse.Background = System.Windows.Media.Brushes.Gray;
                            Sat_Name.Foreground = System.Windows.Media.Brushes.White;
                            break;
                        case eSatelliteTyp.BEIDOU:
                            Sat_Ellipse.Background = System.Windows.Media.Brushes.Orange;
                            Sat_Name.Foreground = System.Windows.Media.Brushes.Black;
                            break;
                    }



                    // Satelliten Bar
                    System.Windows.Shapes.Rectangle Sat_Bar = new System.Windows.Shapes.Rectangle();
                    Sat_Bar.Height = m_Height_2;
                    Sat_Bar.Width = m_Width;
                    // Signal thresholds: below 20 is red, 20 to 39 is yellow, and 40 or more is
                    // green. These match the Schwach, Ausreichend and Stark legend rows.
                    if (_Sat.dB < 20) Sat_Bar.Fill = System.Windows.Media.Brushes.Red;
                    else if (_Sat.dB < 40) Sat_Bar.Fill = System.Windows.Media.Brushes.Yellow;
                    else Sat_Bar.Fill = System.Windows.Media.Brushes.Green;

                    // Anker setzen
                    Sat_Ellipse.Child = Sat_Name;
                    Sat_Height.Child = Sat_Bar;


                    // Nachbearbeitung wie das ganze Bild angezeigt wird
                    System.Windows.Controls.Grid.SetColumn(Sat_Ellipse, 0);
                    System.Windows.Controls.Grid.SetRow(Sat_Ellipse, 0);
                    System.Windows.Controls.Grid.SetColumnSpan(Sat_Ellipse, 1);
                    System.Windows.Controls.Grid.SetRowSpan(Sat_Ellipse, 1);

                    System.Windows.Controls.Grid.SetColumn(Sat_Height, 0);
                    System.Windows.Controls.Grid.SetRow(Sat_Height, 1);
                    System.Windows.Controls.Grid.SetColumnSpan(Sat_Height, 1);
                    System.Windows.Controls.Grid.SetRowSpan(Sat_Height, 1);

                    // Balken in the GridSatellitePlot hinzufügen
                    gridSatellite.Children.Add(Sat_Ellipse);
                    gridSatellite.Children.Add(Sat_Height);

                    // Berechnung einer Pos in _x_ und _y_ Richtung mit Pos*Skyplot_Height/2
                    System.Windows.Point _Point = drawSatellitePos(_Sat.Elevation, _Sat.Azimuth);

                    // The point is used as the left and top margin, so the marker's top-left
                    // corner sits on it.
                    gridSatellite.Margin = new Thickness(_Point.X, _Point.Y, 0, 0);
                    System.Windows.Controls.Grid.SetColumn(gridSatellite, 0);
                    System.Windows.Controls.Grid.SetRow(gridSatellite, 0);

                    System.Windows.Controls.Grid.SetColumnSpan(gridSatellite, 3);
                    System.Windows.Controls.Grid.SetRowSpan(gridSatellite, 3);

                    // Balken in the GridSkyplot_Sat hinzufügen
                    Grid_Skyplot_Sat.Children.Add(gridSatellite);
                }
            }
            catch
            {
            }
        }
        
        private void clearSkyplot()
        {
            if (Grid_Skyplot_Sat.Children.Count > 0)
                Grid_Skyplot_Sat.Children.Clear();
        }

        /// <summary>
        /// Read only by GetSkyplot, so a change shows at its next call; this setter does not
        /// redraw.
        /// </summary>
        public bool WithLegend
        {
            get
            {
                return (m_WithLegend);
            }
            set
            {
                m_WithLegend = value;
            }
        }

        /// <summary>
        /// Each of the five constellation flags redraws immediately when set, whether the change
        /// comes from code or from the bound checkbox.
        /// </summary>
        public bool WithGPS
        {
            get
            {
                return (m_WithGPS);
            }
            set
            {
                m_WithGPS = value;
                DrawSkyplot ();
            }
        }
        public bool WithGlonass
        {
            get
            {
                return (m_WithGlonass);
            }
            set
            {
                m_WithGlonass = value;
                DrawSkyplot();
            }
        }
        public bool WithGalileo
        {
            get
            {
                return (m_WithGalileo);
            }
            set
            {
                m_WithGalileo = value;
                DrawSkyplot();
            }
        }
        public bool WithBeidou
        {
            get
            {
                return (m_WithBeidou);
            }
            set
            {
                m_WithBeidou = value;
                DrawSkyplot();
            }
        }
        public bool WithSbas
        {
            get
            {
                return (m_WithSbas);
            }
            set
            {
                m_WithSbas = value;
                DrawSkyplot();
            }
        }

        // Übersetzung von Sprachdatei
        #region Sprachversion

        public static aldenor.Language.CL_aldenorLanguageSettings m_cl_gtcLanguageSettings = new aldenor.Language.CL_aldenorLanguageSettings();

        /// <summary>
        /// Loads the Skyplot language section from the embedded resource, then sets the compass
        /// letters and the legend captions. The result replaces the static settings object that all
        /// Skyplot instances share. Each lookup passes a key and "Fehler" as the second argument.
        /// </summary>
        private void Translate(eAldenorLanguage eSprache)
        {
            m_cl_gtcLanguageSettings = obmeno.Util.Translation.Instance.Init("Skyplot", DalbeTor.Properties.Resources.gtcOBMENO_Resources_Skyplot, eSprache);

            // welche Textboxen existieren
            txt_Norden.Text = m_cl_gtcLanguageSettings.Translate("txt_Norden", "Fehler");
            txt_Osten.Text = m_cl_gtcLanguageSettings.Translate("txt_Osten", "Fehler");
            txt_Süden.Text = m_cl_gtcLanguageSettings.Translate("txt_Süden", "Fehler");
            txt_Westen.Text = m_cl_gtcLanguageSettings.Translate("txt_Westen", "Fehler");
            txt_Stark.Text = m_cl_gtcLanguageSettings.Translate("txt_Stark", "Fehler");
            txt_Ausreichend.Text = m_cl_gtcLanguageSettings.Translate("txt_Ausreichend", "Fehler");
            txt_Schwach.Text = m_cl_gtcLanguageSettings.Translate("txt_Schwach", "Fehler");
            txt_Satelliten.Text = m_cl_gtcLanguageSettings.Translate("txt_Satelliten", "Fehler");
            // This key is txt_Signalstärke, not the control name txt_Signal.
            txt_Signal.Text = m_cl_gtcLanguageSettings.Translate("txt_Signalstärke", "Fehler");
        }

        #endregion


       

        #endregion


    }

    /// <summary>
    /// Constellations the chart knows. None is the Satellite default and has no colour case in
    /// DrawSkyplot.
    /// </summary>
    public enum eSatelliteTyp
    {
        None = 0,

        GPS = 1,

        GLONASS = 2,

        SBAS = 3,

        GALILEO = 4,

        BEIDOU = 5

    }
}
