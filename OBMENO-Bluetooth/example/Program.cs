using System;
using System.Windows;

namespace GarmeNia
{
    /// <summary>
    /// Beispiel: öffnet die Bluetooth-Geräteauswahl wie ein aufrufendes Programm und zeigt das gewählte Gerät.
    /// Aufruf: Bluetooth.Beispiel.exe [Ländercode [letztes Gerät]]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            new Application();
            MainWindow _Auswahl = new MainWindow(args.Length > 0 ? args[0] : string.Empty, true, false, args.Length > 1 ? args[1] : string.Empty);
            if (_Auswahl.ShowDialog() == true && _Auswahl.ausgewaehltesGeraet != null)
                MessageBox.Show("Gewählt: " + _Auswahl.ausgewaehltesGeraet.DeviceName + " (" + _Auswahl.ausgewaehltesGeraet.DeviceAddress + ")", "Bluetooth");
            else
                MessageBox.Show("Kein Gerät gewählt.", "Bluetooth");
        }
    }
}
