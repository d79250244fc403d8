/*
 * Tests the result entry button as the container creates it, for a patient with a prepared
 * encounter. Each click shows one window whose title and address follow the button's current
 * SiteUrl. With no SiteUrl set, a click shows a message and leaves the address empty.
 */
using System.Windows.Forms;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>The result entry button (VELRIREN.SydeRio) as the container creates it.</summary>
    public class SydeRioTests
    {
        /// <summary>
        /// SiteUrl is set through its set_SiteUrl accessor, and only when one is given, so passing
        /// null leaves it unset.
        /// </summary>
        private static object Button(string siteUrl)
        {
            Container.StartWith("[patient]", "Handle=8", "Name=DEMO,PATIENT", "[encounter]", "Handle=77", "Prepared=1");
            object button = Container.Create("VELRIREN.SydeRio");
            if (siteUrl != null) Container.Call(button, "set_SiteUrl", new[] { siteUrl });
            return button;
        }

        [Fact]
        public void Click_opens_the_result_entry_window_which_reports_back_when_done()
        {
            Ui.Do(() =>
            {
                Button("http://localhost:8080/results/");
                Container.Run("click Button");
                Form window = (Form)Container.Find("VELRIRENComp");
                Assert.Equal("http://localhost:8080/results/", window.Text);
                Assert.Equal("DEMO,PATIENT", Container.Find("lblPatient").Text);
                Assert.Equal("http://localhost:8080/results/", Container.Find("txtAddress").Text);
                // Done only hides the window; the next click shows the same window again.
                Container.Run("click btnDone");
                Assert.False(window.Visible);
                Container.Run("click Button");
                Assert.True(window.Visible);
            });
        }

        [Fact]
        public void A_site_address_set_later_reaches_the_window_on_the_next_click()
        {
            Ui.Do(() =>
            {
                object button = Button("http://localhost:8080/results/");
                Container.Run("click Button", "click btnDone");
                // Setting the address while the window is hidden takes effect at the next click,
                // in both the title and txtAddress.
                Container.Call(button, "set_SiteUrl", new[] { "http://localhost:9090/other/" });
                Container.Run("click Button");
                Assert.Equal("http://localhost:9090/other/", ((Form)Container.Find("VELRIRENComp")).Text);
                Assert.Equal("http://localhost:9090/other/", Container.Find("txtAddress").Text);
            });
        }

        [Fact]
        public void Without_a_site_address_nothing_is_opened()
        {
            Ui.Do(() =>
            {
                Button(null);
                // The message box is dumped and then dismissed with OK.
                Container.Run("click Button", "dump", "click OK");
                Assert.Contains("message: The address of the result entry site (SiteUrl) is not set.", Ui.Output.ToString());
                Assert.Equal("", Container.Find("txtAddress").Text);
            });
        }
    }
}
