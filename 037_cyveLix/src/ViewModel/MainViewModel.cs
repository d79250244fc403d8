/*
 * Runs a superbill screen for the current patient, visit and provider. Superbills are loaded for
 * the visit's location and provider, and choosing one loads its items, marking those already on
 * the visit. Checking an item saves its associations to the visit through the repository, opening
 * a dialog for each type that needs extra detail; unchecking deletes them. Modifier1, Modifier2
 * and VCPTIEN carry state from AddAssoc into ProcessAddAssocs. Session, patient and encounter
 * callbacks clear or reload the lists and move the visit and patient event subscriptions once
 * Initialized is true.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using NORVOTRO.Base;
using cyveLix.Interface.Util;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.Util;
using TorneRex.VueCentric.Logging;
using cyveLix.View;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using CSS_User;
using FENLEVEL.VC.Common;
using System.ComponentModel;
using System.Windows.Data;
using ModelConst = cyveLix.Model.Const;
using NORVOTRO.Util;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel {
	/// <summary>
	/// Receives host session, patient and encounter callbacks through the three event interfaces;
	/// the constructor registers the instance with the session and keeps the newest one for Get().
	/// </summary>
	public class MainViewModel : BaseViewModel, IDisposable, ICSS_SessionEvents, ICSS_PatientEvents, ICSS_EncounterEvents {
		public ICSS_Patient Patient {
			get {
                // Asked of VCInit on every read; this class keeps no copy, so each access returns
                // whatever VCInit currently supplies.
                return VCInit.VCPatient();
			}
		}
		public ICSS_User Provider {
			get {
                return VCInit.VCUser();
			}
		}
		public ICSS_Encounter Encounter {
			get {
                return VCInit.VCEncounter();
			}
		}
		public ICSS_Session Session {
			get {
                return VCInit.VCSession();
			}
		}

		#region Constructor
		/// <summary>
		/// Limits the too-many-modifiers message to one per AddAssoc run; AddAssoc sets it back to
		/// true before processing.
		/// </summary>
		private bool _showModifierMessage = true;
		/// <summary>
		/// Disposed and cleared in Dispose when set.
		/// </summary>
		private cyveLix.Interface.Util.ILogger _logger;
		private string _modifier1 = "";
		private string _modifier2 = "";

		/// <summary>
		/// Static, so it is shared by every instance; true only while the manage-items dialog is
		/// open, and AddPatientEd also sets it to false.
		/// </summary>
		public static bool EditMode = false;
		/// <summary>
		/// Static and shared, but each constructor call runs InitSecurity on it again.
		/// </summary>
		public static readonly SecurityRecord Security = new SecurityRecord();
		public MainViewModel() {
			// Security is set up first so that CACWarning holds a value when it is copied into
			// Warning.
			Security.InitSecurity("FENBEBEX DISABLE CPT EDITING", "BGOZ VCPT EDIT");

			Warning = SecurityRecord.CACWarning;

			// The collections exist before anything below can trigger a load or a Clear.
			SuperBills = new ObservableCollection<SuperBillRecord>();
			Items = new ObservableCollection<ItemRecord>();
			Logger.Init(Session);

			// Option "2" turns on ShowRank and option "0" turns on ShowCode; any other value, such
			// as "1", leaves both false. Each setter also calls GetDressedSuperBills, so
			// construction already tries to load superbills twice.
			var displayOpt = SuperBillRepository.GetParam("CptPL-DispOpt", "0");
			ShowRank = displayOpt == "2";
			ShowCode = displayOpt == "0";

			// Needs at least three entries, read in order as normal, abnormal and unknown; fewer
			// entries make the indexing below throw.
			var findingHeaders = SuperBillRepository.GetFindingHeaders();

			// Each header is built from the second '^' piece, split on ';': its first and third
			// parts form the StringId and its middle part becomes the hint. For example, "a;b;c"
			// gives a header from "a" and "c" and a hint of "b".
			FindingNormalHeader = new StringId(findingHeaders[0].Piece("^", 2).Piece(";", 1),
				findingHeaders[0].Piece("^", 2).Piece(";", 3));
			FindingAbnormalHeader = new StringId(findingHeaders[1].Piece("^", 2).Piece(";", 1),
				findingHeaders[1].Piece("^", 2).Piece(";", 3));
			FindingUnknownHeader = new StringId(findingHeaders[2].Piece("^", 2).Piece(";", 1),
				findingHeaders[2].Piece("^", 2).Piece(";", 3));

			FindingNormalHint = findingHeaders[0].Piece("^", 2).Piece(";", 2);
			FindingAbnormalHint = findingHeaders[1].Piece("^", 2).Piece(";", 2);
			FindingUnknownHint = findingHeaders[2].Piece("^", 2).Piece(";", 2);

			// Subscribe to "REFRESH" event
			Session.RegisterObject(this);
			// RegisterObject comes first so the session knows this object before it delivers
			// "REFRESH" to it.
			Session.EventSubscribe("REFRESH", this);

			// Set last, so Get() returns null until a constructor has finished; a later instance
			// replaces this one.
			_instance = this;
		}
		#endregion

		#region Static Methods
		public static MainViewModel Get() {
			// Returns the most recently constructed instance, or null if none has been built yet.
			return _instance;
		}
		#endregion

		#region Commands



		public ICommand ManageSuperBillsCommand {
			get {
				// Opens the manage-items dialog for SelectedSuperBill as a modal window. EditMode
				// stays true until ShowDialog returns. The close callback reloads superbills only
				// when it receives a non-null result, and the command can always run.
				return GetCommand("ManageSuperBillsCommand",
					_ => {
						EditMode = true;
						var vm = new ManageItemsViewModel(SelectedSuperBill);
						var dlg = new ManageItemsView { Context = vm };
						vm.View = dlg;
						vm.CloseCallback = pr => {
							dlg.Close();
							if (pr != null) {
								GetDressedSuperBills(ShowAll);
							}
						};
						dlg.ShowDialog();
						EditMode = false;
					},
					_ => true);
			}
		}
		#endregion

		#region Properties
		private static MainViewModel _instance;

		#region StringId
		public StringId FindingUnknownHeader {
			get;
			set;
		}
		public StringId FindingAbnormalHeader {
			get;
			set;
		}
		public StringId FindingNormalHeader {
			get;
			set;
		}
		#endregion

		#region Findings Hint
		public string FindingNormalHint {
			get;
			set;
		}
		public string FindingAbnormalHint {
			get;
			set;
		}
		public string FindingUnknownHint {
			get;
			set;
		}
		#endregion


		private ObservableCollection<SuperBillRecord> _superBills;
		private ObservableCollection<ItemRecord> _items;
		private double _lbWidth;
		public double ItemWidth {
			// Width per column after 30 is taken off the list width. For example, LBWidth 430 and
			// NumColumns 2 give 200; a NumColumns of 0 gives infinity, because the division is
			// done in double.
			get { return (LBWidth - 30)/NumColumns; }
		}
		public double LBWidth {
			get { return _lbWidth; }
			set {
				_lbWidth = value;
				// Only ItemWidth is raised, because that is what the view reads from this width.
				NotifyPropertyChanged("ItemWidth");
			}
		}

		public ObservableCollection<SuperBillRecord> SuperBills {
			get { return _superBills; }
			set {
				_superBills = value;
				NotifyPropertyChanged("SuperBills");
			}
		}
		public ObservableCollection<ItemRecord> Items {
			get { return _items; }

			set {
				_items = value;
				NotifyPropertyChanged("Items");
			}
		}

		private SuperBillRecord _selectedSuperBill;
		public SuperBillRecord SelectedSuperBill {
			get { return _selectedSuperBill; }
			set {
				// A null assignment is ignored and the previous superbill stays selected. Any
				// non-null assignment reloads the items, even when it is the same superbill,
				// before the change is raised.
				if (value != null) {
					_selectedSuperBill = value;
					LoadItems();
					NotifyPropertyChanged("SelectedSuperBill");
				}
			}
		}

		/// <summary>
		/// Builds the item list for SelectedSuperBill. It clears SelectedItem, prepares the
		/// encounter, then asks the repository for items with the current display flags. Items that
		/// carry a nonzero VCPTIEN are checked, and the first of them becomes SelectedItem. Any
		/// exception is shown as a message with its stack trace and is not rethrown.
		/// </summary>
		public void LoadItems() {
			try {
				//// reset Selected Item before loading new Items
				SelectedItem = null;

				// A failed Prepare stops here silently; the selection has already been cleared,
				// but the old Items remain.
				if (!Encounter.Prepare(TxOptionFlags.PlayDefaults | TxOptionFlags.RequestCommitOnRelease)) {
					return;
				}

				using (new BusyCursor(Cursors.Wait)) {
					Items = SuperBillRepository.GetItems(SelectedSuperBill, ShowRank, ShowCode, ShowDesc);
					// Items with VCPTIEN 0 keep whatever IsSelected value the repository gave
					// them.
					var checkedItems = Items.Where(it => it.VCPTIEN != 0);
					foreach (var ci in checkedItems) {
						ci.IsSelected = ci.VCPTIEN != 0;
						if (SelectedItem == null && ci.IsSelected) {
							SelectedItem = ci;
						}
					}

					// Items is a new collection each time, so the sorted view must be taken again
					// or it would keep pointing at the old list.
					SortedItems = CollectionViewSource.GetDefaultView(Items);
				}
			} catch (Exception ex) {
				ShowMessage("LoadItems() Error: " + ex.Message + "\n\n" + ex.StackTrace, "LoadItems() Error");
			}
		}
		
		private ICollectionView _sortedItems;
		public ICollectionView SortedItems {
			get {
				return _sortedItems;
			}
			set {
				_sortedItems = value;
				NotifyPropertyChanged("SortedItems");
			}
		}

		private ItemRecord _selectedItem;
		public ItemRecord SelectedItem {
			get { return _selectedItem; }
			set {
				_selectedItem = value;
				NotifyPropertyChanged("SelectedItem");
				// SelectedItemDescription is derived from SelectedItem, so it is raised with it.
				NotifyPropertyChanged("SelectedItemDescription");
			}
		}





		public string SelectedItemDescription {
			get { return SelectedItem == null ? "" : SelectedItem.Description; }
		}

		private bool _showAll;
		public bool ShowAll {
			get { return _showAll; }
			set {
				_showAll = value;
				// The superbills are reloaded for the new value before ShowAll itself is raised.
				GetDressedSuperBills(_showAll);
				NotifyPropertyChanged("ShowAll");
			}
		}

		private bool _showRank;
		public bool ShowRank {
			get { return _showRank; }
			set {
				_showRank = value;
				// Only the superbill list is reloaded directly; items reload only when
				// GetDressedSuperBills reassigns SelectedSuperBill.
				GetDressedSuperBills(ShowAll);
				NotifyPropertyChanged("ShowRank");
			}
		}

		private bool _showCode;
		public bool ShowCode {
			get { return _showCode; }
			set {
				_showCode = value;
				GetDressedSuperBills(ShowAll);
				NotifyPropertyChanged("ShowCode");
			}
		}

		private bool _showDesc;
		public bool ShowDesc {
			get { return _showDesc; }
			set {
				// Showing descriptions shows a single column (the NumColumns getter); the saved
				// column count is left as it is.
				_showDesc = value;
				// NumColumns, and therefore ItemWidth, depend on ShowDesc, so both are raised
				// before the reload.
				NotifyPropertyChanged("ItemWidth");
				NotifyPropertyChanged("NumColumns");
				GetDressedSuperBills(ShowAll);
				NotifyPropertyChanged("ShowDesc");
			}
		}

		/// <summary>
		/// Replaces SuperBills with the list for the visit's location and provider, then restores
		/// the selection by matching SIEN, or selects the first superbill if none was selected.
		/// When no superbill matches, FirstOrDefault gives null, which the setter ignores, so the
		/// previous object stays selected.
		/// </summary>
		private void GetDressedSuperBills(bool showAll) {
			if (!Encounter.Prepare(TxOptionFlags.PlayDefaults | TxOptionFlags.RequestCommitOnRelease)) {
				return;
			}

			using (new BusyCursor(Cursors.Wait)) {
				// Assigning null first raises a change that drops the old list from the bindings
				// before the new one arrives.
				SuperBills = null;
				// The repository's result is used directly; a null return would make the Count
				// check below throw.
				SuperBills = SuperBillRepository.GetSuperBills(Encounter.Location, Provider.Handle, 0, showAll, 0);

				if (SuperBills.Count > 0) {
					if (SelectedSuperBill == null) {
						SelectedSuperBill = SuperBills[0];
					}
					else {
						SelectedSuperBill =
							SuperBills.FirstOrDefault(sb => sb.Record.SIEN == SelectedSuperBill.Record.SIEN);
					}

					if (SelectedSuperBill != null) {
						SelectedSuperBill.IsSelected = true;
					}
				}
			}
		}

		/// <summary>
		/// Runs when an item is checked. The item is captured before the dialogs run. If AddAssoc
		/// succeeds, the item gets the VCPTIEN from the first CPT save (0 if there was none) and
		/// its frequency is updated. If AddAssoc is cancelled, the visit associations are removed
		/// with no warning and no frequency change, which undoes the check.
		/// </summary>
		public void ItemChecked() {
			if (!SecurityRecord.CheckSecurity(false)) {
				return;
			}

			var item = SelectedItem;

			if (!Encounter.Prepare(TxOptionFlags.VerifyInServletDynamicFlows | TxOptionFlags.RequestCommitOnRelease)) { return; }
			if (AddAssoc()) {
				if (item != null) {
					item.VCPTIEN = VCPTIEN;
					UpdateFrequency(item);
				}
			}
			else {
				ItemUnchecked(false, false);
			}
		}

		public void ItemUnchecked(bool showDeleteWarning, bool updateFreq = true) {
			// When no delete warning is wanted, true is passed to CheckSecurity; when a warning is
			// wanted, false is passed.
			if (!SecurityRecord.CheckSecurity(!showDeleteWarning)) {
				return;
			}

			var item = SelectedItem;
			// A declined or failed delete skips both the frequency update and the reload, so the
			// list keeps its current state.
			if (DeleteAssoc(showDeleteWarning)) {
				if (item != null) {
					if (updateFreq) {
						UpdateFrequency(item);
					}
				}
				LoadItems();
			}
		}

		public int NumColumns {
			// ShowDesc forces one column. Otherwise the column count is read from the saved
			// parameter on every access, defaulting to "2"; a non-numeric value makes
			// Convert.ToInt16 throw.
			get { return ShowDesc ? 1 : Convert.ToInt16(SuperBillRepository.GetParam("CptPL-Cols", "2")); }
			set {
				if (!ShowDesc) {
					// The value is not kept in this class; the getter reads it back from the
					// repository, so while ShowDesc is on the assignment has no lasting effect.
					SuperBillRepository.SetParam("CptPL-Cols", value);
				}
				NotifyPropertyChanged("ItemWidth");
				NotifyPropertyChanged("NumColumns");
			}
		}
		private string _warning;
		public string Warning {
			get { return _warning; }
			set {
				_warning = value;
				NotifyPropertyChanged("Warning");
			}
		}
		private bool _hasEncounter;
		/// <summary>
		/// Read by AddVaccination to block current-event vaccinations when no visit is active.
		/// </summary>
		public bool HasEncounter {
			get { return _hasEncounter; }
			set {
				_hasEncounter = value;
				NotifyPropertyChanged("HasEncounter");
			}
		}
		#endregion

		#region Method

		/// <summary>
		/// Gathers the associations for the selected item and, when the view model asks for it,
		/// lets the user review them in a modal dialog; cancelling returns false. The results of
		/// the individual saves are not checked, so true only means the dialog was not cancelled.
		/// </summary>
		public bool AddAssoc() {
			var assocs = SuperBillRepository.GetAssociations(SelectedSuperBill, SelectedItem);
			var vm = new AddAssocViewModel(SelectedSuperBill, SelectedItem, assocs);

			if (vm.ShowAddAssocDialog) {
				bool result = false;
				var dlg = new AddAssocView {
					Context = vm
				};

				vm.CloseCallback = saved => {
					dlg.Close();
					result = saved;
				};

				dlg.ShowDialog();

				if (!result) {
					return false;
				}
			}

			// reset to default values
			_showModifierMessage = true;
			// Starts at zero so modifiers and VCPTIEN from an earlier check cannot leak into this
			// one.
			Modifier1 = 0;
			Modifier2 = 0;
			VCPTIEN = 0;

			// Every association after the first is saved, if flagged, before the first one, so
			// that any CPT modifiers among them are already collected in Modifier1 and Modifier2
			// when the first CPT is saved. assocs[0] is processed whether or not it is flagged,
			// and an empty list makes that access throw.
			for (int i = 1; i < assocs.Count; i++) {
				if (assocs[i].ProcessAssoc) {
					ProcessAddAssocs(assocs[i], false);
				}
			}

			// This needs to be last
			ProcessAddAssocs(assocs[0], true);

			return true;
		}

		/// <summary>
		/// Returns the result of deleting the single association only. When there are several,
		/// failures are not reflected in the return value. A declined delete returns false, and an
		/// empty list returns true.
		/// </summary>
		public bool DeleteAssoc(bool showDeleteWarning) {
			bool deleted = true;
			bool deleteAssoc = true;

			// Reads the associations already recorded on the current visit for this superbill
			// item.
			var assocs = SuperBillRepository.GetVisitAssocs(SelectedSuperBill, SelectedItem, Encounter.Handle);

			if (assocs.Count == 1) {
				if (showDeleteWarning) {
					string resultMsg;
					deleteAssoc = ConfirmMessage("Delete Procedure " + assocs[0].ItemText, assocs[0].ItemText, "Are you sure that you want to delete the " + assocs[0].TypeName + " ?", out resultMsg, false);
				}
				if (deleteAssoc) {
					// ProcessDeleteAssoc skips unselected records, so the single association is
					// marked selected first.
					assocs[0].IsSelected = true;
					deleted = ProcessDeleteAssoc(assocs[0]);
				}
				else {
					// As with several, a declined delete re-checks the item in the list.
					SelectedItem.IsSelected = true;
					deleted = false;
				}
			}
			else if (assocs.Count > 1) {
				bool deleteAssocs = false;

				// The dialog lets the user untick associations to keep; only those still selected
				// are deleted.
				if (showDeleteWarning) {
					var vm = new DeleteAssocViewModel(SelectedSuperBill, SelectedItem, assocs) {
						Title = "Associations to Delete for Item: " + SelectedItem.Description
					};

					var dlg = new DeleteAssocView {
						Context = vm
					};

					vm.CloseCallback = pr => {
						dlg.Close();
						deleteAssocs = pr;
					};
					dlg.ShowDialog();
				}
				else {
					deleteAssocs = true;
					foreach (var assoc in assocs) {
						assoc.IsSelected = true;
					}
				}
				if (deleteAssocs) {
					// The others are deleted first and assocs[0] last, matching the order used
					// when adding. These individual results do not change deleted.
					for (var i = 1; i < assocs.Count; i++) {
						ProcessDeleteAssoc(assocs[i]);
					}
					ProcessDeleteAssoc(assocs[0]);
				}
				else {
					SelectedItem.IsSelected = true;
					deleted = false;
				}
			}

			return deleted;
		}

		/// <summary>
		/// Deletes one visit association with the RPC that fits its TypeName. An unselected record
		/// returns false without any call. "CPT Modifer" needs no call and returns true, "SNOMED
		/// DX" is passed to DeletePOVProblem, and any other type sends VFNum and VFIEN joined by
		/// '^'.
		/// </summary>
		private bool ProcessDeleteAssoc(VisitAssocRecord assoc) {
			if (!assoc.IsSelected) { return false; }

			string param = assoc.VFIEN.ToString();
			string rpcName;

			switch (assoc.TypeName) {
				case "Immunization":
					rpcName = "BGOVIMM DEL";
					break;
				case "Skin Test":
					rpcName = "BGOVSK DEL";
					break;
				case "Education":
					rpcName = "BGOVPED DEL";
					break;
				case "CPT Modifer":
					return true;
				case "SNOMED DX":
					return DeletePOVProblem(assoc);
				default:
					rpcName = "BGOUTL VFDEL";
					param = assoc.VFNum + "^" + param;
					break;
			}

			OperationResult res = SuperBillRepository.RPCDelete(rpcName, param);
			// A null StatusOk counts as success; only an explicit false is reported and returns
			// false.
			if (res.StatusOk.HasValue) {
				if (res.StatusOk.Value == false) {
					SuperBillRepository.ReportError("RPCDelete", rpcName, param, res.Message);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Saves one association to the current visit by its upper-cased Type. The visit, patient,
		/// provider and location handles are read before Prepare runs. An unrecognised type saves
		/// nothing and returns true.
		/// </summary>
		private bool ProcessAddAssocs(AssociationRecord assoc, bool first) {
			bool saved = true;

			long visit = Encounter.Handle;
			long DFN = Patient.Handle;
			long newDuz = Provider.Handle;
			long locationIEN = Encounter.Location;

			if (!Encounter.Prepare(TxOptionFlags.VerifyInServletDynamicFlows | TxOptionFlags.RequestCommitOnRelease)) { return false; }


			switch (assoc.Type.ToUpper()) {
				case "EDUCATION TOPIC":
					saved = AddPatientEd(assoc);
					break;
				case "EXAM":
					saved = DocumentExam(assoc);
					break;
				case "IMMUNIZATION":
					saved = AddVaccination(assoc);
					break;
				case "CPT":
					// Only the first CPT carries the collected modifiers and "X" in place of "N".
					// If RawDescription is empty, Description is sent instead.
					var param = SuperBillRepository.Params(visit.ToString(), assoc.ValueID.ToString(), DFN.ToString(), "", "", "", first ? Modifier1.ToString() : "", newDuz.ToString(),
									   first ? "X" : "N", "", String.IsNullOrEmpty(assoc.RawDescription) ? assoc.Description : assoc.RawDescription,
									   first ? Modifier2.ToString() : "");
					// For NoDups, "^^^^^1" is appended to the joined parameter string.
					param += assoc.NoDups ? "^^^^^1" : "";
					var res = SuperBillRepository.SaveVCPT(param);
					saved = ErrorCheck(res, "VCPT", "SaveVCPT");
					if (first) {
						// The saved record's number comes from the result message, with 0 as the
						// default; it is read even when ErrorCheck reported a failure.
						VCPTIEN = res.Message.ToLongDef(0);
					}
					break;
				case "SNOMED DX":
					var showAb = SuperBillRepository.GetShowAbNorm(assoc.SNOMEDDescID, "N");
					// The abnormal-finding dialog opens only when the repository says this concept
					// needs it; otherwise an empty value is sent.
					var abNorm = showAb ? GetAbNormFinding() : "";
					var res2 = SuperBillRepository.SaveVPOV(DFN, visit, assoc.ValueID, assoc.ICDCode, locationIEN, newDuz,
						abNorm);
					saved = ErrorCheck(res2, "SNOMED DX", "SaveVPOV");
					break;
				case "HEALTH FACTOR":
					var res3 = SuperBillRepository.SaveHF(assoc.ValueID, visit, newDuz);
					saved = ErrorCheck(res3, "Health Factor", "SaveHF");
					break;
				case "SKIN TEST":
					var res4 = SuperBillRepository.SaveSkinTest(visit, DFN, assoc.ValueID, newDuz);
					saved = ErrorCheck(res4, "Skin Test", "SaveSkinTest");
					break;
				case "CSV CPT MODIFIER":
				case "CPT MODIFIER":
					// Fills Modifier1 first, then Modifier2. A third or later modifier is dropped,
					// and the message appears only once per AddAssoc run.
					if (Modifier1 == 0) {
						Modifier1 = assoc.ValueID;
					}
					else if (Modifier2 == 0) {
						Modifier2 = assoc.ValueID;
					}
					else if (_showModifierMessage) {
						ShowMessage("There is a maximum of 2 modifiers allowed.\r\nAdditional modifiers will be ignored.",
							"Modifier Limit Exceeded");
						_showModifierMessage = false;
					}
					break;
				case "ICD PROCEDURE":
					// A Flag of "-1" skips the save and leaves saved true.
					if (assoc.Flag != "-1") {
						var res5 = SuperBillRepository.SaveICDProcedure(0, assoc.ValueID, visit, DFN);
						saved = ErrorCheck(res5, "ICD Procedure", "SaveICDProcedure");
					}
					break;
			}
			return saved;
		}

		/// <summary>
		/// Opens the abnormal-finding dialog and returns the chosen concept ID, or an empty string
		/// if the dialog closes with null.
		/// </summary>
		private string GetAbNormFinding() {
			string resSNOMEDConceptID = "";
			var vm = new AbNormFindingViewModel {
				MVM = this
			};

			var dlg = new AbNormFindingView {
				Context = vm
			};

			vm.CloseCallback = snomedConceptID => {
				dlg.Close();
				if (snomedConceptID != null) {
					resSNOMEDConceptID = snomedConceptID;
				}
			};
			dlg.ShowDialog();

			return resSNOMEDConceptID;
		}
		/// <summary>
		/// Shared with AddAssoc, which sets it to zero; zero means the slot is still free.
		/// </summary>
		public long Modifier1 {
			get;
			set;
		}
		public long Modifier2 {
			get;
			set;
		}
		/// <summary>
		/// Set from the first CPT saved by AddAssoc and copied onto the checked item by
		/// ItemChecked.
		/// </summary>
		public long VCPTIEN {
			get;
			set;
		}


		#endregion
		#region methods
		/// <summary>
		/// Patient and encounter commit handlers return early while this is false.
		/// </summary>
		public bool Initialized {
			get;
			set;
		}
		private string MonitoredPccEvent {
			get;
			set;
		}
		private int MonitoredPatientIEN {
			get;
			set;
		}
		private int MonitoredVisitIEN {
			get;
			set;
		}
		private string MonitoredVisitEvent {
			get;
			set;
		}
		/// <summary>
		/// Moves the event subscriptions to the current visit and patient. Each old event is
		/// unsubscribed and a new one named from the handle is subscribed; for example, visit 1234
		/// gives "VISIT.1234.CPT". A handle of 0 leaves no subscription. Superbills are always
		/// reloaded at the end, and errors are shown rather than rethrown.
		/// </summary>
		public void UpdateSubscription() {
			try {
				if (MonitoredVisitIEN != Encounter.Handle) {
					if (!String.IsNullOrEmpty(MonitoredVisitEvent)) {
						Session.EventUnsubscribe(MonitoredVisitEvent, this);
					}
					MonitoredVisitIEN = Encounter.Handle;
					if (MonitoredVisitIEN == 0) {
						MonitoredVisitEvent = "";
					}
					else {
						MonitoredVisitEvent = "VISIT." + MonitoredVisitIEN + ".CPT";
					}
					if (!String.IsNullOrEmpty(MonitoredVisitEvent)) {
						Session.EventSubscribe(MonitoredVisitEvent, this);
					}
				}
				if (MonitoredPatientIEN != Patient.Handle) {
					if (!String.IsNullOrEmpty(MonitoredPccEvent)) {
						Session.EventUnsubscribe(MonitoredPccEvent, this);
					}
					MonitoredPatientIEN = Patient.Handle;
					if (MonitoredPatientIEN == 0) {
						MonitoredPccEvent = "";
					}
					else {
						MonitoredPccEvent = "PCC." + MonitoredPatientIEN + ".VST";
					}
					if (!String.IsNullOrEmpty(MonitoredPccEvent)) {
						Session.EventSubscribe(MonitoredPccEvent, this);
					}
					// HasEncounter is updated when the patient changes, and is true only when a
					// visit has been chosen.
					HasEncounter = MonitoredVisitIEN != 0;
				}
				GetDressedSuperBills(ShowAll);
			} catch (Exception ex) {
				ShowMessage("UpdateSubscription() Error: " + ex.Message + "\n\n" + ex.StackTrace, "UpdateSubscription.Committed() Error");
			}
		}

		#endregion
		#region PublicMethods

		#region events

		#region ICSS_PatientEvents
		void ICSS_PatientEvents.Canceled(){}
		/// <summary>
		/// Clears the items, superbills and selected item before the guards run, so a missing
		/// patient, a zero handle or an uninitialized state still leaves the lists empty. Assigning
		/// null to SelectedSuperBill is ignored by its setter.
		/// </summary>
		void ICSS_PatientEvents.Committed() {
			try {
				SelectedItem = null;
                if (null != Items) {
                    Items.Clear();
                    SortedItems = CollectionViewSource.GetDefaultView(Items);
                }
                SuperBills.Clear();
				SelectedSuperBill = null;
				if (Patient == null) { return; }
				if (Patient.Handle == 0) { return; }
				if (!Initialized) { return; }
				UpdateSubscription();
			} catch (Exception ex) {
				ShowMessage("ICSS_PatientEvents.Committed() Error: " + ex.Message + "\n\n" + ex.StackTrace, "ICSS_PatientEvents.Committed() Error");
			}
		}
        string ICSS_PatientEvents.Pending(bool silent){ return ""; }
		#endregion
		#region ICSS_EncounterEvents
		void ICSS_EncounterEvents.Canceled(){}
		/// <summary>
		/// Set after UpdateSubscription, so it replaces whatever the patient branch there assigned.
		/// </summary>
		void ICSS_EncounterEvents.Committed() {
			if (Encounter == null) { return; }
			if (Encounter.Handle == 0) { return; }
			if (!Initialized) { return; }
			UpdateSubscription();
			HasEncounter = true;
		}
		/// <summary>
		/// Clears both lists before the encounter changes and returns null.
		/// </summary>
		string ICSS_EncounterEvents.Pending(bool silent) {
			Items.Clear();
			SuperBills.Clear();
            return null;
		}
		#endregion
		#region ICSS_SessionEvents
		/// <summary>
		/// Tests are made in order: the current visit event reloads the items, any event starting
		/// with "REFRESH" reloads them, and the current patient visit event re-runs
		/// UpdateSubscription.
		/// </summary>
		void ICSS_SessionEvents.EventCallback(string eventType, string eventStub) {
			if (eventType == MonitoredVisitEvent) {
				LoadItems();
			}
			else if (eventType.StartsWith("REFRESH")) {
				if (String.IsNullOrEmpty(Patient.Handle.ToString())) { return; }
				LoadItems();
			}
			else if (eventType == MonitoredPccEvent) {
				UpdateSubscription();
			}
		}
		void ICSS_SessionEvents.RPCCallback(int handle, string data) { }
		void ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText) {}
		#endregion
		#region IDisposable
		/// <summary>
		/// Releases the logger, unregisters from the session and releases it when it is a COM
		/// object, then has VCInit release everything it holds.
		/// </summary>
		public void Dispose() {
			if (_logger != null) {
				_logger.Dispose();
				_logger = null;
			}
			if (Session != null) {
				Session.UnregisterObject(this);
				if (Marshal.IsComObject(Session)) Marshal.ReleaseComObject(Session);
			}
			VCInit.ReleaseAll();
		}
		#endregion

		#endregion
		#region Add Assoc
		/// <summary>
		/// Opens the patient education dialog and saves the returned topic to the visit. The goal
		/// status is chosen in the order GoalSet, GoalMet, GoalNotMet, or left empty. Closing the
		/// dialog with null returns false.
		/// </summary>
		private bool AddPatientEd(AssociationRecord assoc) {
			bool result = false;
			var vm = new AddPatientEdViewModel(assoc);
			var dlg = new AddPatientEdView {
				Context = vm
			};

			vm.CloseCallback = topic => {
				dlg.Close();
				if (topic != null) {
					var param = SuperBillRepository.Params("", topic.IEN.ToString(),
						Patient.Handle.ToString(), Encounter.Handle.ToString(),
						topic.Provider.SIEN,
						topic.CompLevel.SIEN, topic.Type, topic.Length.ToString(), topic.CPT, topic.Comment,
						vm.GoalSet ? "GS" : vm.GoalMet ? "GM" : vm.GoalNotMet ? "GNM" : "", topic.Goal);
					var res = SuperBillRepository.SaveTopic(param);
					result = ErrorCheck(res, "Education Topic", "AddPatientEdCommand Failed");
				}
			};
			dlg.ShowDialog();
			EditMode = false;
			return result;
		}
		/// <summary>
		/// Opens the vaccination dialog and saves its result once it closes. The event type is
		/// chosen in the order current, historical, not done. A current event with a new record
		/// (IEN 0) is refused when HasEncounter is false. The dialog closes only after the save
		/// work, and a null record returns false.
		/// </summary>
		private bool AddVaccination(AssociationRecord assoc) {
			bool result = false;
			var vm = new AddVaccinationViewModel(assoc) { AdministeredBy = new StringId(Provider.Name, Provider.Handle) };
			var dlg = new AddVaccinationView {
				Context = vm
			};

			vm.CloseCallback = vaccineRecord => {
				if (vaccineRecord != null) {
					result = true;
					OperationResult res;
					ModelConst.EventType eventType = ModelConst.EventType.Unknown;

					if (vm.IsCurrentEvent) {
						eventType = ModelConst.EventType.Current;
					} else if (vm.IsHistoricalEvent) {
						eventType = ModelConst.EventType.Historical;
					} else if (vm.IsNotDoneEvent) {
						eventType = ModelConst.EventType.Refusal;
					}



					if (eventType == ModelConst.EventType.Current && vaccineRecord.IEN == 0 && !HasEncounter) {
						Utility.ShowError("The vaccination was not saved because an active visit has not been selected.", "Active Visit Not Selected");
						result = false;
					}

					if (result && vm.Reaction != null) {
						// A reaction whose IEN is not 10 is saved as a contraindication with no
						// prompt; IEN 10 is saved only if the user confirms.
						bool ask = (vm.Reaction.IEN != 10);
						if (!ask) {
							string resultMsg;
							ask = ConfirmMessage("Save to Contraindications?", "", "Do you wish to save the reaction of '" + vm.Reaction.Reaction + "' as a contraindication for the patient?", out resultMsg, false);
						}
						if (ask) {
							res = SuperBillRepository.SaveVaccineContraIndication(Patient.Handle, vaccineRecord.IEN, vm.Reaction.IEN);
							result = ErrorCheck(res, "Vaccine Contraindication", "SaveVaccineContraindication Error");
						}
					}

					if (result) {
						string param;
						switch (eventType) {
							case ModelConst.EventType.Current:
							case ModelConst.EventType.Historical:
								// The second parameter is "1" for historical and "0" for current.
								// The date comes from DateGiven for current events and DateEvent
								// for historical ones. Lot, VIS date, injection site, volume and
								// counselling are sent only for current events.
								param = SuperBillRepository.Params(
									Encounter.Handle.ToString(), eventType == ModelConst.EventType.Historical ? "1" : "0",
									Patient.Handle.ToString(), vaccineRecord.IEN.ToString(), vm.Imm.VImmIEN.ToString(), vm.AdministeredBy.SIEN,
									vm.Location.SIEN, vm.Location.Str,
									eventType == ModelConst.EventType.Current
										? vm.DateGiven.HasValue ? vm.DateGiven.Value.DateToFMDate().ToString() : ""
										: vm.DateEvent.HasValue ? vm.DateEvent.Value.DateToFMDate().ToString() : "",
									eventType == ModelConst.EventType.Current && vm.SelectedLot != null ? vm.SelectedLot.IEN.ToString() : "",
									vm.EditSection && vm.Reaction != null ? vm.Reaction.IEN.ToString() : "",
									eventType == ModelConst.EventType.Current
										? vm.VacDateVis.HasValue ? vm.VacDateVis.Value.DateToFMDate().ToString() : ""
										: "",
									vm.EditSection && vm.DoseOverride != null ? vm.DoseOverride.IEN.ToString() : "",
									eventType == ModelConst.EventType.Current && !String.IsNullOrEmpty(vm.SelectedInjectionSite) ? vm.SelectedInjectionSite : "",
									eventType == ModelConst.EventType.Current ? vm.Volume.ToString() : "",
									eventType == ModelConst.EventType.Current ? vm.Counselled ? "1" : "0" : "",
									vm.SelectedEligibility != null ? vm.SelectedEligibility.Eligibility : "", 
									vm.AdminNotes
								);
								res = SuperBillRepository.SaveImmunization(param);
								break;
							case ModelConst.EventType.Refusal:
								param = SuperBillRepository.Params(vm.Imm.VImmIEN.ToString(), "IMMUNIZATION", vm.Imm.IEN.ToString(), Patient.Handle.ToString(),
									vm.DateEvent.HasValue ? vm.DateEvent.Value.DateToFMDate().ToString() : "",
									vm.Comment, vm.AdministeredBy.SIEN, vm.SelectedReason != null ? vm.SelectedReason.SIEN : ""
								);
								res = SuperBillRepository.SaveImmunizationRefusal(param);
								break;
							default:
								// An unknown event type becomes a failed result, so ErrorCheck
								// shows it as an error.
								res = new OperationResult("-1", "Unknown Immunization Type: '" + eventType.ToString() + "'", false);
								break;
						}
						result = ErrorCheck(res, "Immunization", "AddVaccinationCommand Failed");
					}
				} else {
					result = false;
				}
				dlg.Close();
			};
			dlg.ShowDialog();
			return result;
		}
		/// <summary>
		/// Opens the exam dialog and saves the returned exam with the visit, location and patient;
		/// closing with null returns false.
		/// </summary>
		private bool DocumentExam(AssociationRecord assoc) {
			bool result = false;
			var vm = new DocExamViewModel(assoc);
			var dlg = new DocExamView {
				Context = vm
			};

			vm.CloseCallback = exam => {
				dlg.Close();
				if (exam != null) {
					var param = SuperBillRepository.Params("", exam.IEN.ToString(), Encounter.Handle.ToString(),
						exam.Provider.SIEN,
						exam.Result, exam.Comment, exam.EventDate, Encounter.Location.ToString(), "", "0",
						Patient.Handle.ToString());
					OperationResult res = SuperBillRepository.SaveExam(param);
					result = ErrorCheck(res, "Exam", "DocumentExam Failed");
				}
			};
			dlg.ShowDialog();

			return result;
		}
		/// <summary>
		/// Only StatusOk equal to true counts as success, so null fails here, unlike the delete
		/// helpers. A SNOMED DX result with code "-1" and a message starting "Duplicate." is
		/// accepted silently. A code containing "-701" with the invalid-procedure text shows an
		/// inactive-procedure error, "-99" shows a warning, and anything else shows an error.
		/// </summary>
		private bool ErrorCheck(OperationResult res, string messageType, string caption = "") {
			bool result = res.StatusOk == true;
			if (!result) {
				if (messageType == "SNOMED DX" && res.Code == "-1" && res.Message.StartsWith("Duplicate.")) {
					result = true;
				} else if (res.Code.Contains("-701") && res.Message.Contains("V PROCEDURE is not valid")) {
					Utility.ShowError("Error saving ICD Procedure: The specified ICD procedure is marked as inactive.");
				} else if (res.Code == "-99") {
					Utility.ShowWarning(messageType + "\r\n\r\n" + res.Message, String.IsNullOrEmpty(caption) ? "SuperBill Warning" : caption);
				} else {
					Utility.ShowError("RPC Error in " + messageType + " RPC call.\r\n\r\n" + res.Message, String.IsNullOrEmpty(caption) ? "SuperBill Error" : caption);
				}
			}
			return result;
		}
		private void UpdateFrequency(ItemRecord selectedItem) {
			// Sends "1" when the item is checked and "-1" when it is not; only an explicit false
			// status shows an error.
			var res = SuperBillRepository.SetFreq(SelectedSuperBill.Record.IEN, selectedItem.IEN,
				selectedItem.IsSelected ? "1" : "-1", "");
			if (res.StatusOk.HasValue) {
				if (res.StatusOk.Value == false) {
					Utility.ShowError("Error updating Frequency, " + res.Message, "Updating Frequency");
				}
			}
		}
		/// <summary>
		/// Removes the POV behind a visit association, then offers to remove its problem. A null
		/// association or a VFIEN of 0 returns true with nothing done. A missing POV or a failed
		/// delete is reported and returns false. Declining the problem removal still returns true.
		/// </summary>
		private bool DeletePOVProblem(VisitAssocRecord assoc) {
			if (assoc == null) { return true; }
			var visitRecordIEN = assoc.VFIEN;
			if (visitRecordIEN == 0) { return true; }
			var povRecord = SuperBillRepository.GetPOV(visitRecordIEN);
			if (povRecord == null) {
				SuperBillRepository.ReportError("DeletePOVProblem", "GetSinglePOV", visitRecordIEN.ToString(), "POV not found");
				return false;
			}
			var res = SuperBillRepository.DeletePOV(povRecord);
			if (res.StatusOk.HasValue) {
				if (res.StatusOk.Value == false) {
					SuperBillRepository.ReportError("DeletePOVProblem", "DeletePOV", povRecord.IEN.ToString(), res.Message);
					return false;
				}
			}
			if (SuperBillRepository.CanDeleteProblem(povRecord.ProblemIEN)) {
				string narative = povRecord.ProvNarrative;
				// With '|' in the narrative, the first part is used unless it is empty. For
				// example, "|Asthma" gives "Asthma", and "Asthma|x" also gives "Asthma".
				if (narative.Contains('|')) {
					var narrativeArr = narative.Split('|');
					narative = String.IsNullOrEmpty(narrativeArr[0]) ? narrativeArr[1] : narrativeArr[0];
				}
				string resultMsg;
				if (ConfirmMessage("Delete Problem", "The POV has been removed.",
					"Do you want the problem '" + narative.Trim() + "' (" + assoc.TypeName + ") removed from the Problem List?", out resultMsg, false)) {
					res = SuperBillRepository.DeleteProblem(povRecord.ProblemIEN);
					if (res.StatusOk.HasValue) {
						if (res.StatusOk.Value == false) {
							SuperBillRepository.ReportError("DeletePOVProblem", "DeleteProblem", povRecord.ProblemIEN.ToString(), res.Message);
							return false;
						}
					}
				}
			}
			return true;
		}
		#endregion
		#endregion

	}
}
