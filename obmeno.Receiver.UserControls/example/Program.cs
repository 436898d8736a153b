using System;
using System.Threading;
using System.Windows;
using aldenor.Language;
using obmeno.COM_TCP;
using obmeno.Receiver.Konfig;

namespace obmeno.Receiver.UserControls
{
    /// <summary>
    /// Beispiel: EBM-Kalibrierung des Rovers über eine TCP-Verbindung zum Empfänger, verbunden wie
    /// MainWindow.Verbindung_Verbinden. Aufruf: EBM.Beispiel.exe IP Port (z. B. 127.0.0.1 28001 für stubs/ReceiverStandIn)
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            new Application();
            Connection _Verbindung = new Connection();
            int _Port;
            if (args.Length < 2 || !int.TryParse(args[1], out _Port) || !_Verbindung.OpenConnection(true, args[0], _Port, 5000, 5000))
            {
                MessageBox.Show("Keine Verbindung zum Empfänger.", "EBM");
                return;
            }
            CL_Receiver _Receiver = new CL_Receiver(ePositionMode.Rover, eKorrekturdaten.NoKorrektur);
            CL_Receiver_Data.Receiver_Data _Daten = _Receiver.Receiver_Data;
            _Verbindung.OnReceiving += _Receiver.Connection_OnReceiving_Data;
            _Receiver.OnTransmitting += _Verbindung.Send;
            _Receiver.OnReceiverDatenChange += (s, e) => _Daten = e.Response;

            new ucRoverEBM_Calib("OBMENO-Basis", eAldenorLanguage.Deutsch, _Receiver).ShowDialog();
            // Das Fenster fragt das Datum beim Ausblenden ab; die Antwort kommt danach
            for (int i = 0; i < 20 && string.IsNullOrEmpty(_Daten.EBM_Kalib_Datum); i++)
                Thread.Sleep(100);
            MessageBox.Show("EBM-Kalibrierung: " + _Daten.EBM_Kalib_Datum, "EBM");
            _Verbindung.CloseConnection();
        }
    }
}
