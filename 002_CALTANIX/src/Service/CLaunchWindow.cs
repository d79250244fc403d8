/*
 * Shows caller-supplied content in a modal WPF window and releases an optional stream through the
 * standard dispose pattern. LaunchCcdaWindow builds a centred window and reports any failure in a
 * message box instead of rethrowing. Dispose releases the stream only once, because the disposed
 * flag makes later calls do nothing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ResizeMode = System.Windows.ResizeMode;

namespace CALTANIX.Service
{
    public class CLaunchWindow : IDisposable
    {

        private Stream _resource;

        private bool _disposed;

        public void LaunchCcdaWindow(Object content, string title, int height, int width, string name = "", bool resize = false)
        {
            try
            {

                // With resize false the window has a fixed size; with resize true it gets a resize
                // grip.
                var popup = new Window
                {
                    Content = content,
                    Title = title,
                    Height = height,
                    Width = width,
                    Name = name,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    ResizeMode = (resize == false ? ResizeMode.NoResize : ResizeMode.CanResizeWithGrip)

                };

                // Blocks the caller until the user closes the window.
                popup.ShowDialog();
            }
            catch (Exception e)
            {
                // With the default empty name, the dialog name in this message is blank.
                MessageBox.Show(@"Unable to Load Dialog " + name + @": " + e.Message, @"Launch CCDA Window");
            }

        }


        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(Boolean disposing)
        {
            if (_disposed == false)
            {
                // clean up managed objects
                if (disposing)
                {
                    if (_resource != null)
                        _resource.Dispose();

                }
                // The reference is cleared even when disposing is false.
                _resource = null;

                // Note that we've disposed, to prevent doing it more than once.
                _disposed = true;
            }
        }
    }
}
