/*
 * Drives the note header control and its dialog through the UI driver, then checks which TIU RPCs
 * ran with which arguments and which EXTNOTE events the session fired. Each test starts from the
 * BehData session, where patient 8, visit 88123 and user 5 are the context, and the RPC answers
 * decide what the dialogs show. The last test calls TIUFunctions directly, wrapped in Modal so
 * that the driver can close its message boxes.
 */
using System.Linq;
using System.Windows.Forms;
using GalvoZa.BEH;
using Host;
using HostStandIn;
using SELNONEX;
using Xunit;

namespace Tests
{
    /// <summary>ctlTIUHeader and frmTIUHeaderInfo (create and view a note) and TIUFunctions.</summary>
    public class TIUTests
    {
        [Fact]
        public void Create_Note_creates_the_TIU_note_and_fires_EXTNOTE()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // The "ADD" argument with no note IEN makes the control offer Create Note.
                Container.Create("GalvoZa.BEH.ctlTIUHeader", "null", "ADD");
                // Index 0 of the title list selects title 1002, BH INTAKE NOTE.
                Container.Run("click btnTIUAction", "select cboNoteTitle 0", "click btnOK", "dump");
                string[] args = RpcServer.Calls.Single(c => c.Name == "TIU CREATE RECORD").Args;
                // Patient 8, title 1002, an empty third argument and location 12 from the BH
                // CLINIC answer.
                Assert.Equal(new[] { "8", "1002", "", "12" }, args.Take(4));
                // Fields travel as number, char 1, value, so field .03 carries the encounter's
                // VisitID.
                Assert.Contains(".03\u000188123", args[5]);
                // The event data starts with 1 on create, while viewing a note fires the same data
                // starting with 0.
                Assert.Equal("1^5001^BH INTAKE NOTE^^^^^^^^^^^^^^^^1", CSS_SessionClass.Current.FiredEvents.Single().Substring("EXTNOTE^".Length));
                Assert.Contains("txtNoteTitle: BH INTAKE NOTE", Ui.Output.ToString());
            });
        }

        [Fact]
        public void A_new_author_who_needs_a_cosigner_gets_the_cosigner_selector_and_the_note_is_created()
        {
            Ui.Do(() =>
            {
                // An answer keyed by arguments answers only that exact call, here title 1002 with
                // author 6, and the unkeyed answer in BehData covers every other call.
                BehData.Start("[rpc TIU REQUIRES COSIGNATURE|1002||6]", "1");
                Container.Create("GalvoZa.BEH.ctlTIUHeader", "null", "ADD");
                // Chooser row 1 switches the author to provider 6, and row 0 picks provider 5 as
                // expected cosigner before the final OK.
                Container.Run("click btnTIUAction", "select cboNoteTitle 0", "click cdsAuthor.btnSelectButton", "select lvChooser 1", "click btnOK",
                    "click cdsExpectedCosigner.btnSelectButton", "select lvChooser 0", "click btnOK", "click btnOK");
                Assert.Contains(RpcServer.Calls, c => c.ToString() == "TIU REQUIRES COSIGNATURE|1002||6");
                string[] args = RpcServer.Calls.Single(c => c.Name == "TIU CREATE RECORD").Args;
                // Field 1202 holds the new author and 1208 holds the cosigner.
                Assert.Contains("1202\u00016", args[5]);
                Assert.Contains("1208\u00015", args[5]);
            });
        }

        [Fact]
        public void A_note_without_a_title_or_an_author_is_refused_and_a_cancelled_one_is_not_created()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                Container.Create("GalvoZa.BEH.ctlTIUHeader", "null", "ADD");
                // Each dump and click OK pair prints and closes one refusal or cancel message.
                // Clearing the author needs a Yes confirmation, and so does cancelling.
                Container.Run("click btnTIUAction", "click btnOK", "dump", "click OK",
                    "click cdsAuthor.btnSelectButton", "click btnClear", "click Yes", "select cboNoteTitle 0", "click btnOK", "dump", "click OK",
                    "click btnCancel", "click Yes", "dump", "click OK");
                Assert.Contains("message: You must select a note title!", Ui.Output.ToString());
                Assert.Contains("message: You must select a note author!", Ui.Output.ToString());
                Assert.Contains("message: Creation of the TIU note was cancelled", Ui.Output.ToString());
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "TIU CREATE RECORD");
                // A refused or cancelled note fires no event.
                Assert.Empty(CSS_SessionClass.Current.FiredEvents);
            });
        }

        [Fact]
        public void A_note_the_notes_component_fails_to_open_is_still_handed_back_and_not_created_twice()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // This subscriber throws on EXTNOTE, so handing the note to the notes component
                // fails after the record exists.
                CSS_SessionClass.Current.EventSubscribe("EXTNOTE", new FailingNotes());
                var dialog = (frmTIUHeaderInfo)Container.Create("GalvoZa.BEH.frmTIUHeaderInfo", "null", "MHSSRecord1108", "2026-12-14", "2026-12-14 10:30", "null");
                dialog.Show();
                // The two OK clicks close the boxes that follow the failure, after which the
                // dialog must be closed, not cancelled, and still hold IEN 5001.
                Container.Run("select cboNoteTitle 0", "click btnOK", "click OK", "click OK");
                Assert.False(dialog.Visible);
                Assert.False(dialog.Cancelled);
                Assert.Equal("5001", dialog.NoteData.TIUNoteIEN);
                Assert.Single(RpcServer.Calls, c => c.Name == "TIU CREATE RECORD");
            });
        }

        [Fact]
        public void Closing_the_note_dialog_by_its_window_creates_nothing_and_reports_it_cancelled()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                Container.Create("GalvoZa.BEH.ctlTIUHeader", "null", "ADD");
                // A timer is used because the window is closed by Close, as its close box would,
                // rather than by a driver command.
                var closeBox = new Timer { Interval = 100 };
                closeBox.Tick += delegate
                {
                    Form dialog = Application.OpenForms.OfType<frmTIUHeaderInfo>().FirstOrDefault(f => f.Visible);
                    // Stopping first means the dialog is closed only once.
                    if (dialog != null) { closeBox.Stop(); dialog.Close(); }
                };
                closeBox.Start();
                // The 2000 ms wait gives the timer time to find the dialog.
                Container.Run("click btnTIUAction", "wait 2000", "dump", "click OK", "dump");
                Assert.Contains("message: Creation of the TIU note was cancelled", Ui.Output.ToString());
                // With no note made, the button still reads Create Note.
                Assert.Contains("btnTIUAction: Create Note", Ui.Output.ToString());
            });
        }

        /// <summary>A notes component that fails on every EXTNOTE.</summary>
        private class FailingNotes : ICSS_SessionEvents
        {
            /// <summary>
            /// Any EXTNOTE throws, and the other callbacks do nothing.
            /// </summary>
            public void EventCallback(string EventType, string EventStub) { throw new System.InvalidOperationException("notes component failed"); }
            public void RPCCallback(int Handle, string Data) { }
            public void RPCCallbackError(int Handle, int ErrorCode, string ErrorText) { }
        }

        [Fact]
        public void View_Note_shows_the_stored_note_and_opens_it_through_EXTNOTE()
        {
            Ui.Do(() =>
            {
                BehData.Start();
                // A fourth argument, note IEN 5001, puts the control in view mode. Its title comes
                // from the TIU DOCUMENT record's .01 pointer to 1002.
                Container.Create("GalvoZa.BEH.ctlTIUHeader", "null", "ADD", "5001");
                Container.Run("dump", "click btnTIUAction");
                Assert.Contains("txtNoteTitle: BH INTAKE NOTE", Ui.Output.ToString());
                Assert.Contains("btnTIUAction: View Note", Ui.Output.ToString());
                Assert.Equal("EXTNOTE^0^5001^BH INTAKE NOTE^^^^^^^^^^^^^^^^1", CSS_SessionClass.Current.FiredEvents.Single());
            });
        }

        [Fact]
        public void A_note_that_needs_a_cosigner_is_not_created_without_one_and_a_refused_signature_is_shown()
        {
            Ui.Do(() =>
            {
                // Signing 5001 with ENC returns 0, and any other code gets the unkeyed answer
                // "1^Invalid signature code".
                BehData.Start("[rpc TIU REQUIRES COSIGNATURE|1002||5]", "1", "[rpc TIU SIGN RECORD|5001|ENC]", "0", "[rpc TIU SIGN RECORD]", "1^Invalid signature code");
                ICSS_Session s = CSS_SessionClass.Current;
                // No cosigner is set, though author 5 needs one for title 1002.
                var note = new TIUFunctions.TIU_Parms_Structure { PatientIEN = "8", NoteTitleIEN = "1002", VisitIEN = "77", AuthorIEN = "5", HospitalLocationIEN = "12", VisitDateTime = System.DateTime.Today };
                // CreateTIUNote returns -1 and shows a box, which the driver prints and closes.
                Assert.Equal(-1, BehData.Modal(() => new TIUFunctions().CreateTIUNote(ref s, note), "dump", "click OK"));
                Assert.Contains("Cosigner/Expected Cosigner IEN is required", Ui.Output.ToString());
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "TIU CREATE RECORD");
                Assert.True(new TIUFunctions().SignTIUNote(ref s, "5001", "ENC"));
                Assert.False(BehData.Modal(() => new TIUFunctions().SignTIUNote(ref s, "5001", "BAD"), "dump", "click OK"));
                Assert.Contains("message: Invalid signature code", Ui.Output.ToString());
                // The note still reports unsigned here.
                Assert.False(new TIUFunctions().NoteIsSigned("5001"));
            });
        }
    }
}
