/*
 * Shows a small borderless, topmost "please wait" window at a screen point, on its own STA thread
 * with its own message loop, so it keeps painting while the caller's thread is busy. Start closes
 * any earlier window first; Stop closes the current one on its own thread.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SplashScreenClientLib
{
    /// <summary>
    /// Stand-in für den Client des SplashScreenServers: zeigt selbst ein kleines Wartefenster an der Stelle.
    /// </summary>
    public static class SplashScreenClient
    {
        private static Form m_Fenster;

        public static void Start(Point _Position)
        {
            Stop();
            Form _f = new Form
            {
                FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual,
                Location = _Position, Size = new Size(122, 110), TopMost = true, ShowInTaskbar = false, Text = "Bitte warten"
            };
            _f.Controls.Add(new Label { Text = "Bitte warten ...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            m_Fenster = _f;
            // A background thread does not keep the process alive if the window is still open.
            Thread _t = new Thread(() => Application.Run(_f)) { IsBackground = true };
            _t.SetApartmentState(ApartmentState.STA);
            _t.Start();
        }

        public static void Stop()
        {
            Form _f = m_Fenster;
            m_Fenster = null;
            // Close has to run on the window's own thread, which is why it goes through
            // BeginInvoke instead of a direct call.
            if (_f != null && _f.IsHandleCreated)
                _f.BeginInvoke(new MethodInvoker(_f.Close));
        }
    }
}
