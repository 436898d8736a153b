/*
 * Lets the user set a GNSS base position in three ways and keeps the related buttons and labels in
 * step with the receiver's state. A base position can be taken from the live fix, picked from a
 * list of saved positions, or typed in by hand. Nearly all receiver, GNSS, connection and saving
 * work goes through m_clParentPage.m_clParentPage, and the antenna value comes from
 * m_clParentPage.m_clBase.APC. Saved positions are .txt files in the configured positions folder;
 * Read_Positionen rebuilds the list from them after every change. Timer_Update is fed each GGA
 * sample, refreshes the live readout and matches it against saved entries, then re-runs the three
 * Check_* methods that decide which buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows;
using System.IO;
using System.Threading;

using RenviVex;
using obmeno.Receiver.GNSS.RegEx.Parser;
using obmeno.WPF.OBMENO_Button;

namespace RenviVex
{
    public partial class UC_Normal_Setzen : UserControl
    {
        // -- Instanzen --
        private Position BekanntePos;
        /// <summary>
        /// Coordinates built up field by field by the manual X/Y/Z click handlers and read by
        /// btn_PosManuellSetzen_Click.
        /// </summary>
        private Position ManuellePos;
        internal Normal m_clParentPage = null;       // Parent Page - für Zugriff von hier aus
        /// <summary>
        /// Cleared and refilled from the position files by Read_Positionen; the list box items
        /// carry the same Position objects in their Tag.
        /// </summary>
        List<Position> m_LiPos = new List<Position>();
        /// <summary>
        /// Created anew each time the receiver settings frame becomes visible.
        /// </summary>
        private obmeno.Receiver.UserControls.Konfig m_ucKonfig = null;

        // -- Sprache --
        aldenor.Language.eAldenorLanguage m_eLanguage = aldenor.Language.eAldenorLanguage.Deutsch;

        public UC_Normal_Setzen(Normal _clParentPage, aldenor.Language.eAldenorLanguage _eLanguage)
        {
            InitializeComponent();
            m_clParentPage = _clParentPage;

            // Texts are set before the list is loaded, so the control is fully labelled even if
            // reading the position files fails.
            ChangeLanguage(_eLanguage);
            Read_Positionen();
        }

        public void ChangeLanguage(aldenor.Language.eAldenorLanguage _eLanguage)
        {
            m_eLanguage = _eLanguage;
            Translate();
        }

        private void btn_PosErmitteln_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.m_clParentPage.Vorgang_Anzeigen(App.Translate("Vorgang_Ermittel"));
            MainWindow.StartSplash();

            // The flag is cleared first because it is read after the call as the failure signal;
            // without the reset, an earlier failure would be reported again.
            m_clParentPage.m_clParentPage.m_bException = false;
            m_clParentPage.m_clParentPage.clReceiver.Basis_Position_Ermittel();

            if (m_clParentPage.m_clParentPage.m_bException)
            {
                MainWindow.Meldung_anzeigen(App.Translate("Meldung_VorgangFailed"), OBMENOMessageBoxen.MsgTitle.Warning);
                MainWindow.StopSplash();
                m_clParentPage.m_clParentPage.Vorgang_Ausblenden();
            }
            else
            {
                // Marking this button as selected is what makes Timer_Update show live coordinates
                // and lets Check_PosAktuell enable the set-current button.
                obmenoButtonExtension.SetIsSelected(btn_PosErmitteln, true);
                btn_PosAktuellSetzen.IsEnabled = true;

                m_clParentPage.m_clParentPage.Vorgang_Ausblenden();
                MainWindow.StopSplash();
                m_clParentPage.m_clParentPage.Vorgang_Ausblenden();

                lbl_PosErmitteln_Name.Visibility  = Visibility.Visible;
                lbl_PosErmitteln_Name_Value.Visibility = Visibility.Visible;
                lbl_PosErmitteln_X.Visibility = Visibility.Visible;
                lbl_PosErmitteln_X_Value.Visibility = Visibility.Visible;
                lbl_PosErmitteln_Y.Visibility = Visibility.Visible;
                lbl_PosErmitteln_Y_Value.Visibility = Visibility.Visible;
                lbl_PosErmitteln_Z.Visibility = Visibility.Visible;
                lbl_PosErmitteln_Z_Value.Visibility = Visibility.Visible;
            }
        }

        private void btn_PosAktuellSetzen_Click(object sender, RoutedEventArgs e)
        {
            // A null name skips the whole save, and so does a name that Check_Positionen rejects.
            String strPosName = MainWindow.Tastatur_Alpha(string.Empty);
            if (strPosName != null && m_clParentPage.m_clParentPage.Check_Positionen(strPosName))
            {
                m_clParentPage.m_clParentPage.Vorgang_Anzeigen(App.Translate("Vorgang_Setzen"));
                MainWindow.StartSplash();

                Position clAktPos = new Position();
                clAktPos.Name = strPosName;
                // Latitude and longitude are rounded to 9 decimals and height to 3. The height is
                // GGA altitude plus geoidal separation minus APC, for example 250.1234 + 47.5 -
                // 0.1 = 297.5234, which rounds to 297.523.
                clAktPos.Latitude = Math.Round(m_clParentPage.m_clParentPage.clGNSS.GGA.Latitude_Decimal, 9);
                clAktPos.Longitude = Math.Round(m_clParentPage.m_clParentPage.clGNSS.GGA.Longitude_Decimal, 9);
                clAktPos.Altitude = Math.Round(m_clParentPage.m_clParentPage.clGNSS.GGA.Altitude + m_clParentPage.m_clParentPage.clGNSS.GGA.GeoidalSeparation - m_clParentPage.m_clBase.APC, 3);
                // No standard deviations are known for a single live fix, so both are stored as
                // NaN.
                clAktPos.Std_Lage = double.NaN;
                clAktPos.Std_Hoehe = double.NaN;

                // The position is saved to file first and then sent to the receiver with the same
                // APC used to compute its height.
                m_clParentPage.m_clParentPage.Save_Position(clAktPos);
                m_clParentPage.m_clParentPage.Position_Setzen(clAktPos, m_clParentPage.m_clBase.APC);

                // Deselecting the determine button switches Timer_Update back to "n. Def" and
                // disables this button again on the next Check_PosAktuell.
                obmenoButtonExtension.SetIsSelected(btn_PosErmitteln, false);
                btn_PosAktuellSetzen.IsEnabled = false;

                m_clParentPage.m_clParentPage.Vorgang_Ausblenden();
                MainWindow.StopSplash();

                lbl_PosErmitteln_Name.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_Name_Value.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_X.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_X_Value.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_Y.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_Y_Value.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_Z.Visibility = Visibility.Hidden;
                lbl_PosErmitteln_Z_Value.Visibility = Visibility.Hidden;
                // Reloads the list so the file just saved appears as an entry.
                Read_Positionen();
            }
        }

        /// <summary>
        /// Enables "determine" only when there is a connection and a known receiver type. Because
        /// of short-circuiting, CheckConnection runs only when Verbindung is false. "Set current"
        /// is enabled only when "determine" is selected, the connect button on the parent page is
        /// selected, latitude, longitude and altitude are all non-NaN, and the fix type is RTK_FIX.
        /// </summary>
        void Check_PosAktuell()
        {
            if ((m_clParentPage.m_clParentPage.clConnection.Verbindung || m_clParentPage.m_clParentPage.clConnection.CheckConnection() ) && m_clParentPage.m_clParentPage.clReceiverData.Receivertyp != obmeno.Receiver.Konfig.eReceiverType.Undefined)
            {
                btn_PosErmitteln.IsEnabled = true;
            }
            else
            {
                btn_PosErmitteln.IsEnabled = false;
                obmenoButtonExtension.SetIsSelected(btn_PosErmitteln, false);
            }

            if (obmenoButtonExtension.GetIsSelected(btn_PosErmitteln))
            {
                if (obmenoButtonExtension.GetIsSelected(m_clParentPage.btn_Verbinden) && !Double.IsNaN(m_clParentPage.m_clParentPage.clGNSS.GGA.Latitude_Decimal) && !Double.IsNaN(m_clParentPage.m_clParentPage.clGNSS.GGA.Longitude_Decimal) && !Double.IsNaN(m_clParentPage.m_clParentPage.clGNSS.GGA.Altitude) && m_clParentPage.m_clParentPage.clGNSS.GGA.PositionType == e_POSITION_TYPE.RTK_FIX)
                {
                    btn_PosAktuellSetzen.IsEnabled = true;
                }
                else
                {
                    btn_PosAktuellSetzen.IsEnabled = false;
                }
            }
            else
            {
                btn_PosAktuellSetzen.IsEnabled = false;
            }
        }

        private void btn_PosBekanntSetzen_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.m_clParentPage.Vorgang_Anzeigen(App.Translate("Vorgang_Setzen"));
            MainWindow.StartSplash();

            // Only the coordinates of the selected entry are copied, rounded the same way as a
            // live fix (9, 9 and 3 decimals); the name is not carried over.
            Position clAktPos = new Position();
            clAktPos.Latitude = Math.Round(BekanntePos.Latitude, 9);
            clAktPos.Longitude = Math.Round(BekanntePos.Longitude, 9);
            clAktPos.Altitude = Math.Round(BekanntePos.Altitude, 3);

            m_clParentPage.m_clParentPage.Position_Setzen(clAktPos, m_clParentPage.m_clBase.APC);

            m_clParentPage.m_clParentPage.Vorgang_Ausblenden();
            MainWindow.StopSplash();

            Read_Positionen();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as (connected and a selection) or
        /// (CheckConnection and a selection), combined with a known receiver type. CheckConnection
        /// is called only when the first pair is false. Deleting needs only a selection.
        /// </summary>
        void Check_PosBekannt()
        {
            if ((m_clParentPage.m_clParentPage.clConnection.Verbindung && lb_Positionen.SelectedIndex >= 0 || m_clParentPage.m_clParentPage.clConnection.CheckConnection() && lb_Positionen.SelectedIndex >= 0 ) && m_clParentPage.m_clParentPage.clReceiverData.Receivertyp != obmeno.Receiver.Konfig.eReceiverType.Undefined)
                btn_PosBekanntSetzen.IsEnabled = true;
            else
                btn_PosBekanntSetzen.IsEnabled = false;

            if (lb_Positionen.SelectedIndex >= 0)
                btn_PosBekanntLöschen.IsEnabled = true;
            else
                btn_PosBekanntLöschen.IsEnabled = false;
        }

        private void lb_Positionen_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each item's Tag holds the Position built by Read_Positionen, so the cast restores
            // the full entry, including Dateiname.
            ListBoxItem SelectedItem = (sender as ListBox).SelectedItem as ListBoxItem;
            if (SelectedItem != null)
            {
                Position _p = (Position)SelectedItem.Tag;

                lbl_PosBekannt_Name_Value.Text = _p.Name;
                lbl_PosBekannt_X_Value.Content = string.Format(MainWindow.cultInfo, "{0}", _p.Latitude);
                lbl_PosBekannt_Y_Value.Content = string.Format(MainWindow.cultInfo, "{0}", _p.Longitude);
                lbl_PosBekannt_Z_Value.Content = string.Format(MainWindow.cultInfo, "{0}", _p.Altitude);

                BekanntePos = _p;

                Check_PosBekannt();
            }
            else
            {
                // Reached when the selection becomes empty, for example while Read_Positionen
                // clears the items.
                lbl_PosBekannt_Name_Value.Text = "n. Def";
                lbl_PosBekannt_X_Value.Content = "n. Def";
                lbl_PosBekannt_Y_Value.Content = "n. Def";
                lbl_PosBekannt_Z_Value.Content = "n. Def";
            }
        }

        /// <summary>
        /// The file is moved into the deleted-positions folder rather than erased, and that folder
        /// is created when it is missing.
        /// </summary>
        private void btn_PosBekanntLöschen_Click(object sender, RoutedEventArgs e)
        {
            if (!Directory.Exists(CL_RenviVex_Global.m_clUserConfig.PositionenDeletedVerzeichnis))
                Directory.CreateDirectory(CL_RenviVex_Global.m_clUserConfig.PositionenDeletedVerzeichnis);

            string movedFilename = BekanntePos.Dateiname;
            // On a name clash in the target folder, the current local time is put in front in the
            // pattern yyyy-MM-dd_HH-mm-ss_, so "P1.txt" becomes that timestamp followed by
            // "P1.txt".
            if (File.Exists(System.IO.Path.Combine(CL_RenviVex_Global.m_clUserConfig.PositionenDeletedVerzeichnis, movedFilename)))
                movedFilename = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss_") + BekanntePos.Dateiname;

            File.Move(System.IO.Path.Combine(CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis, BekanntePos.Dateiname), System.IO.Path.Combine(CL_RenviVex_Global.m_clUserConfig.PositionenDeletedVerzeichnis, movedFilename));
            Read_Positionen();
        }

        private void btn_PosManuellSetzen_Click(object sender, RoutedEventArgs e)
        {
            // The name comes from the button's display text, which txt_PosManuel_Name_Click fills
            // in.
            String strPosName = txt_PosManuel_Name.Content.ToString();
            if (m_clParentPage.m_clParentPage.Check_Positionen(strPosName))
            {
                m_clParentPage.m_clParentPage.Vorgang_Anzeigen(App.Translate("Vorgang_Setzen"));
                MainWindow.StartSplash();

                Position clAktPos = new Position();
                clAktPos.Name = strPosName;
                clAktPos.Latitude = Math.Round(ManuellePos.Latitude, 9);
                clAktPos.Longitude = Math.Round(ManuellePos.Longitude, 9);
                // Height here is kept at 9 decimals, while the entry handler for it rounds to 3.
                clAktPos.Altitude = Math.Round(ManuellePos.Altitude, 9);

                m_clParentPage.m_clParentPage.Save_Position(clAktPos);
                m_clParentPage.m_clParentPage.Position_Setzen(clAktPos, m_clParentPage.m_clBase.APC);
            }

            // These steps run whether or not the name passed Check_Positionen.
            Read_Positionen();

            m_clParentPage.m_clParentPage.Vorgang_Ausblenden();
            MainWindow.StopSplash();
        }

        private void txt_PosManuel_Name_Click(object sender, RoutedEventArgs e)
        {
            // Starts the on-screen keyboard with the current text. The button text changes only
            // when the result is not null and Check_Positionen accepts it.
            String strPosName = MainWindow.Tastatur_Alpha(txt_PosManuel_Name.Content.ToString());
            if (strPosName != null && m_clParentPage.m_clParentPage.Check_Positionen(strPosName))
            {
                txt_PosManuel_Name.Content = strPosName;
            }

            Check_PosManuel();
        }

        private void txt_PosManuel_X_Click(object sender, RoutedEventArgs e)
        {
            // The keyboard starts from the current value, and its result is rounded to 9 decimals
            // before being stored and shown with the shared culture.
            ManuellePos.Latitude = Math.Round(MainWindow.Tastatur_Koordinaten(ManuellePos.Latitude), 9);
            txt_PosManuel_X.Content = string.Format(MainWindow.cultInfo, "{0}", ManuellePos.Latitude);

            Check_PosManuel();
        }

        private void txt_PosManuel_Y_Click(object sender, RoutedEventArgs e)
        {
            ManuellePos.Longitude = Math.Round(MainWindow.Tastatur_Koordinaten(ManuellePos.Longitude), 9);
            txt_PosManuel_Y.Content = string.Format(MainWindow.cultInfo, "{0}", ManuellePos.Longitude);

            Check_PosManuel();
        }

        private void txt_PosManuel_Z_Click(object sender, RoutedEventArgs e)
        {
            // Height is rounded to 3 decimals, as with a live fix.
            ManuellePos.Altitude = Math.Round(MainWindow.Tastatur_Koordinaten(ManuellePos.Altitude), 3);
            txt_PosManuel_Z.Content = string.Format(MainWindow.cultInfo, "{0}", ManuellePos.Altitude);

            Check_PosManuel();
        }

        /// <summary>
        /// Manual setting needs text in all four entry buttons plus the same connection and
        /// receiver-type conditions as the other modes.
        /// </summary>
        void Check_PosManuel()
        {
            if (!string.IsNullOrEmpty(txt_PosManuel_Name.Content.ToString()) &&
                !string.IsNullOrEmpty(txt_PosManuel_X.Content.ToString()) &&
                !string.IsNullOrEmpty(txt_PosManuel_Y.Content.ToString()) &&
                !string.IsNullOrEmpty(txt_PosManuel_Z.Content.ToString()) &&
                (m_clParentPage.m_clParentPage.clConnection.Verbindung || m_clParentPage.m_clParentPage.clConnection.CheckConnection() ) &&
                m_clParentPage.m_clParentPage.clReceiverData.Receivertyp != obmeno.Receiver.Konfig.eReceiverType.Undefined)
            {
                btn_PosManuellSetzen.IsEnabled = true;
            }
            else
                btn_PosManuellSetzen.IsEnabled = false;
        }

        internal void Read_Positionen()
        {
            // The selection is remembered before the list is rebuilt.
            int _selectedIndex = lb_Positionen.SelectedIndex;

            m_LiPos.Clear();
            if (Directory.Exists(CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis))
            {

                // Each .txt file is one position. Its first line is skipped, and the second line
                // holds semicolon-separated latitude, longitude and altitude parsed with
                // MainWindow.cultInfo, for example "48.1;11.5;520.3".
                string[] fileList = Directory.GetFiles(CL_RenviVex_Global.m_clUserConfig.PositionenVerzeichnis, "*.txt");
                foreach (String file in fileList)
                {
                    string line1 = "";
                    string[] words;
                    using (StreamReader sr = new StreamReader(file))
                    {
                        sr.ReadLine();
                        line1 = sr.ReadLine();
                    }

                    if (line1.IndexOf("\r\n") > 0)
                        line1 = line1.Remove(line1.IndexOf("\r\n"));
                    words = line1.Split(new char[] { ';' });

                    // A file whose first field is empty is deleted from disk and skipped, so it
                    // never reaches the list.
                    if (string.IsNullOrEmpty(words[0]))
                    {
                        File.Delete(file);
                        continue;
                    }

                    // The entry's name is the file name without extension, while Dateiname keeps
                    // the extension for the delete handler.
                    m_LiPos.Add(new Position() { Name = System.IO.Path.GetFileNameWithoutExtension(file), Dateiname = System.IO.Path.GetFileName(file), Latitude = double.Parse(words[0], MainWindow.cultInfo), Longitude = double.Parse(words[1], MainWindow.cultInfo), Altitude = double.Parse(words[2], MainWindow.cultInfo) });
                }

                lb_Positionen.Items.Clear();
                foreach (Position pos in m_LiPos)
                {
                    ListBoxItem lbi = new ListBoxItem();
                    lbi.Content = pos.Name;
                    lbi.Tag = pos;

                    lb_Positionen.Items.Add(lbi);
                }

                // Whenever the list has items, the first one ends up selected, which fires the
                // selection handler and refreshes the known-position labels and buttons.
                lb_Positionen.SelectedIndex = _selectedIndex;
                if (lb_Positionen.Items.Count > 0)
                    lb_Positionen.SelectedIndex = 0;
            }
        }

        private void btn_Assistent_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.m_clParentPage.Navigate(eAnzeige.Einmessen);
        }

        private void Frame_Empfängereinstellungen_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Each time the frame is shown, a new settings control is built in Normal mode with
            // the stored language.
            if ((bool)e.NewValue)
            {
                m_ucKonfig = new obmeno.Receiver.UserControls.Konfig(m_clParentPage.m_clParentPage.clConnection, m_clParentPage.m_clParentPage.clReceiver, m_clParentPage.m_clParentPage.clReceiverData, obmeno.Receiver.Konfig.ePositionMode.Normal, m_eLanguage);

                // While the receiver type is still Undefined, the calling thread is blocked for
                // 1500 ms before the control is wired up and shown.
                if (m_clParentPage.m_clParentPage.clReceiverData.Receivertyp == obmeno.Receiver.Konfig.eReceiverType.Undefined)
                    Thread.Sleep(1500);

                m_ucKonfig.DoAktion += new EventHandler<obmeno.Receiver.UserControls.Aktion>(M_ucKonfig_DoAktion);
                Frame_Empfängereinstellungen.Navigate(m_ucKonfig);
            }
            else
            {
                // When the frame is hidden it is emptied, so the next showing starts with a new
                // control.
                Frame_Empfängereinstellungen.Navigate((Uri)null);
            }
        }

        private void M_ucKonfig_DoAktion(object sender, obmeno.Receiver.UserControls.Aktion e)
        {
        }

        internal void VerbindungIsOpen(bool _Verbindung)
        {
            // On disconnect the control switches to the new-position tab and blanks the live
            // readout.
            if(!_Verbindung)
            {
                Tab_Setzen.IsSelected = true;

                nDefAllValues();
            }
            else
            {
                btn_PosErmitteln.IsEnabled = true;
            }

            // All three checks run afterwards, so Check_PosAktuell can switch "determine" off
            // again right after it was enabled.
            Check_PosAktuell();
            Check_PosBekannt();
            Check_PosManuel();
        }

        internal void Timer_Update(GGA_Data m_clGGA)
        {
            // Live values are shown only when latitude, longitude and altitude are all non-NaN;
            // otherwise the coordinate labels read "n. Def".
            if (!Double.IsNaN(m_clGGA.Latitude_Decimal) && !Double.IsNaN(m_clGGA.Longitude_Decimal) && !Double.IsNaN(m_clGGA.Altitude))
            {
                if (obmenoButtonExtension.GetIsSelected(btn_PosErmitteln))
                {
                    lbl_PosErmitteln_X_Value.Content = String.Format(MainWindow.cultInfo, "{0:F9}", Math.Round(m_clGGA.Latitude_Decimal, 9));
                    lbl_PosErmitteln_Y_Value.Content = String.Format(MainWindow.cultInfo, "{0:F9}", Math.Round(m_clGGA.Longitude_Decimal, 9));
                    // The height shown uses the same formula as a saved live position, but is
                    // formatted to 4 decimals after rounding to 3.
                    lbl_PosErmitteln_Z_Value.Content = String.Format(MainWindow.cultInfo, "{0:F4}", Math.Round(m_clGGA.Altitude + m_clGGA.GeoidalSeparation - m_clParentPage.m_clBase.APC, 3));
                }
                else
                {
                    lbl_PosErmitteln_Name_Value.Content = "n. Def";
                    lbl_PosErmitteln_X_Value.Content = "n. Def";
                    lbl_PosErmitteln_Y_Value.Content = "n. Def";
                    lbl_PosErmitteln_Z_Value.Content = "n. Def";
                }

                // Positionsname
                double Z = Math.Round(m_clGGA.Altitude + m_clGGA.GeoidalSeparation - m_clParentPage.m_clBase.APC, 9);
                double X = Math.Round(m_clGGA.Latitude_Decimal, 9);
                double Y = Math.Round(m_clGGA.Longitude_Decimal, 9);

                String strPosMatch = "n. def.";
                foreach (ListBoxItem item in lb_Positionen.Items)
                {
                    Position _p = (Position)item.Tag;
                    if (_p.Altitude == Math.Round(Z, 9) && _p.Latitude == Math.Round(X, 9) && _p.Longitude == Math.Round(Y, 9))
                    {
                        if (strPosMatch.Contains("n. def."))
                            strPosMatch = _p.Name;
                        else
                            strPosMatch = strPosMatch + " & " + _p.Name;
                    }
                }

                // The match is also written to the parent page's name label.
                m_clParentPage.lbl_akt_Name_Value.Text = strPosMatch;
                lbl_PosErmitteln_Name_Value.Content = strPosMatch;
            }
            else
            {
                lbl_PosErmitteln_X_Value.Content = "n. Def";
                lbl_PosErmitteln_Y_Value.Content = "n. Def";
                lbl_PosErmitteln_Z_Value.Content = "n. Def";
            }

            // Button states are rechecked on every sample, so they follow fix quality and
            // connection changes.
            Check_PosAktuell();
            Check_PosBekannt();
            Check_PosManuel();
        }

        internal void nDefAllValues()
        {
            lbl_PosErmitteln_Name_Value.Content = "n. Def";
            lbl_PosErmitteln_X_Value.Content = "n. Def";
            lbl_PosErmitteln_Y_Value.Content = "n. Def";
            lbl_PosErmitteln_Z_Value.Content = "n. Def";
        }

        /// <summary>
        /// Every label text gets ": " appended after its translated caption; headers and buttons
        /// use the plain translation.
        /// </summary>
        private void Translate()
        {
            Tab_Setzen.Header = App.Translate("ID_PositionNeu");
            Tab_Setzen_Aktuell.Header = App.Translate("ID_PositionAuto");
            btn_PosErmitteln.Content = App.Translate("ID_PosBestimmen");
            btn_PosAktuellSetzen.Content = App.Translate("ID_PositionNeu");
            lbl_PosErmitteln_Name.Content = App.Translate("ID_Name") + ": ";
            lbl_PosErmitteln_X.Content = App.Translate("ID_B") + ": ";
            lbl_PosErmitteln_Y.Content = App.Translate("ID_L") + ": ";
            lbl_PosErmitteln_Z.Content = App.Translate("ID_Z") + ": ";
            
            Tab_Setzen_Bekannt.Header = App.Translate("ID_PositionListe");
            btn_PosBekanntSetzen.Content = App.Translate("ID_PosSetzen");
            lbl_PosBekannt_Name.Content = App.Translate("ID_Name") + ": ";
            lbl_PosBekannt_X.Content = App.Translate("ID_B") + ": ";
            lbl_PosBekannt_Y.Content = App.Translate("ID_L") + ": ";
            lbl_PosBekannt_Z.Content = App.Translate("ID_Z") + ": ";

            Tab_Setzen_Mauell.Header = App.Translate("ID_PositionManuell");
            btn_PosManuellSetzen.Content = App.Translate("ID_PosSetzen");
            lbl_PosManuel_Name.Content = App.Translate("ID_Name") + ": ";
            lbl_PosManuel_X.Content = App.Translate("ID_B") + ": ";
            lbl_PosManuel_Y.Content = App.Translate("ID_L") + ": ";
            lbl_PosManuel_Z.Content = App.Translate("ID_Z") + ": ";

            Tab_Modem.Header = App.Translate("ID_ModemEinstellungen");
            Tab_Einmessen.Header = App.Translate("ID_PositionEinmessen");
            btn_Assistent.Content = App.Translate("ID_Assistent");
        }
    }
}
