using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using GalvoZa.BEH;
using GalvoZa.BEH.MDAO.FORMS;

using SELNONEX;
using CSS_Site;
using CSS_User;
using CSS_Patient;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.IBH.SUICIDE
{
	public partial class frmSuicideInfo : System.Windows.Forms.Form
	{
		
		// --- Data Structure --- //

#if OTHER_VERSION // another FormIENsDefinition: the one in frmSuicideInfo.EventHandlers.cs is the one the code reads
		public struct FormIENsDefinition
		{
			public string IEN;      // Suicide form's IEN
			public string DFN;      // Client's IEN
		}
#endif

		// --- Generic Globals ---

		const string ModuleName = "frmSuicideInfo";
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TabControl tabSuicide;
		private System.Windows.Forms.TabPage tabMethod;
		private System.Windows.Forms.TabPage tabSubstanceUse;
		private System.Windows.Forms.TabPage tabContrib;
		private System.Windows.Forms.TabPage tabNarrative;
		private System.Windows.Forms.GroupBox grpOD;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox txtCaseNumber;
		private System.Windows.Forms.ComboBox cboRelationshipStatus;
		private ctlDataSelector cdsProvider;
		private System.Windows.Forms.ComboBox cboPreviousAttempts;
		private ctlDataSelector cdsCommunity;
		private System.Windows.Forms.ComboBox cboLocationOfAct;
		private System.Windows.Forms.ComboBox cboSelfDestructiveAct;
		
		private ICSS_Session eSession;
		private ICSS_User eUser;
		private ICSS_Patient ePatient;
		private ICSS_Site eSite;

		// --- Module Globals ---
		private bool blDataChanged;
		private bool blSaved;						// Allow saving the new record

		private string strOp = "";                                      // Operation
		// --- incident log data item fields ---

		private string IEN;										//IEN of CASE record
		/// <summary>
		/// Windows line break used when building multi-line text.
		/// </summary>
		private string CRLF = "\r\n";
		/// <summary>
		/// While this is true, control events are being raised by the form filling itself, not by
		/// the user editing.
		/// </summary>
		private bool blDisplaying = false;                              // Flag to let us know if display mode is being set.
		private bool isProviderIEN;
		private bool isCommunityIEN;
		private bool isDispositionIEN;

		/// <summary>
		/// Public so the caller can read whether the form was cancelled after it closes.
		/// </summary>
		public bool blCancelled;
		private System.Windows.Forms.CheckBox chkMethodGunshot;
		private System.Windows.Forms.CheckBox chkMethodHanging;
		private System.Windows.Forms.CheckBox chkMethodMotorVehicle;
		private System.Windows.Forms.CheckBox chkMethodJumping;
		private System.Windows.Forms.CheckBox chkMethodStabbing;
		private System.Windows.Forms.CheckBox chkMethodCarbonMonoxide;
		private System.Windows.Forms.CheckBox chkMethodOverdose;
		private System.Windows.Forms.CheckBox chkMethodOther;
		private System.Windows.Forms.TextBox txtMethodOther;
		private System.Windows.Forms.ListView lvODUsing;
		private System.Windows.Forms.Button btnODUsingAdd;
		private System.Windows.Forms.Button btnODUsingDelete;
		private System.Windows.Forms.Button btnODUsingClear;
		private System.Windows.Forms.CheckBox chkSANone;
		private System.Windows.Forms.Button btnSAClear;
		private System.Windows.Forms.Button btnSADelete;
		private System.Windows.Forms.Button btnSAAdd;
		private System.Windows.Forms.ListView lvSASubstances;
		private System.Windows.Forms.CheckBox chkCFOccEduProblem;
		private System.Windows.Forms.CheckBox chkCFVictimPast;
		private System.Windows.Forms.CheckBox chkCFVictimCurrent;
		private System.Windows.Forms.CheckBox chkCFDeathOfFriendOrRelative;
		private System.Windows.Forms.CheckBox chkCFSuicideFriendOrRelative;
		private System.Windows.Forms.CheckBox chkCFPhysical;
		private System.Windows.Forms.CheckBox chkCFMental;
		private System.Windows.Forms.CheckBox chkCFFinancial;
		private System.Windows.Forms.CheckBox chkCFDivorce;
		private System.Windows.Forms.CheckBox chkCFSubstanceAbuse;
		private System.Windows.Forms.TextBox txtCFOther;
		private System.Windows.Forms.CheckBox chkCFOther;
		private System.Windows.Forms.CheckBox chkCFUnknown;
		private System.Windows.Forms.CheckBox chkCFLegal;
		private System.Windows.Forms.TextBox txtNarrative;
		private System.Windows.Forms.CheckBox chkMethodUnknown;
		private System.Windows.Forms.Button btnODUsingEdit;
		private System.Windows.Forms.Button btnSAEdit;
		private FENLEVEL.VC.Common.CtlMaskedDatePicker mdpDateOfAct;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtEduOther;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cboEducation;
		private System.Windows.Forms.ComboBox cboEmploymentStatus;
		private System.Windows.Forms.TextBox txtActLocation;
		private System.Windows.Forms.GroupBox grpSubstanceUse;
		private System.Windows.Forms.CheckBox chkSAAlcoholAndDrugs;
		private System.Windows.Forms.CheckBox chkSAUnknown;


		/// <summary>
		/// Record as loaded for this form.
		/// </summary>
		private SuicideLibrary.MHSS_SUICIDE_FORMS_DataFields_Definition _mhssSuicideFormsRecord;

		/// <summary>
		/// Separate record instance kept alongside the loaded one.
		/// </summary>
		private SuicideLibrary.MHSS_SUICIDE_FORMS_DataFields_Definition _newMhssSuicideFormsRecord;

		private System.Windows.Forms.Label lblHighestGrade;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Label lblOtherLocation;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtDisposition2;
		private System.Windows.Forms.Label lblLethality;
		private System.Windows.Forms.ComboBox cboLethality;
		private System.Windows.Forms.Label lblOtherDisposition;
		private System.Windows.Forms.Button btnSpellCheckNarrative;

		/// <summary>
		/// Holds the form record IEN and the client DFN together.
		/// </summary>
		private FormIENsDefinition FormIENs;

		private GalvoZa.BEH.MDAO.FORMS.ctlIBHPatientFooter _pf;

		private System.Windows.Forms.ComboBox cboEvidence;
		
		/// <summary>
		/// Holds the form's delete permission for the current user.
		/// </summary>
		private bool UserHasDeleteKey;
		private ctlDataSelector cdsDisposition;
		private SuicideLibrary SuiLib;

		// --- END Globals ---

		// --- Dispose --- //
		protected override void Dispose( bool disposing ) 
		{

			// General Variables: 
			// --------------------
			SuiLib = null;
			if (SpellChecker !=null) 
			{
				// Each COM reference is released outside the disposing check, so this also runs
				// when Dispose is called with disposing false. Setting the field to null
				// afterwards makes a second Dispose call skip the release, because the null check
				// guards it.
				if (System.Runtime.InteropServices.Marshal.IsComObject(SpellChecker)) System.Runtime.InteropServices.Marshal.ReleaseComObject(SpellChecker);
				SpellChecker = null;
			}
			// The session, user, patient and site objects are released one at a time, each behind
			// its own null check. This way a field that was never assigned is skipped and does not
			// stop the others from being released.
			if (eSession !=null) 
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(eSession)) System.Runtime.InteropServices.Marshal.ReleaseComObject(eSession);
				eSession = null;
			}
			if (eUser !=null) 
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(eUser)) System.Runtime.InteropServices.Marshal.ReleaseComObject(eUser);
				eUser = null;
			}
			if (ePatient !=null) 
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(ePatient)) System.Runtime.InteropServices.Marshal.ReleaseComObject(ePatient);
				ePatient = null;
			}
			if (eSite !=null) 
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(eSite)) System.Runtime.InteropServices.Marshal.ReleaseComObject(eSite);
				eSite = null;
			}

			// Managed components belong to the designer container and are disposed only on the
			// disposing path, never from the finalizer path.
			if( disposing )
			{
				// The container can be null when no designer components were created, so it is
				// checked before disposing.
				if(components != null)
				{
					components.Dispose();
				}
			}

			// --- Call Parent Method --- //
			base.Dispose( disposing );

			// This forces a collection after the parent has disposed, so the form's released COM
			// wrappers and controls are reclaimed now instead of at the next collection.
			System.GC.Collect();
		}

	}
}
