// Stand-in for WPFFolderBrowserDialog (the folder picker 017 opens), on the framework's FolderBrowserDialog.
using System.IO;
using System.Windows.Forms;

namespace FENLEVEL.Dialog
{
    /// <summary>
    /// Shows the framework's folder dialog; FileName is the folder picked. The other options are kept
    /// as set: the framework's dialog offers only existing folders and has no MRU or places list.
    /// </summary>
    public class WPFFolderBrowserDialog
    {
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
        public bool AddToMruList { get; set; }
        public bool ShowHiddenItems { get; set; }
        public bool CheckPathExists { get; set; }
        public bool CheckFileExists { get; set; }
        public bool CheckReadOnly { get; set; }
        public bool CheckValidNames { get; set; }
        public bool ShowPlacesList { get; set; }

        public bool? ShowDialog()
        {
            using (var dlg = new FolderBrowserDialog { Description = Title, ShowNewFolderButton = false })
            {
                if (Directory.Exists(InitialDirectory)) dlg.SelectedPath = InitialDirectory;
                if (dlg.ShowDialog() != DialogResult.OK) return false;
                FileName = dlg.SelectedPath;
                return true;
            }
        }
    }
}
