using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace CALTANIX.Helpers
{
    /// <summary>
    /// Saving a document to the configured CCDA save folder (BEHOCCD SAVE).
    /// </summary>
    public static class UiHelper
    {
        /// <summary>
        /// Writes the xml to CCDACtl.SaveLocation as CCDA_&lt;patient&gt;_&lt;timestamp&gt;_&lt;documentId&gt;.xml
        /// and returns the file's path ("" when it cannot be written; the reason is shown).
        /// </summary>
        public static string SaveXml(string xml, string documentId)
        {
            var fileName = Path.Combine(CCDACtl.SaveLocation ?? "",
                CCDACtl.CCDAFileName(VCInit.VCPatient().Handle.ToString(CultureInfo.InvariantCulture), DateTime.Now, documentId));
            try
            {
                File.WriteAllText(fileName, xml);
                return fileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save CCDA Document");
            }
            return "";
        }

        public static bool HasSuffix(string fileName, string suffix)
        {
            return Functions.HasSuffix(fileName, suffix);
        }
    }

    /// <summary>
    /// The component's help file (CALTANIX.chm), opened at a topic.
    /// </summary>
    public static class CcdaHelp
    {
        public const string HelpFile = "CALTANIX.chm";

        public static void ShowHelp(string topic)
        {
            try
            {
                if (string.IsNullOrEmpty(topic))
                    Help.ShowHelp(null, HelpFile);
                else
                    Help.ShowHelp(null, HelpFile, HelpNavigator.Topic, topic);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "CCDA Help");
            }
        }
    }

    /// <summary>
    /// Runs on its own thread while a document is being built; the menu's work stops it with
    /// RequestStop and joins the thread.
    /// </summary>
    public class Worker
    {
        private volatile bool _shouldStop;

        public void DoWork()
        {
            while (!_shouldStop)
            {
                System.Threading.Thread.Sleep(50);
            }
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }
    }
}
