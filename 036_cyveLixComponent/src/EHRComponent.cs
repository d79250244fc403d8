using FENLEVEL.VC.Common;

using SELNONEX;
using CIA_VIM;

namespace cyveLix.Component
{
  public partial class EHRComponent : ICSS_SessionEvents
  {
    /// <summary>
    /// Interface Callback Method 
    /// </summary>
    public void EventCallback(string eventType, string eventStub)
    {
      //// Please see the CIA.SessionEvents documentation for list of events
      //// and their corresponding event_stubs
      //
      // SESSION.AUTOINIT  Indicates that a Date Of Service pop-up
      //                          menu will appear shortly
      //
      // SESSION.BROADCAST           Application instance on the session
      //                                    must be able to process arbitrary
      //                                    messages.
      //
      // SESSION.CLOSE               Indicates that the user closed the session
      //
      // SESSION.DATASEARCH.RESULTS  Results of a datasearch.
      //
      // SESSION.DOC.EDIT.NOTE       Called by a document parent to notify a document
      //                                    child the user has attempted to edit this Doc
      //
      // SESSION.DOC.UPDATE.TEXT     Called by a document parent to update
      //                                    the content of a document.
      //
      // SESSION.NEW                 Indicates a new session has started
      //
      // SESSION.PASSWORD.CHANGED    Indicates the user has successfully changed
      //                                    his/her password.
      //
      // SESSION.VPOV.OPEN           Indicates the VPOV was just opened.
      //
      // NOTIFY.DOC_UPDATE           Notification that a document has been modified
      //                                    @see VIM documentation
      // NOTIFY.RETURN_TO_LIST       Notification where a chart window has been closed
      //                                    and should return to a list of patients
      // NOTIFY.VPOV                 An event which brings the VIM application (VPOV) 
      //                                    to the front of the window stack
      if (!Encounter.Prepared) return;
      // Events that arrive before the encounter is prepared are dropped by the guard above, so
      // NOTIFY.VPOV only raises the window once an encounter exists.
      if (eventType == "NOTIFY.VPOV")
      {
        // The session hands back a COM object that must be released here; a missing VIM
        // registration surfaces as a null cast that throws out of the callback.
        VIM vpov = (VIM)Session.FindObjectByProgID("CIA_VIM.VIM");
        IVIM ivpov = (IVIM)vpov;
        ivpov.BringToFront(this);
        // Only the RCW from FindObjectByProgID is released; ivpov is a cast of the same object, so
        // releasing vpov covers both.
        if (System.Runtime.InteropServices.Marshal.IsComObject(vpov)) System.Runtime.InteropServices.Marshal.ReleaseComObject(vpov);
      }
    }//end EventCallback
  }
}
