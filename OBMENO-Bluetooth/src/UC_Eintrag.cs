/*
 * Builds one list row for a discovered Bluetooth device, or a placeholder row with a translated
 * text when nothing was found. The device constructor picks an icon from the major device class
 * and the device name. It reports through two ref flags whether the device counts as OBMENO
 * hardware and whether it is a PAD, and it shows a second icon for remembered versus new devices.
 * The device is kept in Tag, and a click anywhere on the row raises UC_Pair_Click and grays the
 * row, leaving the listener to clear the other rows.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using System.IO.Ports;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace GarmeNia
{
    public class UC_Eintrag : UserControl, IComponentConnector
    {
        internal UC_Eintrag UCI_Eintrag;
        internal Image IMG_Geraet;
        internal Label LBL_Name;
        internal Image IMG_Bekannt;
        private bool _contentLoaded;
        /// <summary>
        /// Raised on any left click on the row; the sender is the row itself, so the handler can
        /// read the device from its Tag.
        /// </summary>
        public event EventHandler UC_Pair_Click;

        /// <summary>
        /// Placeholder row for an empty result: it has no Tag and no click handlers, and its label
        /// shows the translation of the key LBL_Name.
        /// </summary>
        public UC_Eintrag(OBMENO_Sprache.FRM_Sprache Uebersetzung)
        {
            InitializeComponent();
            LBL_Name.Content = Uebersetzung.UebersetzeText("LBL_Name");
        }

        /// <summary>
        /// Both ref flags are reset first, so the caller's values are ignored. OBMENO ends false
        /// only in the three class or fallback branches, and IstPAD ends true only for names
        /// containing TCA. Rules are tried in order and the first match wins: a device named
        /// LFG-TCA gets the LFG icon and IstPAD stays false.
        /// </summary>
        public UC_Eintrag(BluetoothDeviceInfo einGeraet, bool Letztes, ref bool OBMENO, ref bool IstPAD)
        {
            InitializeComponent();
            OBMENO = true;
            IstPAD = false;
            // Pack URI prefix for icons embedded in the OBMENO-Bluetooth assembly; each branch
            // appends a file name.
            string text = "pack://application:,,,/OBMENO-Bluetooth;component/Images/";
            // This class test runs before any name rule, so a device of this class is never
            // counted as OBMENO, whatever its name.
            if (einGeraet.ClassOfDevice.MajorDevice == DeviceClass.Phone)
            {
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "Telefon.png") as ImageSource;
                OBMENO = false;
            }
            else if (einGeraet.DeviceName.StartsWith("LFG"))
            {
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "LFG.png") as ImageSource;
            }
            else if (einGeraet.DeviceName.Contains("TCA"))
            {
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "PAD.png") as ImageSource;
                IstPAD = true;
            }
            else if (einGeraet.DeviceName.StartsWith("PM") | einGeraet.DeviceName.StartsWith("SP"))
            {
                // Names starting with PM or SP both land here; the non-short-circuit | evaluates
                // both StartsWith calls.
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "Rover.png") as ImageSource;
            }
            else if (einGeraet.DeviceName.StartsWith("APS"))
            {
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "Altus.png") as ImageSource;
            }
            else if (einGeraet.DeviceName.ToUpper().Contains("SEPTENTRIO") | einGeraet.DeviceName.ToUpper().Contains("OBMENO-BASIS"))
            {
                // This match ignores case through ToUpper, unlike the earlier prefix rules, which
                // are case-sensitive.
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "Basis.png") as ImageSource;
            }
            else if (einGeraet.ClassOfDevice.MajorDevice == DeviceClass.Computer)
            {
                // This class test runs only after every name rule failed, so a device of this
                // class whose name matches a rule keeps that rule's icon and stays OBMENO.
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "PC.png") as ImageSource;
                OBMENO = false;
            }
            else
            {
                IMG_Geraet.Source = new ImageSourceConverter().ConvertFromString(text + "Unbekannt.png") as ImageSource;
                OBMENO = false;
            }

            LBL_Name.Content = einGeraet.DeviceName;
            // Devices the local stack already remembers get Ok.png, others get Plus.png.
            if (einGeraet.Authenticated)
            {
                IMG_Bekannt.Source = new ImageSourceConverter().ConvertFromString(text + "Ok.png") as ImageSource;
            }
            else
            {
                IMG_Bekannt.Source = new ImageSourceConverter().ConvertFromString(text + "Plus.png") as ImageSource;
            }

            // MainWindow casts Tag back to BluetoothDeviceInfo to select the row, pair the device
            // and compare rows by address.
            Tag = einGeraet;
            MouseLeftButtonDown += Alle_MouseLeftButtonDown;
            // The caller flags the last used device, and its row starts highlighted.
            if (Letztes)
            {
                Background = Brushes.LightGray;
            }

            // The child elements get the same handler, so a click on an icon or on the name also
            // selects the row.
            IMG_Geraet.MouseLeftButtonDown += Alle_MouseLeftButtonDown;
            LBL_Name.MouseLeftButtonDown += Alle_MouseLeftButtonDown;
            IMG_Bekannt.MouseLeftButtonDown += Alle_MouseLeftButtonDown;
        }

        /// <summary>
        /// Raises UC_Pair_Click before graying this row; the listener clears the highlight on the
        /// other rows.
        /// </summary>
        private void Alle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (UC_Pair_Click != null)
            {
                UC_Pair_Click(this, new EventArgs());
            }

            Background = Brushes.LightGray;
        }

        /// <summary>
        /// The _contentLoaded guard makes every call after the first do nothing.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            Uri resourceLocator = new Uri("/OBMENO-Bluetooth;component/uc_eintrag.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    UCI_Eintrag = (UC_Eintrag)target;
                    break;
                case 2:
                    IMG_Geraet = (Image)target;
                    break;
                case 3:
                    LBL_Name = (Label)target;
                    break;
                case 4:
                    IMG_Bekannt = (Image)target;
                    IMG_Bekannt.MouseLeftButtonDown += Alle_MouseLeftButtonDown;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }
    }
}
