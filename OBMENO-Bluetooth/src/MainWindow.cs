/*
 * Runs a modal device picker. The constructor stores the mode flags and sets the translated texts,
 * the Grid's Loaded event starts an asynchronous discovery, and each progress batch adds filtered
 * rows to stackPanel1. SchonDabei holds the names already listed, so a name that is reported again
 * adds nothing; it is reset whenever a filter or scan toggle restarts the list. Clicking a row
 * stores its device in ausgewaehltesGeraet and requests pairing if needed. OK closes with
 * DialogResult true, while the back button or image clears the selection before closing. Toggle
 * state is read and written through obmenoButtonExtension.GetIsSelected and SetIsSelected.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.Win32;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Windows.Markup;
using obmeno.WPF.OBMENO_Button;

namespace GarmeNia
{
    public class MainWindow : Window, IComponentConnector
    {
        internal Button BTN_OK;
        internal Label LBL_Kopf;
        internal Image image1;
        internal Button BTN_Zurueck;
        internal ScrollViewer scrollViewer1;
        internal StackPanel stackPanel1;
        internal Button BTN_OBMENO;
        internal Button BTN_NeuAlle;
        internal Button BTN_Scan;
        internal Image IMG_Scan;
        internal TextBlock TB_Scan;

        private bool _contentLoaded;

        #region Deklaration

        /// <summary>
        /// The caller's result: set by a row click or by finding the last used device during a
        /// scan, and null after the back button.
        /// </summary>
        public BluetoothDeviceInfo ausgewaehltesGeraet { get; set; }

        /// <summary>
        /// A row whose DeviceName equals this value is highlighted, preselected, and enables OK.
        /// </summary>
        public string m_letztesGeraet { get; set; }

        /// <summary>
        /// Replaced by each Bluetooth_Scan call; the completion handler detaches its events from
        /// this instance.
        /// </summary>
        private BluetoothComponent localComponent = null;

        private OBMENO_Sprache.FRM_Sprache Uebersetzung = new OBMENO_Sprache.FRM_Sprache();

        /// <summary>
        /// Connect mode: the header uses TXT_Verbinden, OK is shown, and the new-only filter is
        /// switched off and hidden.
        /// </summary>
        internal bool m_nurVerbinden = false;

        /// <summary>
        /// When true, only rows whose name contains TCA (IstPAD) are listed.
        /// </summary>
        internal bool m_nurPAD = false;

        /// <summary>
        /// Keyed by device name, so two devices with the same name show as one row; only the keys
        /// are consulted.
        /// </summary>
        internal Dictionary<string, bool> SchonDabei = new Dictionary<string, bool>();

        #endregion

        #region Sprache

        public MainWindow(string Laendercode, bool nurVerbinden, bool nurPAD, string letztesGeraet)
        {
            InitializeComponent();
            // When this registry key exists, an external program runs, the constructor waits for
            // it to exit, and the window closes as soon as the caller shows it, before any mode
            // flag or translation is set up.
            if (IstToshiba)
            {
                Process process = new Process();
                process.StartInfo.FileName = "C:\\Program Files (x86)\\Toshiba\\Bluetooth Toshiba Stack\\ECCenter.exe";
                process.Start();
                process.WaitForExit();
                Dispatcher.BeginInvoke(new Action(Close));
                return;
            }

            // OK stays hidden unless Grid_Loaded finds connect mode.
            BTN_OK.Visibility = Visibility.Hidden;
            StyleLaden();

            m_nurVerbinden = nurVerbinden;
            m_nurPAD = nurPAD;
            m_letztesGeraet = letztesGeraet;

            Uebersetzung.DLLName = "Bluetooth";
            // The translator reads its texts from the embedded byte resource, wrapped in a
            // MemoryStream.
            Uebersetzung.ResourceStream = new MemoryStream(Properties.Resources.gtcOBMENO_Resources_Bluetooth);

            // Code is assigned just before the labels are translated.
            Uebersetzung.Code = Laendercode;
            SpracheUmstellen();
        }

        /// <summary>
        /// Merges a shared style dictionary from the OBMENO-WPF assembly into this window's
        /// resources at construction.
        /// </summary>
        private void StyleLaden()
        {
            Uri source = new Uri("pack://application:,,,/OBMENO-WPF;component/Resources/Template_OBMENO-Pilot-PAD.xaml", UriKind.RelativeOrAbsolute);
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = source });
        }

        private void SpracheUmstellen()
        {
            BTN_NeuAlle.Content = Uebersetzung.UebersetzeText("BTN_NeuAlle");
            TB_Scan.Text = Uebersetzung.UebersetzeText("TB_Scan");
            // The header text depends on m_nurVerbinden, which must already be set when this runs,
            // as in the constructor.
            LBL_Kopf.Content = m_nurVerbinden ? Uebersetzung.UebersetzeText("TXT_Verbinden") : Uebersetzung.UebersetzeText("LBL_Kopf");
        }

        #endregion

        #region Allgemeines Fenster-Handling

        /// <summary>
        /// True when the key exists. The key is opened for writing, but only its presence is used.
        /// </summary>
        private bool IstToshiba
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Toshiba\\BluetoothStack\\V1.0\\EZC\\DATA", true))
                    return registryKey != null;
            }
        }

        /// <summary>
        /// All three toggles start selected: the OBMENO filter on, the new-only filter on and
        /// scanning active. In connect mode the new-only filter is turned off and hidden, the scan
        /// button moves to its place, and OK waits for a selection.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            obmenoButtonExtension.SetIsSelected(BTN_OBMENO, true);
            obmenoButtonExtension.SetIsSelected(BTN_NeuAlle, true);
            obmenoButtonExtension.SetIsSelected(BTN_Scan, true);
            if (m_nurVerbinden)
            {
                obmenoButtonExtension.SetIsSelected(BTN_NeuAlle, false);
            }

            if (m_nurVerbinden)
            {
                BTN_NeuAlle.Content = "Alle";
                BTN_NeuAlle.Visibility = Visibility.Hidden;
                BTN_OK.Visibility = Visibility.Visible;
                BTN_Scan.Margin = BTN_NeuAlle.Margin;
                BTN_OK.IsEnabled = false;
            }

            // The first discovery starts once the grid has loaded.
            Bluetooth_Scan();
        }

        /// <summary>
        /// A row is built for each name not yet listed and is added only if it passes three
        /// filters. In PAD mode it must be a PAD. With the OBMENO toggle on it must be OBMENO
        /// hardware. With the new-only toggle on it must not be remembered. Example: with both
        /// toggles on, a remembered LFG device is dropped, while a new one named LFG1 is added.
        /// Rejected names are not recorded, so a later batch tests them again.
        /// </summary>
        private void component_DiscoverDevicesProgress(object sender, DiscoverDevicesEventArgs e)
        {
            for (int i = 0; i < e.Devices.Length; i++)
            {
                // The starting values do not matter, because the UC_Eintrag constructor resets
                // both flags.
                bool loc_OBMENO = true;
                bool loc_PAD = true;
                if (!SchonDabei.ContainsKey(e.Devices[i].DeviceName))
                {
                    UC_Eintrag uC_Eintrag = new UC_Eintrag(e.Devices[i], e.Devices[i].DeviceName == m_letztesGeraet, ref loc_OBMENO, ref loc_PAD);
                    uC_Eintrag.UC_Pair_Click += UC_Pair_Click;
                    if (!(m_nurPAD && !loc_PAD) && !(obmenoButtonExtension.GetIsSelected(BTN_OBMENO) && !loc_OBMENO) && !(obmenoButtonExtension.GetIsSelected(BTN_NeuAlle) && e.Devices[i].Authenticated))
                    {
                        stackPanel1.Children.Add(uC_Eintrag);
                        SchonDabei.Add(e.Devices[i].DeviceName, true);
                        // Finding the last used device preselects it, so OK works without a click.
                        if (e.Devices[i].DeviceName == m_letztesGeraet)
                        {
                            BTN_OK.IsEnabled = true;
                            ausgewaehltesGeraet = (BluetoothDeviceInfo)uC_Eintrag.Tag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends a scan: detaches the handlers, turns the scan toggle off and hides the scan image.
        /// The toggle handlers also call it directly with dummy arguments to stop a scan.
        /// </summary>
        private void component_DiscoverDevicesComplete(object sender, DiscoverDevicesEventArgs e)
        {
            localComponent.DiscoverDevicesProgress -= component_DiscoverDevicesProgress;
            localComponent.DiscoverDevicesComplete -= component_DiscoverDevicesComplete;
            obmenoButtonExtension.SetIsSelected(BTN_Scan, false);
            IMG_Scan.Visibility = Visibility.Hidden;
            // The placeholder row is added only when no device passed the filters.
            if (stackPanel1.Children.Count == 0)
            {
                stackPanel1.Children.Add(new UC_Eintrag(Uebersetzung));
            }
        }

        /// <summary>
        /// Shared handler for all rows: it stores the clicked device, asks the stack to pair it
        /// when it is not yet authenticated, and clears the background of every other row by
        /// comparing device addresses. The clicked row keeps the gray set by UC_Eintrag.
        /// </summary>
        private void UC_Pair_Click(object sender, EventArgs e)
        {
            BTN_OK.IsEnabled = true;
            UC_Eintrag UCI_Eintrag = (UC_Eintrag)sender;
            ausgewaehltesGeraet = (BluetoothDeviceInfo)UCI_Eintrag.Tag;
            if (!ausgewaehltesGeraet.Authenticated)
            {
                // Pairing uses the fixed PIN string shown. OK has already been enabled, whatever
                // the outcome.
                BluetoothSecurity.PairRequest(ausgewaehltesGeraet.DeviceAddress, "0000");
            }

            foreach (UC_Eintrag item in stackPanel1.Children)
            {
                if (((BluetoothDeviceInfo)UCI_Eintrag.Tag).DeviceAddress != ((BluetoothDeviceInfo)item.Tag).DeviceAddress)
                {
                    item.Background = null;
                }
            }
        }

        /// <summary>
        /// The selection is set to null so the caller gets no device; DialogResult is not set here.
        /// </summary>
        private void BTN_Zurueck_Click(object sender, RoutedEventArgs e)
        {
            ausgewaehltesGeraet = null;
            Close();
        }

        /// <summary>
        /// Dragging the header label moves the window.
        /// </summary>
        private void LBL_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        #endregion

        /// <summary>
        /// Clears the list and starts an asynchronous discovery for up to 255 devices, including
        /// authenticated, remembered and unknown ones. It goes through a BluetoothClient bound to
        /// the primary radio's address with the serial port service.
        /// </summary>
        private void Bluetooth_Scan()
        {
            stackPanel1.Children.Clear();
            BluetoothRadio primaryRadio = BluetoothRadio.Default;
            _ = primaryRadio.Mode;
            BluetoothClient cli = new BluetoothClient();
            localComponent = new BluetoothComponent(cli);
            localComponent.DiscoverDevicesAsync(255, authenticated: true, remembered: true, unknown: true, discoverableOnly: false, null);
            localComponent.DiscoverDevicesProgress += component_DiscoverDevicesProgress;
            localComponent.DiscoverDevicesComplete += component_DiscoverDevicesComplete;
        }

        /// <summary>
        /// Handles both filter buttons, BTN_OBMENO and BTN_NeuAlle. It flips the clicked toggle,
        /// updates both captions, ends a running scan, then calls BTN_Scan_Click. That call flips
        /// the scan toggle, which is off at that point either way, so a new scan always starts
        /// under the new filters.
        /// </summary>
        private void BTN_OBMENO_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // Clearing the listed names lets every device be judged again under the changed
            // filter.
            SchonDabei = new Dictionary<string, bool>();
            obmenoButtonExtension.SetIsSelected(button, !obmenoButtonExtension.GetIsSelected(button));
            BTN_OBMENO.Content = obmenoButtonExtension.GetIsSelected(BTN_OBMENO) ? "OBMENO" : "Alle";
            BTN_NeuAlle.Content = obmenoButtonExtension.GetIsSelected(BTN_NeuAlle) ? "Neu" : "Alle";
            if (obmenoButtonExtension.GetIsSelected(BTN_Scan))
            {
                component_DiscoverDevicesComplete(new object(), new DiscoverDevicesEventArgs(new BluetoothDeviceInfo[1], new object()));
            }

            Thread.Sleep(100);
            BTN_Scan_Click(new object(), new RoutedEventArgs());
        }

        /// <summary>
        /// Toggling on clears the listed names and starts a fresh discovery. Toggling off ends the
        /// scan through the completion handler, which adds the placeholder if the list is empty.
        /// </summary>
        private void BTN_Scan_Click(object sender, RoutedEventArgs e)
        {
            obmenoButtonExtension.SetIsSelected(BTN_Scan, !obmenoButtonExtension.GetIsSelected(BTN_Scan));
            SchonDabei = new Dictionary<string, bool>();
            IMG_Scan.Visibility = (obmenoButtonExtension.GetIsSelected(BTN_Scan) ? Visibility.Visible : Visibility.Hidden);
            if (obmenoButtonExtension.GetIsSelected(BTN_Scan))
            {
                Bluetooth_Scan();
            }
            else
            {
                component_DiscoverDevicesComplete(new object(), new DiscoverDevicesEventArgs(new BluetoothDeviceInfo[1], new object()));
            }
        }

        /// <summary>
        /// DialogResult true tells the caller of ShowDialog to read ausgewaehltesGeraet.
        /// </summary>
        private void BTN_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            Uri resourceLocator = new Uri("/OBMENO-Bluetooth;component/mainwindow.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // BTN_NeuAlle shares BTN_OBMENO's click handler, and a mouse-down on image1 acts as
            // the back button.
            switch (connectionId)
            {
                case 1:
                    ((Grid)target).Loaded += Grid_Loaded;
                    break;
                case 2:
                    BTN_OK = (Button)target;
                    BTN_OK.Click += BTN_OK_Click;
                    break;
                case 3:
                    LBL_Kopf = (Label)target;
                    LBL_Kopf.MouseLeftButtonDown += LBL_Kopf_MouseLeftButtonDown;
                    break;
                case 4:
                    image1 = (Image)target;
                    image1.MouseDown += BTN_Zurueck_Click;
                    break;
                case 5:
                    BTN_Zurueck = (Button)target;
                    BTN_Zurueck.Click += BTN_Zurueck_Click;
                    break;
                case 6:
                    scrollViewer1 = (ScrollViewer)target;
                    break;
                case 7:
                    stackPanel1 = (StackPanel)target;
                    break;
                case 8:
                    BTN_OBMENO = (Button)target;
                    BTN_OBMENO.Click += BTN_OBMENO_Click;
                    break;
                case 9:
                    BTN_NeuAlle = (Button)target;
                    BTN_NeuAlle.Click += BTN_OBMENO_Click;
                    break;
                case 10:
                    BTN_Scan = (Button)target;
                    BTN_Scan.Click += BTN_Scan_Click;
                    break;
                case 11:
                    IMG_Scan = (Image)target;
                    break;
                case 12:
                    TB_Scan = (TextBlock)target;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }
    }
}
