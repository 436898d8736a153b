/*
 * Runs a timed measurement. Start resets the epoch list and the countdown and starts a one-second
 * DispatcherTimer. Add collects B, L, H epochs while the dialog is not paused, and each unpaused
 * tick counts down and redraws. When the countdown reaches zero the timer stops and DoAktion
 * reports Finish; the cancel button stops the timer and reports Cancel. The caller then reads the
 * averaged result with FinishGetPos, which works on whatever epochs were collected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using aldenor.Language;

namespace obmeno.Global.UserControls
{
    /// <summary>
    /// Messung mit Countdown: sammelt je Epoche B, L, H (Add), zählt nur ohne Pause herunter und
    /// meldet Finish, wenn die Zeit um ist, oder Cancel beim Abbrechen.
    /// </summary>
    public partial class UC_Messdialog : UserControl
    {
        public event EventHandler<Aktion_UC_Messdialog> DoAktion;

        /// <summary>
        /// Ticks run on the dispatcher of the thread that created the control, so the handler
        /// updates the labels directly.
        /// </summary>
        private readonly DispatcherTimer m_clTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private readonly List<double[]> m_Epochen = new List<double[]>();
        private CL_aldenorLanguageSettings m_clLanguage;
        private int m_nMesszeit;
        private int m_nRestzeit;
        private bool m_bPause;

        public UC_Messdialog(eAldenorLanguage _eLanguage)
        {
            InitializeComponent();
            m_clLanguage = new CL_aldenorLanguageSettings(_eLanguage);
            btn_Abbrechen.Content = m_clLanguage.Translate("ID_Abbrechen", "Abbrechen");
            m_clTimer.Tick += m_clTimer_Tick;
        }

        /// <summary>Startet die Messung über _nSekunden; _bPause: erst nach Resume zählen.</summary>
        public void Start(int _nSekunden, bool _bPause)
        {
            m_Epochen.Clear();
            m_nMesszeit = m_nRestzeit = _nSekunden;
            m_bPause = _bPause;
            // Floored at 1 so the bar keeps a non-empty range even for zero or negative seconds.
            PB_Messung.Maximum = Math.Max(1, _nSekunden);
            Anzeigen();
            m_clTimer.Start();
        }

        public void Add(double _B, double _L, double _H)
        {
            // Epochs arriving during a pause are dropped, so the average covers only counted time.
            if (!m_bPause) m_Epochen.Add(new[] { _B, _L, _H });
        }

        public void Pause() { m_bPause = true; }

        public void Resume() { m_bPause = false; }

        public Position FinishGetPos()
        {
            // With no epochs the result has NaN for B, L and H; with one epoch both deviations
            // stay 0.
            return Position.Mitteln(m_Epochen);
        }

        private void m_clTimer_Tick(object sender, EventArgs e)
        {
            if (m_bPause) return;
            m_nRestzeit--;
            Anzeigen();
            if (m_nRestzeit > 0) return;
            m_clTimer.Stop();
            DoAktion?.Invoke(this, new Aktion_UC_Messdialog(Aktion_UC_Messdialog.eAktion.Finish));
        }

        private void Anzeigen()
        {
            // Example: 125 seconds left shows as 02:05.
            lbl_Restzeit.Content = String.Format("{0}: {1:00}:{2:00}", m_clLanguage.Translate("ID_Restzeit", "Restzeit"), m_nRestzeit / 60, m_nRestzeit % 60);
            lbl_Epochen.Content = String.Format("{0}: {1}", m_clLanguage.Translate("ID_Epochen", "Epochen"), m_Epochen.Count);
            PB_Messung.Value = m_nMesszeit - m_nRestzeit;
        }

        private void btn_Abbrechen_Click(object sender, RoutedEventArgs e)
        {
            m_clTimer.Stop();
            DoAktion?.Invoke(this, new Aktion_UC_Messdialog(Aktion_UC_Messdialog.eAktion.Cancel));
        }
    }
}
