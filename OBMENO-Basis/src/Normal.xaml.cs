/*
 * Lets the user pick a base in an embedded selection view, then connect or disconnect a receiver
 * through the parent window. While connected, it polls GGA data every 250 ms to show latitude,
 * longitude and height. The constructor sets the language before it builds the two child views,
 * then shows the setting view. Navigate_Auswahl swaps to the selection view and subscribes to its
 * DoAktion event; the handler stores the chosen base and returns through Navigate_Normal, which
 * unsubscribes again. The connection state is held in the Verbinden button's selected flag, and
 * the online/offline borders are refreshed after every click and every tick.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using aldenor.Language;
using obmeno.Global.Classes;
using obmeno.Receiver.Konfig;
using obmeno.WPF.OBMENO_Button;

namespace RenviVex
{
    /// <summary>
    /// Normal.xaml.cs
    /// </summary>
    public partial class Normal : UserControl
    {
        // Inits
        private string csSerialPort = string.Empty;
        private int nCBO_Selected = -1;                                                       // Index der ausgewählten Combo-Box                            
        private List<Position> m_liPosition = null;
        /// <summary>
        /// Created once with the control and reused for every connection; its Tick handler is
        /// rewired on each successful connect.
        /// </summary>
        private DispatcherTimer m_clTimer = new DispatcherTimer();         // Timer
        /// <summary>
        /// Set only when a selection is confirmed with a non-empty name; connecting reads its
        /// ConnectionData and the tick reads its APC, so Verbinden stays disabled until it is set.
        /// </summary>
        internal CL_Base m_clBase = null;
        internal MainWindow m_clParentPage = null;

        internal UC_Normal_Setzen m_ucNormalSetzten = null;
        internal UC_Normal_Auswahl m_ucNormalAuswahl = null;

        private eAldenorLanguage m_eLanguage = eAldenorLanguage.Auto;

        /// <summary>
        /// Konstruktor von Seite Normal
        /// </summary>
        public Normal(MainWindow _clParentPage, eAldenorLanguage _eLanguage)
        {
            InitializeComponent();

            // Globale Infos
            m_clParentPage = _clParentPage;

            // Sprache
            ChangeLanguage(_eLanguage);

            // ChangeLanguage above runs before these views exist, so Translate's null checks skip
            // them there and the language reaches them through these constructors instead.
            this.m_ucNormalSetzten = new UC_Normal_Setzen(this, this.m_eLanguage);
            this.m_ucNormalAuswahl = new UC_Normal_Auswahl(this, this.m_eLanguage);

            // Also removes a DoAktion handler, which does nothing here because none is subscribed
            // yet.
            Navigate_Normal();
        }

        /// <summary>
        /// Sprache wurde geändert => Übersetzen
        /// </summary>
        public void ChangeLanguage(eAldenorLanguage _eLanguage)
        {
            this.m_eLanguage = _eLanguage;

            Translate();
        }

        /// <summary>
        /// Button Click: Verbinden
        /// </summary>
        /// <param name="sender">Object: Button übergben</param>
        /// <param name="e">WPF-Routingerignis</param>
        private void btn_Verbinden_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.StartSplash();

            // A selected button means a connection is currently open.
            if (btn_Verbinden.GetIsSelected())
            {
                // Verbindung trennen
                this.m_clTimer.Stop();
                m_clParentPage.Verbindung_Close();

                // Verbindung wurde getrennt => Button Display ändern
                btn_Verbinden.Content = App.Translate("ID_Verbinden");

                btn_Verbinden.SetIsSelected(false);
                btn_Basis.IsEnabled = true;
                this.m_ucNormalSetzten.VerbindungIsOpen(false);
            }

            // Keine Verbindung besteht => Verbinden
            else
            {
                // Receiver löschen (alle Einstellungen rücksetzen)
                m_clParentPage.clReceiver = null;

                // aktuelle Empfängereinstellung übertragen
                m_clParentPage.clReceiver = new CL_Receiver(ePositionMode.RTK_Network_Korrekturen, eKorrekturdaten.GGA_from_Receiver);

                // If connecting fails, the button stays unselected and the timer is not started;
                // Check_Verbindung below still runs and shows the offline border.
                if (this.m_clParentPage.Verbindung_Verbinden(this.m_clBase.Connection.ConnectionData))
                {
                    // Verbindung wurde hergestellt => Button Display ändern
                    btn_Verbinden.SetIsSelected(true);
                    btn_Verbinden.Content = App.Translate("ID_Trennen");

                    // Top-Info updaten
                    this.m_clTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
                    this.m_clTimer.IsEnabled = true;
                    // Removing before adding keeps exactly one subscription, so repeated connect
                    // cycles do not make each tick run the handler several times.
                    this.m_clTimer.Tick -= new EventHandler(m_clTimer_Tick);
                    this.m_clTimer.Tick += new EventHandler(m_clTimer_Tick);
                    this.m_clTimer.Start();

                    // The base cannot be changed while a connection is open.
                    btn_Basis.IsEnabled = false;
                    this.m_ucNormalSetzten.VerbindungIsOpen(true);
                }
            }

            Check_Verbindung();
            m_clParentPage.Vorgang_Ausblenden();

            MainWindow.StopSplash();
        }

        private void Check_Verbindung()
        {
            // Online requires an open connection (the flag or a successful check) and a receiver
            // type other than Undefined; otherwise the offline border is shown.
            if ((this.m_clParentPage.clConnection.Verbindung || this.m_clParentPage.clConnection.CheckConnection()) && this.m_clParentPage.clReceiverData.Receivertyp != obmeno.Receiver.Konfig.eReceiverType.Undefined)
            {
                Border_Online.Visibility = Visibility.Visible;
                Border_Offline.Visibility = Visibility.Collapsed;
            }
            else
            {
                Border_Online.Visibility = Visibility.Collapsed;
                Border_Offline.Visibility = Visibility.Visible;
            }

            // Copies the current GGA timestamp to the parent on every check, whether the state is
            // online or offline.
            this.m_clParentPage.m_DtGGA = this.m_clParentPage.clGNSS.GGA.Dt;
        }

        /// <summary>
        /// Timer Event
        /// Update Top-Informationen
        /// </summary>
        private void m_clTimer_Tick(object sender, EventArgs e)
        {
            // Stopping during the work and restarting at the end keeps ticks from piling up when
            // an update takes longer than 250 ms; the next interval counts from the end of the
            // handler.
            this.m_clTimer.Stop();
            // If any one of the three values is NaN, all three labels show the placeholder.
            if (!Double.IsNaN(this.m_clParentPage.m_clGGA.Latitude_Decimal) && !Double.IsNaN(this.m_clParentPage.m_clGGA.Longitude_Decimal) && !Double.IsNaN(this.m_clParentPage.m_clGGA.Altitude))
            {
                // Rounded to 9 decimals and formatted with MainWindow.cultInfo, so the decimal
                // separator does not depend on the system culture.
                lbl_akt_X_Value.Text = string.Format(MainWindow.cultInfo, "{0:F9}", Math.Round(this.m_clParentPage.m_clGGA.Latitude_Decimal, 9));
                lbl_akt_Y_Value.Text = string.Format(MainWindow.cultInfo, "{0:F9}", Math.Round(this.m_clParentPage.m_clGGA.Longitude_Decimal, 9));
                // Height is altitude plus geoid separation minus the base APC, for example 400.000
                // + 47.500 − 0.100 = 447.400. It is rounded to 3 decimals but printed with F4, so
                // the fourth decimal is always 0, giving "447.4000".
                lbl_akt_Z_Value.Text = string.Format(MainWindow.cultInfo, "{0:F4}", Math.Round(this.m_clParentPage.m_clGGA.Altitude + this.m_clParentPage.m_clGGA.GeoidalSeparation - this.m_clBase.APC, 3));
            }
            else
            {
                lbl_akt_X_Value.Text = "n. Def";
                lbl_akt_Y_Value.Text = "n. Def";
                lbl_akt_Z_Value.Text = "n. Def";
            }

            this.m_ucNormalSetzten.Timer_Update(this.m_clParentPage.m_clGGA);
            Check_Verbindung();

            this.m_clTimer.Start();
        }

        /// <summary>
        /// Sprache ändern, Controls übersetzen
        /// </summary>
        private void Translate()
        {
            lbl_Basis.Content = App.Translate("ID_Basis");
            lbl_offline.Text = App.Translate("ID_Basis_Verbinden");
            // The text follows the connection state, so a language change while connected keeps
            // showing the disconnect caption.
            btn_Verbinden.Content = App.Translate(btn_Verbinden.GetIsSelected() ? "ID_Trennen" : "ID_Verbinden");

            lbl_akt_Titel.Text = App.Translate("ID_aktPosition");
            lbl_akt_Name.Text = App.Translate("ID_Name") + ": ";
            lbl_akt_X.Text = App.Translate("ID_B") + ": ";
            lbl_akt_Y.Text = App.Translate("ID_L") + ": ";
            lbl_akt_Z.Text = App.Translate("ID_Z") + ": ";

            btn_Basis.Content = App.Translate("ID_Basis_auswählen");

            // Null checks are needed because this first runs from the constructor, before the
            // child views are created.
            if (this.m_ucNormalAuswahl != null)
                this.m_ucNormalAuswahl.ChangeLanguage(this.m_eLanguage);
            if (this.m_ucNormalSetzten != null)
                this.m_ucNormalSetzten.ChangeLanguage(this.m_eLanguage);
        }

        private void btn_Basis_Click(object sender, RoutedEventArgs e)
        {
            Navigate_Auswahl();
        }

        internal void Navigate_Normal()
        {
            this.Anzeige.Navigate(this.m_ucNormalSetzten);
            this.m_ucNormalAuswahl.DoAktion -= M_ucNormalAuswahl_DoAktion;
        }

        internal void Navigate_Auswahl()
        {
            // Verbinden stays disabled until the selection view reports OK with a valid base, or
            // Cancel while a base already exists.
            this.btn_Verbinden.IsEnabled = false;
            this.Anzeige.Navigate(this.m_ucNormalAuswahl);
            // Paired with the removal in Navigate_Normal, so each visit to the selection view
            // holds exactly one handler.
            this.m_ucNormalAuswahl.DoAktion += M_ucNormalAuswahl_DoAktion;
        }

        private void M_ucNormalAuswahl_DoAktion(object sender, Aktion_UC_Normal_Auswahl e)
        {
            switch (e.DoAktion)
            {
                case Aktion_UC_Normal_Auswahl.eAktion.OK:
                    // OK without a base or with an empty name leaves the previous m_clBase in
                    // place but disables Verbinden.
                    if (this.m_ucNormalAuswahl.m_clBase != null && !String.IsNullOrEmpty(this.m_ucNormalAuswahl.m_clBase.Name))
                    {
                        m_clBase = this.m_ucNormalAuswahl.m_clBase;
                        this.btn_Basis.Content = this.m_clBase.Name;
                        btn_Verbinden.IsEnabled = true;
                    }
                    else
                    {
                        btn_Verbinden.IsEnabled = false;
                    }
                    break;
                // Cancel keeps the previous base; if none was ever chosen, Verbinden stays
                // disabled.
                case Aktion_UC_Normal_Auswahl.eAktion.Cancel:
                    if (this.m_clBase != null && !String.IsNullOrEmpty(this.m_clBase.Name))
                        btn_Verbinden.IsEnabled = true;
                    break;
            }

            // Always returns to the setting view, which also unsubscribes this handler.
            Navigate_Normal();
        }
    }
}
