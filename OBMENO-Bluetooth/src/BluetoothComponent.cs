/*
 * Ereignis-Suche nach Bluetooth-Geräten, wie MainWindow sie aufruft. Das Paket
 * InTheHand.Net.Bluetooth 4 hat nur noch die blockierende Suche BluetoothClient.DiscoverDevices;
 * diese Klasse führt sie im Hintergrund aus, gibt den Client danach frei und meldet das Ergebnis
 * im Thread des Aufrufers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using InTheHand.Net.Sockets;

namespace GarmeNia
{
    public class DiscoverDevicesEventArgs : AsyncCompletedEventArgs
    {
        public DiscoverDevicesEventArgs(BluetoothDeviceInfo[] devices, object userState)
            : base(null, false, userState)
        {
            Devices = devices;
        }

        public BluetoothDeviceInfo[] Devices { get; private set; }
    }

    public class BluetoothComponent
    {
        private readonly BluetoothClient m_Client;

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress;
        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete;

        public BluetoothComponent(BluetoothClient client)
        {
            m_Client = client;
        }

        /// <summary>
        /// Sucht bis zu maxDevices Geräte und behält die gewählten Arten (gekoppelt = authenticated
        /// und remembered, sonst unknown); discoverableOnly wird von der Suche selbst erfüllt.
        /// </summary>
        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
        {
            AsyncOperation op = AsyncOperationManager.CreateOperation(state);
            Task.Run(() =>
            {
                BluetoothDeviceInfo[] devices;
                using (m_Client)
                    devices = m_Client.DiscoverDevices(maxDevices).Where(d => d.Authenticated ? (authenticated || remembered) : unknown).ToArray();
                op.Post(_ => DiscoverDevicesProgress?.Invoke(this, new DiscoverDevicesEventArgs(devices, state)), null);
                op.PostOperationCompleted(_ => DiscoverDevicesComplete?.Invoke(this, new DiscoverDevicesEventArgs(devices, state)), null);
            });
        }
    }
}
