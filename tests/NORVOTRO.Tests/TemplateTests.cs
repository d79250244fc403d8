using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Host;
using HostStandIn;
using NORVOTRO.Model.Repository;
using NORVOTRO.Templates;
using NORVOTRO.Util;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Templates (007): the list, the template found from it, its text and a field built into the
    /// WinForms dialog. TemplateView is a WPF window, and TemplateViewModel and Template hold one, so
    /// their steps (finding the template, reading its text, marking the field ids, building the
    /// entries) are taken here by hand through the same calls.
    /// </summary>
    public class TemplateTests
    {
        private static readonly string[] Data =
        {
            "[patient]", "Handle=8", "[encounter]", "Handle=77", "Prepared=1", "VisitStr=44;3261214.103;A", "VisitID=5001",
            "[user]", "Handle=5", "[site]", "Handle=1",
            "[rpc CIAVMRPC GETPARLI]", "1234^Asthma visit",
            "[rpc TIU TEMPLATE GETROOTS]", "1^R^A^Shared Templates",
            "[rpc TIU TEMPLATE GETITEMS|1]", "1234^G^A^Asthma visit^0^0^^1^1", "123^T^A^Diet",
            "[rpc TIU TEMPLATE GETBOIL|1234]", "Peak flow: {FLD:PEAK FLOW} L/min",
            "[rpc TIU TEMPLATE GETTEXT]", "1", "Peak flow: {FLD:PEAK FLOW} L/min",
            "[rpc TIU FIELD LOAD|PEAK FLOW]", "12", "PEAK FLOW^E^0^5^300",
        };

        private static RpcCall Last(string rpc)
        {
            return RpcServer.Calls.Last(c => c.Name == rpc);
        }

        [Fact]
        public void The_chosen_template_is_built_into_a_dialog_whose_answer_fills_its_text()
        {
            Ui.Do(() =>
            {
                Container.StartWith(Data);
                FENLEVEL.VC.Common.VCInit.ReleaseAll();
                // The menu item CVGView makes from the list; TemplateViewModel.TemplateID looks up its first piece.
                string menuItem = ProblemRepos.GetTemplates("VISIT").Single() + "^VI";
                Assert.Equal(new[] { "FENBEBEX IPL VISIT TEMPLATE", "ALL", "N", "5" }, Last("CIAVMRPC GETPARLI").Args);
                string templateRow = TemplateRepo.TemplateIDInfo(menuItem.Piece("^", 1));
                Assert.Equal(new[] { "5" }, Last("TIU TEMPLATE GETROOTS").Args);

                // Template (which holds its TemplateView) reads its boilerplate and text through these.
                List<string> boilerplate = TemplateRepo.GetTemplateBoilerplate(templateRow.Piece("^", 1));
                List<string> text = TemplateRepo.GetTemplateText(boilerplate);
                Assert.Equal(new[] { "8", "44;3261214.103;A;5001", "(Peak flow: {FLD:PEAK FLOW} L/min)" }, Last("TIU TEMPLATE GETTEXT").Args);

                // TemplateView.Execute gives each field an id; BuildCB then builds the entry on its panel.
                TemplateField.UDlgEntries.Clear();
                string line = text.Single().Replace("{FLD:", "{FLD:" + TemplateField.UDlgEntries.GetNewFieldID());
                TemplateDialogEntry entry = TemplateField.UDlgEntries.GetDialogEntry(new Panel(), "DLG1", line);
                TextBox answer = entry.FControls.Select(c => c.Control).OfType<TextBox>().Single();
                Assert.Equal("300", answer.Text);

                answer.Text = "420";
                Assert.Equal("Peak flow: 420 L/min", TemplateField.ResolveTemplateFields(line, false));
            });
        }

        [Fact]
        public void A_template_is_found_by_its_exact_id()
        {
            Container.StartWith(Data);
            FENLEVEL.VC.Common.VCInit.ReleaseAll();
            Assert.Equal("123^T^A^Diet", TemplateRepo.TemplateIDInfo("123"));
        }
    }
}
