/*
 * Checks the files in two folders against a list read from an XML check file and shows the results
 * as grouped rows. The scan command reads the check file into FileData entries tagged Application
 * or Object. For each tag it looks up every listed file in the matching folder and compares its
 * uppercase MD5 hex string and, where the file has a version resource, its four-part file version,
 * writing the outcome into the entry's Result and Status. Files in a folder that the list does not
 * name can optionally be appended as extra rows. The scan runs synchronously on the UI thread; the
 * Status and ProgressBarValue setters pump the dispatcher so that each update repaints, and folder
 * and file pickers supply the scan's inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using NORVOTRO.Base;
using NORVOTRO.Util;
using FENLEVEL.Dialog;
using FENLEVEL.Helpers;
using FENLEVEL.Models;
using FENLEVEL.ViewModels;
using FENLEVEL.Views;
namespace FENLEVEL.ViewModels
{    public class MainViewModel : BaseViewModel
    {
        private const string CRLF = "\r\n";
        /// <summary>
        /// Repository tags written into each FileData by ReadEnvCheckFile and matched exactly by
        /// ProcessFiles; the rows' Repository value also drives the grouping of Collection.
        /// </summary>
        private const string APPLICATION_REPOSITORY = "Application";
        private const string OBJECT_REPOSITORY = "Object";
        private string _applicationRepositoryDirectory;
        private string _envCheckFileDirectory;
        /// <summary>
        /// Rows added so far in the current scan, extra rows included; reset to zero before the
        /// first folder is processed.
        /// </summary>
        private int _fileCount;
        /// <summary>
        /// Created at construction, so Clear and Count in the scan and print commands never see
        /// null.
        /// </summary>
        private ObservableCollection<FileData> _filesCollection = new ObservableCollection<FileData>();
        private string _objectRepositoryDirectory;
        private int _progressBarValue;
        private string _status;
        /// <summary>
        /// Number of top-level files in both folders, used as the denominator for ProgressBarValue;
        /// zero when neither folder exists or both are empty.
        /// </summary>
        private int _totalFileCount;
        private string _version;
        private bool _showExtraFiles = false;

        public Action<bool> CloseCallback { get; set; }
        /// <summary>
        /// Grouped view over FilesCollection, rebuilt at the end of every scan; it stays null until
        /// the first scan completes.
        /// </summary>
        private System.Windows.Data.ListCollectionView _collection;
        private string _currentDirectory;
        private string _parentDirectory;

        /// <summary>
        /// Sets the defaults from the process working directory. For example, working directory
        /// C:\x\run gives parent C:\x, Application folder C:\x\bin and Object folder C:\x\lib.
        /// </summary>
        public MainViewModel()
        {
            // Only the file name of the first *.vec file in the working directory is kept, so it
            // resolves relative to that directory; with none found the value is null and
            // StartScanCommand stays disabled.
            EnvCheckFile = GetCheckFileName();
            CurrentDirectory = Directory.GetCurrentDirectory();
            ParentDirectory = Directory.GetParent(CurrentDirectory).FullName;

            ApplicationRepositoryDirectory = ParentDirectory + "\\bin";
            ObjectRepositoryDirectory = ParentDirectory + "\\lib";
        }

        #region public ApplicationRepositoryDirectory {get; set;} ...
        public string ApplicationRepositoryDirectory
        {
            get { return _applicationRepositoryDirectory; }
            set
            {
                _applicationRepositoryDirectory = value;
                base.NotifyPropertyChanged(() => ApplicationRepositoryDirectory);
            }
        }
        #endregion public ApplicationRepositoryDirectory {get; set;} ...

        #region public ICommand CloseCommand
        /// <summary>
        /// Shuts down the whole WPF application rather than just this window, and is always
        /// executable.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return GetCommand("CloseCommand", _ => System.Windows.Application.Current.Shutdown(), _ => true); }
        }
        #endregion public ICommand CloseCommand

        /// <summary>
        /// The setter raises no change notification, so StartScanCommand raises it by name after
        /// assigning a new view.
        /// </summary>
        public System.Windows.Data.ListCollectionView Collection
        {
            get { return _collection; }
            set { _collection = value; }
        }

        public string CurrentDirectory
        {
            get { return _currentDirectory; }
            set { _currentDirectory = value; }
        }

        #region public EnvCheckFile {get; set;} ...
        /// <summary>
        /// Holds the check file's name or full path, not a directory, despite the backing field's
        /// name.
        /// </summary>
        public string EnvCheckFile
        {
            get { return _envCheckFileDirectory; }
            set
            {
                _envCheckFileDirectory = value;
                base.NotifyPropertyChanged(() => EnvCheckFile);
            }
        }
        #endregion public EnvCheckFile {get; set;} ...

        #region public ObservableCollection<FileData> FilesCollection {get; set;}
        /// <summary>
        ///     The FilesCollection property.
        /// </summary>
        /// <value>The ObservableCollection of FileData objects that compose the read ECH File.</value>
        public ObservableCollection<FileData> FilesCollection
        {
            get { return _filesCollection; }
            set
            {
                if (_filesCollection == value) return;
                _filesCollection = value;
                base.NotifyPropertyChanged(() => FilesCollection);
            }
        }
        #endregion public ObservableCollection<FileData> FilesCollection {get; set;}

        #region public ObjectRepositoryDirectory {get; set;} ...
        public string ObjectRepositoryDirectory
        {
            get { return _objectRepositoryDirectory; }
            set
            {
                _objectRepositoryDirectory = value;
                base.NotifyPropertyChanged(() => ObjectRepositoryDirectory);
            }
        }
        #endregion public ObjectRepositoryDirectory {get; set;} ...

        #region public ICommand OpenApplicationRepositoryLocationCommand
        /// <summary>
        /// Picks the Application folder; Status shows a hint while the modal dialog is open and is
        /// cleared afterwards whether or not a folder was chosen.
        /// </summary>
        public ICommand OpenApplicationRepositoryLocationCommand
        {
            get
            {
                return GetCommand("OpenApplicationRepositoryLocationCommand",
                                  _ =>
                                      {
                                          Status = "Selecting Application Repository Location...";
                                          var fb =
                                              new WPFFolderBrowserDialog
                                                  {
                                                      Title =
                                                          "Select Application Repository Location",
                                                      InitialDirectory =
                                                          ApplicationRepositoryDirectory,
                                                      AddToMruList = false,
                                                      ShowHiddenItems = false,
                                                      CheckPathExists = true,
                                                      CheckFileExists = true,
                                                      CheckReadOnly = false,
                                                      CheckValidNames = true,
                                                      ShowPlacesList = true
                                                  };

                                          var retVal = fb.ShowDialog();
                                          // Only a confirmed selection (true) replaces the folder;
                                          // a cancel or close (false or null) keeps the previous
                                          // value.
                                          if (retVal.GetValueOrDefault() && retVal.HasValue)
                                              ApplicationRepositoryDirectory = fb.FileName;

                                          Status = "";
                                      }, _ => true);
            }
        }
        #endregion public ICommand OpenApplicationRepositoryLocationCommand

        #region public ICommand OpenEnvironmentCheckFileCommand
        /// <summary>
        /// Uses the Windows Forms file dialog, starting in the working directory with .vec listed
        /// first in the filter; only DialogResult.OK replaces EnvCheckFile, which then holds the
        /// full chosen path.
        /// </summary>
        public ICommand OpenEnvironmentCheckFileCommand
        {
            get
            {
                return GetCommand("OpenEnvironmentCheckFileCommand",
                                  _ =>
                                      {
                                          Status = "Selecting Environment Check File...";
                                          var fd = new OpenFileDialog
                                                   {
                                                       Title =
                                                           "Select the Environment Check File",
                                                       InitialDirectory =
                                                           CurrentDirectory,
                                                       Filter =
                                                           "Environment Check File (*.vec)|*.vec|All files (*.*)|*.*",
                                                       DefaultExt = "vec"
                                                   };
                                          var result = fd.ShowDialog();

                                          if (result == DialogResult.OK)
                                          {
                                              EnvCheckFile = fd.FileName;
                                          }
                                          Status = "";
                                      }, _ => true);
            }
        }
        #endregion public ICommand OpenEnvironmentCheckFileCommand

        #region public ICommand AboutCommand
        /// <summary>
        /// Shows the About window modally; Status is cleared only after the window closes, because
        /// ShowDialog blocks until then.
        /// </summary>
        public ICommand AboutCommand
        {
            get
            {
                return GetCommand("AboutCommand",
                                  _ =>
                                      {
                                          Status = "Showing About...";
                                          var vm = new AboutViewModel
                                                   {
                                                       Title =
                                                           "About"
                                                   };
                                          var dlg =
                                              new AboutView
                                                  {
                                                      Context = vm
                                                  };

                                          // Wired before ShowDialog, since that call does not
                                          // return until the window closes; the view model closes
                                          // the window through this callback.
                                          vm.CloseCallback =
                                              result => dlg.Close();
                                          dlg.ShowDialog();
                                          Status = "";
                                      }, _ => true);
            }
        }
        #endregion public ICommand AboutCommand

        #region public ICommand OpenObjectRepositoryLocationCommand
        /// <summary>
        /// Same flow as the Application picker, but for the Object folder.
        /// </summary>
        public ICommand OpenObjectRepositoryLocationCommand
        {
            get
            {
                return GetCommand("OpenObjectRepositoryLocationCommand",
                                  _ =>
                                      {
                                          Status = "Selecting Object Repository Location...";
                                          var fb =
                                              new WPFFolderBrowserDialog
                                                  {
                                                      Title =
                                                          "Select the Object Repository Location",
                                                      InitialDirectory =
                                                          ObjectRepositoryDirectory,
                                                      AddToMruList = false,
                                                      ShowHiddenItems = false,
                                                      CheckPathExists = true,
                                                      CheckFileExists = true,
                                                      CheckReadOnly = false,
                                                      CheckValidNames = true,
                                                      ShowPlacesList = true
                                                  };

                                          var retVal = fb.ShowDialog();
                                          if (retVal.GetValueOrDefault() && retVal.HasValue)
                                              ObjectRepositoryDirectory = fb.FileName;

                                          Status = "";
                                      }, _ => true);
            }
        }
        #endregion public ICommand OpenObjectRepositoryLocationCommand

        public string ParentDirectory
        {
            get { return _parentDirectory; }
            set { _parentDirectory = value; }
        }

        #region public int ProgressBarValue {get; set;} ...
        /// <summary>
        /// Percentage shown while a scan runs; every assignment pumps the dispatcher through
        /// DoEvents so the bar moves while the scan holds the UI thread.
        /// </summary>
        public int ProgressBarValue
        {
            get { return _progressBarValue; }
            set
            {
                _progressBarValue = value;
                base.NotifyPropertyChanged(() => ProgressBarValue);
                DoEvents();
            }
        }
        #endregion public ProgressBarValue {get; set;} ...

        #region public StartScanCommand
        /// <summary>
        /// Executable only when the check file and both folder values are non-empty strings.
        /// Existence is not checked here: a missing folder counts zero files, and its listed
        /// entries end up as File not found.
        /// </summary>
        public ICommand StartScanCommand
        {
            get
            {
                return GetCommand("StartScanCommand",
                                  _ =>
                                      {
                                          Status = "Starting scan...";
                                          var fileSet = ReadEnvCheckFile(EnvCheckFile);
                                          // A null result means ReadEnvCheckFile has already shown
                                          // a message box; the previous results stay on screen
                                          // because nothing has been cleared yet.
                                          if (fileSet == null)
                                              return;

                                          // Reset before counting so that repeated scans,
                                          // including those triggered by toggling ShowExtraFiles,
                                          // do not accumulate totals or rows.
                                          _totalFileCount = 0;
                                          FilesCollection.Clear();

                                          using (new BusyCursor(System.Windows.Input.Cursors.Wait))
                                          {
                                              // The denominator counts every top-level file in
                                              // both folders, whether listed or not.
                                              _totalFileCount +=DirectoryFileCount(ApplicationRepositoryDirectory);
                                              _totalFileCount +=DirectoryFileCount(ObjectRepositoryDirectory);

                                              _fileCount = 0;
                                                Status =
                                                  "Checking Application Repository files...";
                                              // Application entries are processed before Object
                                              // entries, so rows are added to FilesCollection in
                                              // that order.
                                              ProcessFiles(fileSet,
                                                           ApplicationRepositoryDirectory,
                                                           APPLICATION_REPOSITORY);
                                              Status =
                                                  "Checking Object Repository files...";
                                              ProcessFiles(fileSet,
                                                           ObjectRepositoryDirectory,
                                                           OBJECT_REPOSITORY);

                                              Status = "Total number of files: " + _fileCount;
                                              // Forced to 100 at the end, whatever percentage was
                                              // last computed.
                                              ProgressBarValue = 100;
                                              // A new view is built for each scan and grouped by
                                              // each row's Repository value, so listed and extra
                                              // rows fall into the Application and Object groups.
                                              Collection = new System.Windows.Data.ListCollectionView(FilesCollection);
                                              if (Collection.GroupDescriptions != null) Collection.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("Repository"));
                                              // Needed because the Collection setter raises no
                                              // notification of its own.
                                              NotifyPropertyChanged("Collection");
                                          }
                                      },
                                  _ =>
                                  !string.IsNullOrEmpty(EnvCheckFile) &&
                                  !string.IsNullOrEmpty(ApplicationRepositoryDirectory) &&
                                  !string.IsNullOrEmpty(ObjectRepositoryDirectory));
            }
        }
        #endregion public StartScanCommand

        #region public ICommand PrintCommand
        /// <summary>
        /// Enabled only once a scan has added rows.
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                return GetCommand("PrintCommand", _ =>
                {
                    Status = "Printing...";
                    Status = "";
                }, _ => (FilesCollection.Count > 0));
            }
        }
        #endregion public ICommand PrintCommand

        #region public string Status {get; set;} ...
        /// <summary>
        /// Each assignment pumps the dispatcher so the text renders during a synchronous scan;
        /// commands set it before a step and clear it to empty afterwards.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                base.NotifyPropertyChanged(() => Status);
                DoEvents();
            }
        }
        #endregion public string Status {get; set;} ...

        #region public string Version {get; set;}
        /// <summary>The Version property.</summary>
        /// <value>The product version of the application.</value>
        public string Version
        {
            get
            {
                // Every read returns the Windows Forms application's ProductVersion and stores it
                // in _version first, so a value assigned through the setter is not what the next
                // read returns.
                _version = System.Windows.Forms.Application.ProductVersion;
                return _version;
            }
            set
            {
                _version = value;
                base.NotifyPropertyChanged(() => Version);
            }
        }
        #endregion public string Version {get; set;}

        /// <summary>
        /// Runs the pending dispatcher work and then returns; it must be called on the UI thread,
        /// because CurrentDispatcher is the calling thread's dispatcher and the nested frame only
        /// ends when that dispatcher reaches the queued callback.
        /// </summary>
        private static void DoEvents()
        {
            var frame = new DispatcherFrame();

            // Background priority is below Input, Render and DataBind, so all pending layout,
            // binding, rendering and input work runs before this callback ends the nested frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new SendOrPostCallback((arg) =>
                {
                    var f = arg as DispatcherFrame;
                    if (f != null) f.Continue = false;
                }),
                frame);
            // Blocks here, processing queued dispatcher work, until the callback sets Continue to
            // false; input handled here can run other commands before the caller resumes.
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Hashes the whole file read as a stream and returns the 16-byte MD5 digest; IO errors
        /// such as a locked or unreadable file propagate out of this method.
        /// </summary>
        private byte[] ComputerMD5Checksum(FileSystemInfo file)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(file.FullName))
                {
                    return md5.ComputeHash(stream);
                }
            }
        }

        /// <summary>
        /// Counts the top-level entries that are not directories; a missing folder gives 0 instead
        /// of throwing. Subfolders are not searched, matching ProcessFiles, which also looks only
        /// at the top level.
        /// </summary>
        private int DirectoryFileCount(string dir)
        {
            var dirInfo = new DirectoryInfo(dir);
            if (!dirInfo.Exists) return 0;
            var filesInDirs = dirInfo.GetFileSystemInfos("*.*", SearchOption.TopDirectoryOnly);
            return filesInDirs.Count(fiTemp => !fiTemp.Attributes.HasFlag(FileAttributes.Directory));
        }
        /// <summary>
        /// Searches ".", the process working directory, which need not be the executable's folder;
        /// when several .vec files exist, the first one the file system returns is used.
        /// </summary>
        private string GetCheckFileName()
        {
            var files = System.IO.Directory.GetFiles(".", "*.vec");

            var file = files.FirstOrDefault();

            return Path.GetFileName(file);
        }

        /// <summary>
        /// Updates the listed FileData entries for one repository tag in place and appends each one
        /// to FilesCollection, then, if ShowExtraFiles is on, adds rows for unlisted files in the
        /// same folder.
        /// </summary>
        private void ProcessFiles(IEnumerable<FileData> fileSet, string dir, string repository)
        {
            // Exact, case-sensitive match on the tag set by ReadEnvCheckFile; entries with an
            // empty tag are matched by neither pass.
            var repositoryRelatedFiles = fileSet.Where(rp => rp.Repository == repository);
            // Materialized once because the list is enumerated again by the extra-files check
            // below.
            var files = repositoryRelatedFiles as FileData[] ?? repositoryRelatedFiles.ToArray();
            foreach (var fileData in files)
            {
                var file = new FileInfo(dir + "\\" + fileData.Name);
                // Outcomes, in order: a missing file gives File not found; a checksum mismatch
                // gives Checksum incorrect; a match with no version resource passes; a match with
                // an equal version passes; otherwise Status is Version and Result holds the
                // version found.
                if (file.Exists)
                {
                    var bytes = ComputerMD5Checksum(file);
                    // BitConverter gives dash-separated hex, so bytes 0x9E, 0x0A become "9E-0A"
                    // and then "9E0A". The comparison below is exact and case-sensitive, so the
                    // listed md5 must be uppercase hex with no surrounding spaces, unlike the
                    // version, which is trimmed.
                    var md5Str = BitConverter.ToString(bytes).Replace("-", "").ToUpper();

                    if (md5Str == fileData.MD5CheckSum)
                    {
                        // PRB027783 - check version numbers.
                        var jarVersion = FileVersionInfo.GetVersionInfo(dir + "\\" + fileData.Name);
                        // FileVersion is null when the file has no version resource; such files
                        // pass on the checksum alone.
                        if (jarVersion.FileVersion != null)
                        {
                            var fileVersion = jarVersion.FileMajorPart + "." + jarVersion.FileMinorPart + "." + jarVersion.FileBuildPart + "." + jarVersion.FilePrivatePart;
                            // A missing listed version becomes an empty string and so never
                            // matches a file that has a version.
                            if (fileVersion == (fileData.Version ?? "").Trim())
                            {
                                fileData.Result = "Passed";
                                fileData.Status = "Passed";
                            }
                            else
                            {
                                // Result holds the version actually found so the row shows it next
                                // to the listed entry.
                                fileData.Result = fileVersion;
                                fileData.Status = "Version";
                            }
                        }
                        else
                        {
                            fileData.Result = "Passed";
                            fileData.Status = "Passed";
                        }
                    }
                    else
                    {
                        fileData.Result = "Checksum incorrect";
                        fileData.Status = "Checksum incorrect";
                    }
                }
                else
                {
                    fileData.Result = "File not found";
                    fileData.Status = "File not found";
                }

                // Pre-increment, so the first row shows 1.
                Status = "Number of files: " + ++_fileCount;
                // Guards against dividing by zero when neither folder has files; integer division
                // truncates, so 3 of 8 gives 300 / 8 = 37.
                if (_totalFileCount > 0)
                    ProgressBarValue = _fileCount * 100 / _totalFileCount;
                // The FileData instance read from the check file is itself the row, now carrying
                // its outcome.
                FilesCollection.Add(fileData);
                NotifyPropertyChanged(() => FilesCollection);
            }

            // Unlisted files are reported only when ShowExtraFiles is on and the folder is there.
            if (!ShowExtraFiles || !Directory.Exists(dir)) return;
            var dirInfo = new DirectoryInfo(dir);
            var filesInDirs = dirInfo.GetFileSystemInfos("*.*", SearchOption.TopDirectoryOnly);
            foreach (var file in filesInDirs)
            {
                if (file.Attributes.HasFlag(FileAttributes.Directory)) continue;
                // Only this repository's listed names are compared, case-insensitively through
                // ToUpper, so a file listed only under the other repository is still reported here
                // as an extra row.
                var inVEC = files.Any(f => f.Name.ToUpper() == file.Name.ToUpper());
                if(inVEC) continue;
                // Extra rows get Not in VEC as both Result and Status and carry the current
                // repository tag for grouping.
                var fileData = new FileData()
                {
                    Name = file.Name,
                    Repository = repository,
                    Result = "Not in VEC",
                    Status = "Not in VEC",
                };

                var fileVersionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                // The raw FileVersion string is stored here, which can differ in form from the
                // four-part numeric version compared for listed files.
                var version = fileVersionInfo.FileVersion;
                if (version != null) fileData.Version = version;

                var bytes = ComputerMD5Checksum(file);
                // Same uppercase, dash-free hex form that listed checksums are compared against.
                fileData.MD5CheckSum = BitConverter.ToString(bytes).Replace("-", "").ToUpper();

                // Extra rows advance the count shown in Status but not the progress bar.
                Status = "Number of files: " + ++_fileCount;
                FilesCollection.Add(fileData);
                NotifyPropertyChanged(() => FilesCollection);

            }
        }

        private string FileDateToVersion(FileInfo file)
        {
            var year = file.LastWriteTimeUtc.Year;
            var month = file.LastWriteTimeUtc.Month;
            var day = file.LastWriteTimeUtc.Day;
            var sinceMidnight = file.LastWriteTimeUtc.Hour * 10000 + file.LastWriteTimeUtc.Minute * 100 +
                                file.LastWriteTimeUtc.Second;

            var version = new Version(year, month, day, sinceMidnight);
            return version.ToString();
        }
        /// <summary>
        /// Returns the listed entries in document order, or null after showing a message box when
        /// the root element is wrong or the XML cannot be read.
        /// </summary>
        private ObservableCollection<FileData> ReadEnvCheckFile(string envCheckFile)
        {

            var collection = new ObservableCollection<FileData>();
            // Placeholder so that child elements seen before any app element have a target; it is
            // only added to the result if an app end tag follows.
            var data = new FileData();
            // Current repository tag, set by the application_repository and object_repository
            // start tags and copied into each following app, so an app outside both sections gets
            // an empty tag.
            string repository = "";
            // Fragment conformance with comments and whitespace skipped; the reader moves past an
            // XML declaration to the first element, which must be the root element.
            var settings = new XmlReaderSettings
                           {
                               ConformanceLevel = ConformanceLevel.Fragment,
                               IgnoreWhitespace = true,
                               IgnoreComments = true
                           };
            var xs = XmlReader.Create(envCheckFile, settings);
            try
            {
                // Skips the declaration, comments and whitespace and stops on the first element;
                // malformed leading content throws and is reported as an invalid file.
                xs.MoveToContent();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Failed read " + envCheckFile + ", invalid file.",
                                "Reading VEC");
                return null;
            }
            // The root element's name is compared exactly; any other root is rejected.
            if (xs.Name != "rpms_ehr_environment_checker")
            {
                System.Windows.Forms.MessageBox.Show("Failed read " + envCheckFile + ", invalid file.",
                                "Reading VEC");
                return null;
            }

            try
            {
                // A flat walk: element names are matched at any depth, so nesting is not
                // validated.
                while (xs.Read())
                {
                    // IsStartElement first moves past non-content nodes, so xs.Name is read from
                    // the node it lands on.
                    var startElement = xs.IsStartElement();
                    var local = xs.Name;

                    if (startElement)
                    {
                        switch (local)
                        {
                            case "app":
                                // Every app start tag begins a fresh entry carrying the current
                                // repository tag.
                                data = new FileData()
                                           {
                                               Repository = repository
                                           };
                                break;

                            case "appname":
                                // ReadString returns the element's text content; element names in
                                // these cases are matched case-sensitively.
                                data.Name = xs.ReadString();
                                break;

                            case "version":
                                data.Version = xs.ReadString();
                                break;

                            case "md5":
                                data.MD5CheckSum = xs.ReadString();
                                break;

                            case "application_repository":
                                repository = APPLICATION_REPOSITORY;
                                break;

                            case "object_repository":
                                repository = OBJECT_REPOSITORY;
                                break;

                        }
                    }

                    else
                    {
                        // Only an app end tag adds the current entry, so an entry's fields must
                        // appear between its app start and end tags.
                        switch (local)
                        {
                            case "app":
                                collection.Add(data);

                                break;
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // Any read error partway through discards the entries already collected and
                // returns null.
                System.Windows.Forms.MessageBox.Show("Failed while reading " + envCheckFile + ", " + e.Message,
                                "Reading VEC");
                return null;
            }
            return collection;
        }

        #region public bool ShowExtraFiles {get; set;}
        public bool ShowExtraFiles
        {
            get { return _showExtraFiles; }
            set
            {
                // Toggling the checkbox reruns the scan at once when a scan can run (a check file
                // and both folders are set). DoEvents first lets the checkbox repaint.
                _showExtraFiles = value;
                NotifyPropertyChanged(() => ShowExtraFiles);
                DoEvents();
                if (StartScanCommand.CanExecute("")) StartScanCommand.Execute("");
            }
        }
        #endregion public bool ShowExtraFiles {get; set;}

    }
}
