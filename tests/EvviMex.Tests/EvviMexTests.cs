/*
 * Tests the info button service by starting the container with fixed configuration and canned RPC
 * replies, firing INFOBUTTON events, and checking which links reach the default browser, which
 * events come back and which RPCs were called. The constructor points the registry's HTTP open
 * command at a shell script that appends its arguments to a file, so OpenedLinks reads exactly
 * what the service asked the browser to open. Dispose puts the old command back, or removes the
 * HTTP tree if the constructor created it, and deletes the folder. Every test runs inside Ui.Do
 * and calls Start first, so each one gets fresh container data; Prepared=0 is what brings up the
 * active-visit question.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FENLEVEL.VC.Common;
using Host;
using HostStandIn;
using Microsoft.Win32;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The info button service (EvviMex.InfoBtnSvc) as the container joins it to INFOBUTTON. The
    /// default web browser is a script that writes down the links it is asked to open.
    /// </summary>
    public class EvviMexTests : IDisposable
    {
        // Lower case: the service lowercases the browser's path.
        private static readonly string Dir = "/tmp/evvimex-tests-" + Process.GetCurrentProcess().Id;
        /// <summary>
        /// The script appends one line per open, so the file's lines are the opened links in order;
        /// the file only exists once something was opened.
        /// </summary>
        private static readonly string Opened = Dir + "/opened.txt";
        /// <summary>
        /// Field initializers run before the constructor body, so this sees the registry before the
        /// constructor creates the key.
        /// </summary>
        private readonly bool hadHttp = Registry.ClassesRoot.OpenSubKey("HTTP") != null;
        /// <summary>
        /// The default value the command key held before, or null if it had none; Dispose writes it
        /// back only when it is not null.
        /// </summary>
        private readonly object previous;

        /// <summary>
        /// Expected link for the ICD event from ED_BUTTON: code system, code, URL-encoded name and
        /// language only, with no account, site or user parameters, even though Start passes the
        /// default account.
        /// </summary>
        private const string Medline = "https://connect.medlineplus.gov/application?mainSearchCriteria.v.cs=2.16.840.1.113883.6.90"
            + "&mainSearchCriteria.v.c=E11.65&mainSearchCriteria.v.dn=Type%202%20diabetes&informationRecipient.languageCode.c=en";

        public EvviMexTests()
        {
            Directory.CreateDirectory(Dir);
            // The script echoes all its arguments on one line and appends it to the opened file,
            // so each open adds exactly one line.
            File.WriteAllText(Dir + "/browser.exe", "#!/bin/sh\necho \"$*\" >> " + Opened + "\n");
            // Without the execute bit the script could not be started as a browser; WaitForExit
            // makes sure the mode is set before any test fires an event.
            Process.Start("chmod", "+x " + Dir + "/browser.exe").WaitForExit();
            // CreateSubKey opens the key if it exists, so running the tests twice does not fail
            // here.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command"))
            {
                // GetValue(null) reads the key's default value, which is the command itself.
                previous = key.GetValue(null);
                key.SetValue(null, Dir + "/browser.exe");
            }
        }

        public void Dispose()
        {
            // Removing the whole tree only when it was absent before leaves any existing HTTP
            // settings untouched.
            if (!hadHttp)
                Registry.ClassesRoot.DeleteSubKeyTree("HTTP");
            else if (previous != null)
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command")) key.SetValue(null, previous);
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Each bracketed line opens a section of container data and the lines after it are its
        /// values; for an rpc section they are that call's reply, keyed by name and, after the bar,
        /// its arguments. The GETSITES reply lists name^number^search prefix, and DEFSURL's reply
        /// names the site the search form starts on.
        /// </summary>
        private static void Start(string prepared, string account = "CK20931")
        {
            Container.StartWith(
                "[container]", "Events=INFOBUTTON", "m_gSiteId=4585",
                "[user]", "Handle=983", "[encounter]", "Handle=77", "Prepared=" + prepared,
                "[rpc CIAVMRPC GETPAR|CALRENOR INFO BTN ACCOUNT ID]", account,
                "[rpc BEHWEB DEFSURL]", "PubMed",
                "[rpc BEHWEB GETSITES]", "MedlinePlus^1^https://medlineplus.test/search?q=", "PubMed^2^https://pubmed.test/?term=",
                "Merck Manual^3^https://merck.test/SearchResults?query=");
            // Comes after StartWith and before Create, the same order the asthma panel tests use
            // so the component reaches this run's session.
            VCInit.ReleaseAll();
            Container.Create("EvviMex.InfoBtnSvc");
        }

        private static string[] OpenedLinks()
        {
            // Returns an empty array when the script never ran, since only the script creates the
            // file.
            return File.Exists(Opened) ? File.ReadAllLines(Opened) : new string[0];
        }

        [Fact]
        public void INFOBUTTON_opens_the_reference_link_and_fires_INFOBUTTON_CLOSE()
        {
            Ui.Do(() =>
            {
                Start("1");
                // The NOTIFYINFOCLOSE prefix asks for a close event after the link opens; the rest
                // are caret-separated TYPE, CODE, NAME and SYSTEM pairs.
                Container.Run("fire INFOBUTTON NOTIFYINFOCLOSE^TYPE=ICD^CODE=E11.65^NAME=Type 2 diabetes^SYSTEM=ED_BUTTON");
                Assert.Equal(new[] { Medline }, OpenedLinks());
                // The opened link is also written to the session trace.
                Assert.Contains(Medline, CSS_SessionClass.Current.Trace);
                // The close event carries CODE, TYPE and NAME in that order and drops SYSTEM.
                Assert.Equal("INFOBUTTON.CLOSE^CODE=E11.65^TYPE=ICD^NAME=Type 2 diabetes", CSS_SessionClass.Current.FiredEvents.Last());
                // Each call renders as its name, a bar and its arguments, so nothing after the bar
                // means no argument; exactly these three calls, in this order, are expected.
                Assert.Equal(new[] { "CIAVMRPC GETPAR|CALRENOR INFO BTN ACCOUNT ID", "BEHWEB DEFSURL|", "BEHWEB GETSITES|" },
                    RpcServer.Calls.Select(c => c.ToString()));
            });
        }

        [Fact]
        public void Subscribed_service_link_carries_account_site_and_user_and_values_are_read_once()
        {
            Ui.Do(() =>
            {
                Start("1");
                // The second event has no NAME and is only counted among the opened links.
                Container.Run("fire INFOBUTTON TYPE=SNOMED^CODE=44054006^NAME=Diabetes^SYSTEM=INFO_BUTTON",
                    "fire INFOBUTTON TYPE=CPT^CODE=99213^SYSTEM=INFO_BUTTON");
                // Compared with the ICD link, the SNOMED type gives another code system value, and
                // the account from GETPAR, the site ID 4585 and the user handle 983 are appended.
                Assert.Equal("https://www.clinicalkey.com/infobutton?mainSearchCriteria.v.cs=2.16.840.1.113883.6.96&mainSearchCriteria.v.c=44054006"
                    + "&mainSearchCriteria.v.dn=Diabetes&informationRecipient.languageCode.c=en"
                    + "&holder.assignedEntity.n=CK20931&representedOrganization.id.root=4585&assignedAuthorizedPerson.id.root=983", OpenedLinks()[0]);
                Assert.Equal(2, OpenedLinks().Length);
                // Two events, but the site list is fetched only once.
                Assert.Single(RpcServer.Calls.Where(c => c.Name == "BEHWEB GETSITES"));
                // Without the NOTIFYINFOCLOSE prefix no close event is fired.
                Assert.DoesNotContain(CSS_SessionClass.Current.FiredEvents, e => e.StartsWith("INFOBUTTON.CLOSE"));
            });
        }

        [Fact]
        public void Without_a_link_the_web_search_opens_on_the_name()
        {
            Ui.Do(() =>
            {
                // An empty account makes even the SNOMED event fall back to the search form.
                Start("1", account: "");
                // The second event has an empty CODE; each dump writes the open form's fields to
                // Ui.Output, and btnClose dismisses the form before the next event.
                Container.Run("fire INFOBUTTON TYPE=SNOMED^CODE=44054006^NAME=Diabetes^SYSTEM=INFO_BUTTON", "dump", "click btnClose",
                    "fire INFOBUTTON TYPE=ICD^CODE=^NAME=Chest pain^SYSTEM=ED_BUTTON", "dump", "click btnClose");
                string shown = Ui.Output.ToString();
                Assert.Contains("txtSearch: Diabetes", shown);
                Assert.Contains("txtSearch: Chest pain", shown);
                // The site box starts on the site named by DEFSURL.
                Assert.Contains("cboSites: PubMed", shown);
                Assert.Empty(OpenedLinks());
            });
        }

        [Fact]
        public void Search_opens_the_chosen_site_with_the_text_in_the_default_browser()
        {
            Ui.Do(() =>
            {
                Start("1");
                // The wait gives the started browser script time to write its line before the form
                // closes and the file is read.
                Container.Run("fire INFOBUTTON TYPE=ICD^CODE=^NAME=Chest pain^SYSTEM=ED_BUTTON", "select cboSites Merck Manual",
                    "set txtSearch Diabetes with hyperglycemia", "click btnSearch", "wait 1000", "click btnClose");
                // The chosen site's search prefix gets the typed text with spaces encoded as %20.
                Assert.Equal(new[] { "https://merck.test/SearchResults?query=Diabetes%20with%20hyperglycemia" }, OpenedLinks());
            });
        }

        [Fact]
        public void Without_a_visit_the_user_is_asked_and_declining_records_nothing()
        {
            Ui.Do(() =>
            {
                // Prepared=0 leaves the encounter without an active visit, so the service asks the
                // user.
                Start("0");
                Container.Run("fire INFOBUTTON NOTIFYINFOCLOSE^TYPE=ICD^CODE=E11.65^NAME=Type 2 diabetes^SYSTEM=ED_BUTTON", "dump", "click No");
                Assert.Contains("message: An active visit has not been selected.", Ui.Output.ToString());
                // The link still opens; answering No only keeps the close event from firing.
                Assert.Equal(new[] { Medline }, OpenedLinks());
                Assert.DoesNotContain(CSS_SessionClass.Current.FiredEvents, e => e.StartsWith("INFOBUTTON.CLOSE"));
            });
        }
    }
}
