using System;
using System.Diagnostics;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace EvviMex
{
    /// <summary>
    /// Searches one of the reference web sites (BEHWEB GETSITES) for a text when the info button
    /// has no link to open. The default site (BEHWEB DEFSURL) comes first selected.
    /// </summary>
    public partial class WebSearch : Form
    {
        /// <summary>A reference web site: "name^IEN^URL" of BEHWEB GETSITES; the search text is added to URL.</summary>
        public struct TSite
        {
            public int IEN;
            public string Name;
            public string URL;
            public bool IsDefault;
        }

        private readonly TSite[] sites;

        public WebSearch(TSite[] Sites, string searchText)
        {
            InitializeComponent();
            sites = Sites ?? new TSite[0];
            txtSearch.Text = searchText;
            foreach (TSite site in sites)
            {
                if (String.IsNullOrEmpty(site.Name)) continue;
                cboSites.Items.Add(site.Name);
                if (site.IsDefault && cboSites.SelectedIndex < 0)
                    cboSites.SelectedIndex = cboSites.Items.Count - 1;
            }
            if (cboSites.SelectedIndex < 0 && cboSites.Items.Count > 0)
                cboSites.SelectedIndex = 0;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            foreach (TSite site in sites)
                if (site.Name == (string)cboSites.SelectedItem)
                {
                    try
                    {
                        Process.Start(InfoBtnSvc.GetSystemDefaultBrowser(), site.URL + Uri.EscapeDataString(txtSearch.Text));
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowError(ex.Message, Keys.DialogCaptions.ErrorBoxCaption);
                    }
                    return;
                }
        }
    }
}
