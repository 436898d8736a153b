using System.Collections.Generic;
using System.IO.Ports;

namespace OBMENO_COM
{
    public class OBMENO_COM
    {
        /// <summary>
        /// Die seriellen Schnittstellen dieses Rechners: Name und Anzeigetext.
        /// </summary>
        public Dictionary<string, string> Liste()
        {
            Dictionary<string, string> _Liste = new Dictionary<string, string>();
            foreach (string _Port in SerialPort.GetPortNames())
                _Liste[_Port] = _Port;
            return _Liste;
        }
    }
}
