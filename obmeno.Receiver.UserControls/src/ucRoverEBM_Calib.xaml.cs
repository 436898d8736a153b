/*
 * Calibration dialog for a receiver. The constructor loads the language table, sets the texts and
 * keeps the receiver. Clicking the start button swaps the button row for a progress bar, starts a
 * 100 ms timer and calls EBM_Kalib on the receiver. Each tick raises the bar by one. When it
 * reaches Maximum, the timer is stopped and unhooked, the layout is restored,
 * EBM_Kalib_Date_Auslesen is called and the window is hidden.
 */
using aldenor.Language;
using obmeno.Receiver.Konfig;
using obmeno.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obmeno.Receiver.UserControls
{
    /// <summary>
    /// Interaktionslogik für ucRoverEBM_Calib.xaml
    /// </summary>
    public partial class ucRoverEBM_Calib : Window
    {
        /// <summary>
        /// Static, so every instance shares one table, and SetLanguage from any instance replaces
        /// it for all.
        /// </summary>
        public static CL_aldenorLanguageSettings m_cl_aldenorLanguageSettings = new CL_aldenorLanguageSettings();
        public static eAldenorLanguage m_eAldenorLanguage = eAldenorLanguage.Deutsch;
        private string m_csProgramm = string.Empty;
        private System.Windows.Threading.DispatcherTimer m_clTimer = new System.Windows.Threading.DispatcherTimer();
        private CL_Receiver m_cl_Receiver;

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event ensures.
            DragMove();
        }

        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MyClose();
        }

        public void MyClose()
        {
            // Hides instead of closing, so the same instance can be shown again through MyShow.
            this.Visibility = Visibility.Hidden;
        }

        public void MyShow()
        {
            this.Visibility = Visibility.Visible;

        }

        internal static void SetLanguage(eAldenorLanguage eLanguage)
        {
            m_cl_aldenorLanguageSettings = Translation.Instance.Init("Receiver_UserControls", Properties.Resources.aldenorOBMENO_Resources_Receiver_UserControls, eLanguage);

            m_eAldenorLanguage = eLanguage;
        }

        //Übersetzt
        private void Translate()
        {
           lbl_Kopf.Content= m_csProgramm.ToUpper() + " - " + m_cl_aldenorLanguageSettings.Translate("ID_EBM_Titel", "ID_EBM_Titel");
           txt_Anweisung.Text = m_cl_aldenorLanguageSettings.Translate("ID_EBM_Anweisung_1", "ID_EBM_Anweisung_1");
           btn_EBM_Kalib.Content=m_cl_aldenorLanguageSettings.Translate("ID_EBM_Start", "ID_EBM_Start");
        }

        /// <summary>
        /// Startet die EBM Kalibrierung
        /// </summary>
        private void btn_EBM_Kalib_Click(object sender, RoutedEventArgs e)
        {
            // Resets the bar so the tick count starts again from zero on each run.
            PB_Calib.Value = 0;
            Row_PB.Height = new GridLength(70);
            Row_Button.Height = new GridLength(0);
            PB_Calib.Visibility = System.Windows.Visibility.Visible;
            btn_EBM_Kalib.Visibility = System.Windows.Visibility.Hidden;

            picOBMENO.Visibility = System.Windows.Visibility.Hidden;
            
            m_clTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            m_clTimer.IsEnabled = true;
            // The handler is added on each click and removed again at completion, so ticks do not
            // double up across runs.
            m_clTimer.Tick += m_clTimer_Tick;
            m_clTimer.Start();

            // The bar is driven only by the timer. The run lasts Maximum × 100 ms, for example 10
            // s for a Maximum of 100.
            m_cl_Receiver.EBM_Kalib();
        }

        private void m_clTimer_Tick(object sender, EventArgs e)
        {
            PB_Calib.Value++;

            if (PB_Calib.Value == PB_Calib.Maximum)
            {
                m_clTimer.Stop();
                m_clTimer.Tick-=new EventHandler(m_clTimer_Tick);
                Row_PB.Height = new GridLength(0);
               
                Row_Button.Height = new GridLength(70);
              
                PB_Calib.Visibility = System.Windows.Visibility.Hidden;
                btn_EBM_Kalib.Visibility = System.Windows.Visibility.Visible;
                picOBMENO.Visibility = System.Windows.Visibility.Visible;
                // Called only after the bar is full, once the timed wait has passed.
                m_cl_Receiver.EBM_Kalib_Date_Auslesen();
                MyClose();
            }
        }

        public ucRoverEBM_Calib(string _csProgramm, eAldenorLanguage _eLanguage, CL_Receiver _Data)
        {
            InitializeComponent();
            m_csProgramm = _csProgramm;
            SetLanguage(_eLanguage);
            Translate();
            // Assigned after Translate. The start button and the timer handler depend on it.
            m_cl_Receiver = _Data;
        }
    }
}
