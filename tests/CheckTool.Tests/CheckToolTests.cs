/*
 * Runs the check tool's view model against a throwaway folder tree. The constructor builds
 * root/tool, root/bin and root/lib under the temp folder and writes a check file listing six
 * entries. It then makes root/tool the current directory, so the view model's relative defaults
 * find the files. Each test creates a fresh MainViewModel inside Ui.Do and starts a scan, either
 * through StartScanCommand or by setting ShowExtraFiles. It then compares FilesCollection as
 * flattened by Rows. Dispose moves back to the saved current directory before deleting the tree,
 * because the tree holds the folder the tests work in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using FENLEVEL.Models;
using FENLEVEL.ViewModels;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The EHR Check Tool's scan (017 MainViewModel, its own file compiled here; see the project file) on a
    /// check file and folders made for each test: root/tool (working folder, check.vec), root/bin
    /// (application folder) and root/lib (object folder), the folders the tool defaults to.
    /// </summary>
    public class CheckToolTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's tree apart; xUnit builds a new class instance
        /// for each test, so each test gets its own root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "ehrcheck-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved before the constructor moves into root/tool, so Dispose can move back.
        /// </summary>
        private readonly string _cwd = Directory.GetCurrentDirectory();
        /// <summary>
        /// The assertion library's own file serves as a real DLL with a file version; ok.dll and
        /// old.dll are byte copies of it.
        /// </summary>
        private readonly string _dll = typeof(Assert).Assembly.Location;

        public CheckToolTests()
        {
            foreach (var dir in new[] { "tool", "bin", "lib" }) Directory.CreateDirectory(Path.Combine(_root, dir));
            File.WriteAllText(Path.Combine(_root, "bin", "pass.txt"), "alpha");
            // bad.txt differs from pass.txt in content but is listed below with pass.txt's
            // checksum, so it fails on the checksum.
            File.WriteAllText(Path.Combine(_root, "bin", "bad.txt"), "changed");
            File.Copy(_dll, Path.Combine(_root, "bin", "ok.dll"));
            File.Copy(_dll, Path.Combine(_root, "bin", "old.dll"));
            File.WriteAllText(Path.Combine(_root, "bin", "other.txt"), "unlisted");
            File.WriteAllText(Path.Combine(_root, "lib", "lib.txt"), "beta");
            // A second lib.txt in bin is not listed for the application folder, so it counts as an
            // extra file there.
            File.WriteAllText(Path.Combine(_root, "bin", "lib.txt"), "beta");
            File.WriteAllText(Path.Combine(_root, "lib", "extra.txt"), "unlisted");
            // Expected statuses, in order: pass.txt passes, bad.txt fails its checksum,
            // missing.dll is not found, ok.dll passes, old.dll fails its version, and lib.txt
            // passes in the object folder.
            WriteVec("check.vec", "rpms_ehr_environment_checker",
                     "<application_repository>",
                     App("pass.txt", "1.0", Md5("pass.txt")), App("bad.txt", "1.0", Md5("pass.txt")),
                     App("missing.dll", "1.0", Md5("pass.txt")), App("ok.dll", DllVersion, Md5("ok.dll")),
                     App("old.dll", "1.0.0.1", Md5("ok.dll")),
                     "</application_repository><object_repository>",
                     App("lib.txt", "1.0", Md5("lib.txt")),
                     "</object_repository>");
            // Done last, after every file is written with a full path, so the view model created
            // in each test resolves check.vec and the folders beside it from here.
            Directory.SetCurrentDirectory(Path.Combine(_root, "tool"));
        }

        public void Dispose()
        {
            // Moved out first because the current directory lies inside _root, and Windows will
            // not delete a folder that is a process's current directory.
            Directory.SetCurrentDirectory(_cwd);
            Directory.Delete(_root, true);
        }

        private string DllVersion
        {
            get
            {
                var v = FileVersionInfo.GetVersionInfo(_dll);
                return v.FileMajorPart + "." + v.FileMinorPart + "." + v.FileBuildPart + "." + v.FilePrivatePart;
            }
        }

        /// <summary>
        /// Checksum of a file in bin as 32 uppercase hex digits: BitConverter gives byte pairs
        /// joined by dashes, and the dashes are removed.
        /// </summary>
        private string Md5(string binFile)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(Path.Combine(_root, "bin", binFile)))).Replace("-", "");
        }

        /// <summary>
        /// One check-file entry; name, version and checksum go in unescaped, so the values must
        /// hold no markup.
        /// </summary>
        private static string App(string name, string version, string md5)
        {
            return "<app><appname>" + name + "</appname><version>" + version + "</version><md5>" + md5 + "</md5></app>";
        }

        /// <summary>
        /// Writes a whole check file into root/tool under the given root element; the refused-file
        /// test uses that root name to make a file of another kind.
        /// </summary>
        private void WriteVec(string name, string root, params string[] body)
        {
            File.WriteAllText(Path.Combine(_root, "tool", name), "<" + root + ">" + string.Concat(body) + "</" + root + ">");
        }

        /// <summary>
        /// Flattens the results to "Repository Name Status" per row joined by " | ", so one Equal
        /// checks both the rows and their order.
        /// </summary>
        private static string Rows(MainViewModel vm)
        {
            return string.Join(" | ", vm.FilesCollection.Select(f => f.Repository + " " + f.Name + " " + f.Status));
        }

        [Fact]
        public void The_tool_opens_the_check_file_of_its_working_folder_and_checks_the_bin_and_lib_folders_beside_it()
        {
            Ui.Do(() =>
            {
                var vm = new MainViewModel();
                Assert.Equal("check.vec", vm.EnvCheckFile);
                // GetFullPath resolves the stored paths against the current directory, which the
                // constructor set to root/tool, so bin and lib are found beside it.
                Assert.Equal(Path.Combine(_root, "bin"), Path.GetFullPath(vm.ApplicationRepositoryDirectory));
                Assert.Equal(Path.Combine(_root, "lib"), Path.GetFullPath(vm.ObjectRepositoryDirectory));
                // A check file is present, so a scan can start; compare the test that deletes it.
                Assert.True(vm.StartScanCommand.CanExecute(null));
            });
        }

        [Fact]
        public void The_scan_gives_each_listed_file_its_status_application_folder_first()
        {
            Ui.Do(() =>
            {
                var vm = new MainViewModel();
                vm.StartScanCommand.Execute(null);
                // Application rows come first, in the check file's order, then the object
                // folder's.
                Assert.Equal("Application pass.txt Passed | Application bad.txt Checksum incorrect | Application missing.dll File not found"
                             + " | Application ok.dll Passed | Application old.dll Version | Object lib.txt Passed", Rows(vm));
                // A wrong version shows the version found.
                Assert.Equal(DllVersion, vm.FilesCollection.Single(f => f.Name == "old.dll").Result);
                // After a full scan, progress stands at 100 and the status counts the six listed
                // entries.
                Assert.Equal(100, vm.ProgressBarValue);
                Assert.Equal("Total number of files: 6", vm.Status);
            });
        }

        [Fact]
        public void A_check_file_that_begins_with_an_xml_declaration_is_read()
        {
            Ui.Do(() =>
            {
                var vec = Path.Combine(_root, "tool", "check.vec");
                // Prefixes a declaration and a CRLF to the existing file; the same six entries
                // must still be read.
                File.WriteAllText(vec, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" + File.ReadAllText(vec));
                var vm = new MainViewModel();
                vm.StartScanCommand.Execute(null);
                Assert.Equal(6, vm.FilesCollection.Count);
            });
        }

        [Fact]
        public void An_entry_with_an_empty_partial_or_missing_version_does_not_pass()
        {
            Ui.Do(() =>
            {
                File.Copy(_dll, Path.Combine(_root, "bin", "new.dll"));
                var partial = DllVersion.Substring(0, DllVersion.LastIndexOf('.'));
                // All three entries carry ok.dll's checksum, which matches each copy, so only the
                // version decides: an empty version, three parts and no version element each give
                // Version.
                WriteVec("check.vec", "rpms_ehr_environment_checker", "<application_repository>",
                         App("ok.dll", "", Md5("ok.dll")), App("old.dll", partial, Md5("ok.dll")),
                         "<app><appname>new.dll</appname><md5>" + Md5("ok.dll") + "</md5></app>",
                         "</application_repository>");
                var vm = new MainViewModel();
                vm.StartScanCommand.Execute(null);
                Assert.Equal("Application ok.dll Version | Application old.dll Version | Application new.dll Version", Rows(vm));
            });
        }

        [Fact]
        public void Showing_extra_files_rescans_and_adds_the_files_the_check_file_does_not_list_for_that_folder()
        {
            Ui.Do(() =>
            {
                var vm = new MainViewModel();
                // Setting the flag alone starts the scan; no Execute is called in this test.
                vm.ShowExtraFiles = true;
                var extra = vm.FilesCollection.Where(f => f.Status == "Not in VEC").ToList();
                // lib.txt is listed for the object folder only, so in the application folder it is extra.
                Assert.Equal(new[] { "Application lib.txt", "Application other.txt", "Object extra.txt" },
                             extra.Select(f => f.Repository + " " + f.Name).OrderBy(s => s));
                // Extra files get their checksum computed too.
                Assert.Equal(Md5("other.txt"), extra.Single(f => f.Name == "other.txt").MD5CheckSum);
                // Nine rows: the six listed entries plus the three extra files.
                Assert.Equal(9, vm.FilesCollection.Count);

                // Clearing the flag rescans back to the six listed entries only.
                vm.ShowExtraFiles = false;
                Assert.Equal(6, vm.FilesCollection.Count);
            });
        }

        [Fact]
        public void A_missing_folder_shows_its_listed_files_as_not_found()
        {
            Ui.Do(() =>
            {
                // The object folder is gone before the model is created, so its one listed file
                // cannot be found.
                Directory.Delete(Path.Combine(_root, "lib"), true);
                var vm = new MainViewModel();
                vm.ShowExtraFiles = true;
                // The object row comes last, so the text after the final bar is that row.
                Assert.Equal("Object lib.txt File not found", Rows(vm).Split('|').Last().Trim());
                // A missing folder still lets the scan run to the end.
                Assert.Equal(100, vm.ProgressBarValue);
            });
        }

        [Fact]
        public void Without_a_check_file_showing_extra_files_starts_no_scan()
        {
            Ui.Do(() =>
            {
                // With no check file, the command cannot run, and turning on extra files must not
                // fill the list either.
                File.Delete(Path.Combine(_root, "tool", "check.vec"));
                var vm = new MainViewModel();
                vm.ShowExtraFiles = true;
                Assert.False(vm.StartScanCommand.CanExecute(null));
                Assert.Empty(vm.FilesCollection);
            });
        }

        [Fact]
        public void A_check_file_of_another_kind_is_refused_and_the_last_results_stay()
        {
            Ui.Do(() =>
            {
                Container.StartWith();
                var vm = new MainViewModel();
                vm.StartScanCommand.Execute(null);
                // Same entry format, but under a different root element.
                WriteVec("other.vec", "settings", App("pass.txt", "1.0", Md5("pass.txt")));
                vm.EnvCheckFile = "other.vec";
                // The queued steps answer the message the refused file raises: dump writes it out
                // and click OK closes it.
                Container.Queue("dump", "click OK");
                vm.StartScanCommand.Execute(null);
                Container.Run();
                Assert.Contains("message: Failed read other.vec, invalid file.", Ui.Output.ToString());
                // The six rows of the first scan stay in place.
                Assert.Equal(6, vm.FilesCollection.Count);
            });
        }
    }
}
