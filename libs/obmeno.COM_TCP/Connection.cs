/*
 * Opens a byte stream to a receiver, over TCP with a connect timeout or over a serial port, then
 * starts a background reader that raises OnReceiving with a fresh copy of each chunk of up to 4096
 * bytes. Errors from opening, sending or reading are turned into OnException messages, so Send
 * before opening reports an error instead of throwing. Verbindung is the flag shared by the caller
 * and the reader: CloseConnection clears it and closes the transport, which ends the reader's
 * loop.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace obmeno.COM_TCP
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(string _Message) { Message = _Message; }
        public string Message { get; private set; }
    }

    public class DataStreamEventArgs : EventArgs
    {
        public DataStreamEventArgs(byte[] _Data) { Data = _Data; }
        public byte[] Data { get; private set; }
    }

    /// <summary>
    /// Verbindung zum Empfänger über TCP oder eine serielle Schnittstelle. Empfangene Bytes
    /// werden von einem Lesethread mit OnReceiving weitergereicht, Fehler mit OnException.
    /// </summary>
    public class Connection
    {
        private TcpClient m_Tcp;
        private SerialPort m_Serial;
        private Stream m_Stream;
        private Thread m_Leser;

        public event EventHandler<ConnectionEventArgs> OnException;
        public event EventHandler<DataStreamEventArgs> OnReceiving;

        public bool Verbindung { get; private set; }

        /// <param name="_Tcp">true: TCP mit IP und Port, false: serielle Schnittstelle mit Baudrate</param>
        public bool OpenConnection(bool _Tcp, string _IP_COM, int _Port_Baud, int _ReadTimeout, int _ConnectTimeout)
        {
            try
            {
                if (_Tcp)
                {
                    m_Tcp = new TcpClient();
                    // Waits at most _ConnectTimeout ms. If the time runs out, the TimeoutException
                    // goes to the catch below, which reports it and releases what was opened.
                    if (!m_Tcp.ConnectAsync(_IP_COM, _Port_Baud).Wait(_ConnectTimeout))
                        throw new TimeoutException("Keine Verbindung zu " + _IP_COM + ":" + _Port_Baud);
                    m_Stream = m_Tcp.GetStream();
                }
                else
                {
                    // Here _Port_Baud is the baud rate. ReadTimeout makes a silent line end a read
                    // with TimeoutException, which Lesen catches before reading again.
                    m_Serial = new SerialPort(_IP_COM, _Port_Baud) { ReadTimeout = _ReadTimeout };
                    m_Serial.Open();
                    m_Stream = m_Serial.BaseStream;
                }
                // The flag must be set before the thread starts, or Lesen would see false and exit
                // at once.
                Verbindung = true;
                m_Leser = new Thread(Lesen) { IsBackground = true };
                m_Leser.Start();
                return true;
            }
            catch (Exception ex)
            {
                Melden(ex);
                CloseConnection();
                return false;
            }
        }

        public void CloseConnection()
        {
            // The flag is cleared first, so the reader, woken by the closing transport, treats the
            // resulting exception as a normal end and reports nothing.
            Verbindung = false;
            if (m_Tcp != null) m_Tcp.Close();
            if (m_Serial != null) m_Serial.Close();
            m_Tcp = null;
            m_Serial = null;
            m_Stream = null;
        }

        public bool CheckConnection()
        {
            // Both the flag and the transport must show a live connection; once the reader has hit
            // an error, the flag is already false.
            return Verbindung && ((m_Tcp != null && m_Tcp.Connected) || (m_Serial != null && m_Serial.IsOpen));
        }

        public void Send(byte[] _Data)
        {
            try
            {
                m_Stream.Write(_Data, 0, _Data.Length);
            }
            catch (Exception ex)
            {
                Melden(ex);
            }
        }

        /// <summary>
        /// This signature fits EventHandler&lt;DataStreamEventArgs&gt;, so one connection's
        /// OnReceiving can be wired straight to another's Send to forward data.
        /// </summary>
        public void Send(object sender, DataStreamEventArgs e)
        {
            Send(e.Data);
        }

        private void Lesen()
        {
            byte[] _Puffer = new byte[4096];
            // The stream is copied to a local because CloseConnection sets m_Stream to null while
            // this loop may still be running.
            Stream _Stream = m_Stream;
            while (Verbindung)
            {
                try
                {
                    int _n = _Stream.Read(_Puffer, 0, _Puffer.Length);
                    // A read of zero bytes means the remote side has closed, so it is turned into
                    // an error and ends the loop like any other fault.
                    if (_n <= 0) throw new IOException("Verbindung vom Empfänger beendet");
                    byte[] _Data = new byte[_n];
                    // The bytes are copied so each handler gets exactly the bytes received and the
                    // buffer can be reused for the next read.
                    Array.Copy(_Puffer, _Data, _n);
                    // Handlers run on this reader thread, not on the UI thread.
                    OnReceiving?.Invoke(this, new DataStreamEventArgs(_Data));
                }
                catch (TimeoutException) { }
                catch (Exception ex)
                {
                    // If the flag is already off, the error came from CloseConnection, and the
                    // thread ends without a report.
                    if (!Verbindung) return;
                    // Clearing the flag ends the loop after the report; the transport stays open
                    // until CloseConnection.
                    Verbindung = false;
                    Melden(ex);
                }
            }
        }

        private void Melden(Exception ex)
        {
            OnException?.Invoke(this, new ConnectionEventArgs(ex.Message));
        }
    }
}
