/*
 * Shows a modal message window that a dispatcher timer closes after the timeout in milliseconds,
 * unless the user closes it first.
 */
using System;
using System.Windows.Threading;
using NORVOTRO.View;
using NORVOTRO.ViewModel;

namespace NORVOTRO.Util
{
    /// <summary>A message window that closes itself after the given milliseconds.</summary>
    public static class AutoClosingMessageBox
    {
        public static void Show(string text, string caption, int timeout)
        {
            var dlg = new MessageView { Context = new MessageViewModel { Message = text, Title = caption } };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout) };
            timer.Tick += delegate { timer.Stop(); dlg.Close(); };
            timer.Start();
            dlg.ShowDialog();
            // Stops a timer still pending when the user closed the window early.
            timer.Stop();
        }
    }
}
