/*
 * Drives the context menu for one cell of a problem's POV grid. CellName selects whether the menu
 * acts on provider text, a visit instruction, an OB note, a goal note or a care plan. The Can*
 * properties inspect the entry selected on the parent view model and supply the CanExecute side of
 * the commands. Each command opens a modal dialog whose close callback calls the problem
 * repository, registers an RPCActionSnapShot carrying a rollback message with the parent's
 * ChangeManager, patches the in-memory entry lists on the target ProblemViewModel, reloads the
 * problem and then runs the Action passed as the command parameter. Signing instead queues the
 * entry with the parent's ESig and runs its review.
 */
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.Util;
using NORVOTRO.View;
using SELNONEX;
using CSS_Patient;
using CSS_Site;
using CSS_User;
using FENLEVEL.VC.Common;
using System;
using System.Linq;
using System.Windows;

namespace NORVOTRO.ViewModel
{
	/// <summary>
	/// One instance serves one menu opening. It holds the problem row the menu was opened on, the
	/// parent grid view model, the cell kind and the dialog position, and it caches the chosen
	/// entry after the first lookup.
	/// </summary>
	public class POVChildMenuViewModel : BaseViewModel
	{
		/// <summary>
		/// Read from VCInit on every access rather than stored. Patient.Handle supplies the
		/// PatientIEN written into every new, replaced or snapshotted entry.
		/// </summary>
		private CSS_Patient.ICSS_Patient Patient
		{
			get
			{
				return VCInit.VCPatient();
			}
		}

		/// <summary>
		/// Also read from VCInit on every access. Its Handle is the user IEN sent to
		/// ProviderCanDelete and stamped as provider and author on replaced planning instructions,
		/// while adds use the encounter's provider instead.
		/// </summary>
		private CSS_User.ICSS_User Provider
		{
			get
			{
				return VCInit.VCUser();
			}
		}

		/// <summary>
		/// Each read constructs a new NewEncounter and nothing keeps the instance, so the visit
		/// IEN, provider, date and location are looked up afresh at each use.
		/// </summary>
		private NewEncounter Encounter
		{
			get
			{
				return new NewEncounter();
			}
		}

		/// <summary>
		/// HostDateTime from the session stamps EnteredDate and Event. Some callers take only its
		/// .Date part, others the full time.
		/// </summary>
		private SELNONEX.ICSS_Session Session
		{
			get
			{
				return VCInit.VCSession();
			}
		}

		/// <summary>
		/// Used only for FacilityID when adding visit instructions and OB notes.
		/// </summary>
		private CSS_Site.ICSS_Site Site
		{
			get
			{
				return VCInit.VCSite();
			}
		}

		/// <summary>
		/// Parent grid view model, set once by the constructor. Its SelectedProblemViewModel
		/// supplies the selected entries, ESig the signature queue, ChangeManager the rollback log
		/// and MVM the signature preparation step.
		/// </summary>
		private POVViewModel POVVM
		{
			get;
			set;
		}

		/// <summary>
		/// Screen position copied onto each add and replace window; the confirm and delete dialogs
		/// do not receive it.
		/// </summary>
		private double _left;
		public double Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}


		private double _top;
		public double Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}

		/// <summary>
		/// Caches behind TargetPI, TargetVI and TargetOB. Once one holds an entry it is returned
		/// even if the grid selection changes later, so the steps of one action keep working on the
		/// same object.
		/// </summary>
		private PlanningInstruction _targetPI;
		private VisitInstruction _targetVI;
		private VisitInstruction _targetOB;

		/// <summary>
		/// Selects the entry kind by one of "ProviderText", "Visit", "OBNote", "Goal" or
		/// "CarePlan". Null or any other value makes every Can* property false except CanAdd, which
		/// is then true.
		/// </summary>
		public string CellName
		{
			get;
			set;
		}

		/// <summary>
		/// Problem row the menu was opened on. Its lists and Problem are what each action patches
		/// and reloads, while the selected entries themselves are read from
		/// POVVM.SelectedProblemViewModel.
		/// </summary>
		private ProblemViewModel TargetProblemViewModel
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the cached entry if set. Otherwise, for a Goal or CarePlan cell, it takes the
		/// selected goal note or care plan and caches it. With no selected problem or another cell
		/// kind it returns null without caching, so a later read tries again. The setter lets a
		/// caller preset the target.
		/// </summary>
		public PlanningInstruction TargetPI
		{
			get
			{
				if (_targetPI != null)
				{
					return _targetPI;
				}
				string cellName;
				if ((cellName = CellName) != null)
				{
					if (cellName == "Goal")
					{
						if (POVVM.SelectedProblemViewModel != null)
						{
							_targetPI = POVVM.SelectedProblemViewModel.SelectedGoalNote;
						}
						return _targetPI;
					}
					else if (cellName == "CarePlan")
					{
						if (POVVM.SelectedProblemViewModel != null)
						{
							_targetPI = POVVM.SelectedProblemViewModel.SelectedCarePlan;
						}
						return _targetPI;
					}
				}
				return _targetPI;
			}
			set
			{
				_targetPI = value;
			}
		}

		/// <summary>
		/// Same lazy caching as TargetPI for Visit cells. It has no setter, so it can only be
		/// filled from the selected visit instruction.
		/// </summary>
		private VisitInstruction TargetVI
		{
			get
			{
				if ((_targetVI != null))
				{
					return _targetVI;
				}
				if (CellName == "Visit")
				{
					if (POVVM.SelectedProblemViewModel != null)
					{
						_targetVI = POVVM.SelectedProblemViewModel.SelectedVisitInstruction;
					}
				}
				return _targetVI;
			}
		}

		/// <summary>
		/// Same lazy caching for OBNote cells, filled from the selected OB note.
		/// </summary>
		private VisitInstruction TargetOB
		{
			get
			{
				if ((_targetOB != null))
				{
					return _targetOB;
				}
				if (CellName == "OBNote")
				{
					if (POVVM.SelectedProblemViewModel != null)
					{
						_targetOB = POVVM.SelectedProblemViewModel.SelectedOBNote;
					}
				}
				return _targetOB;
			}
		}

		/// <summary>
		/// Offers inactivation only for signed entries, and a missing selection gives false. Visit
		/// and OBNote cells read the live selection, while Goal and CarePlan cells go through
		/// TargetPI and so may see a cached entry.
		/// </summary>
		private bool CanInactivate
		{
			get
			{
				string cellName;
				if ((cellName = CellName) != null)
				{
					if (cellName == "Visit")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedVisitInstruction == null))
						{
							return false;
						}
						else
						{
							return POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IsSigned;
						}
					}
					else if (cellName == "OBNote")
					{
						if (POVVM.SelectedProblemViewModel.SelectedOBNote == null)
						{
							return false;
						}
						else
						{
							return POVVM.SelectedProblemViewModel.SelectedOBNote.IsSigned;
						}
						
					}
					else if (cellName == "CarePlan" || cellName == "Goal")
					{
						if ((TargetPI == null))
						{
							return false;
						}
						else
						{
							return TargetPI.IsSigned;
						}
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Provider text can be deleted when it is neither empty nor a single space. Visit and
		/// OBNote entries need an IEN other than -88888 and non-empty text. Goal notes and care
		/// plans need an IEN other than -99999. ProviderCanDelete is a repository call made on each
		/// read that gets past the null and IEN checks.
		/// </summary>
		private bool CanDelete
		{
			get
			{
				string cellName;
				if ((cellName = CellName) != null)
				{
					if (cellName == "ProviderText")
					{
						if (string.IsNullOrEmpty(TargetProblemViewModel.POVProviderText))
						{
							return false;
						}
						else
						{
							// There exists a ProviderText in this problem.
							return (TargetProblemViewModel.POVProviderText != " ");
						}
					}
					else if (cellName == "Visit")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedVisitInstruction == null) || (POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN == -88888))
						{
							return false;
						}

						// Called before the text check, so the repository is asked even when empty
						// text then makes the result false.
						bool answer = NORVOTRO.Model.Repository.ProblemRepos.ProviderCanDelete(NORVOTRO.Model.InstructionType.VisitIns, POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN, Provider.Handle);
						if (string.IsNullOrEmpty(POVVM.SelectedProblemViewModel.SelectedVisitInstruction.Texts.Value))
						{
							return false;
						}
						else
						{
							// && binds tighter than ||, so this reads IsUnSigned || (!IsLocked &&
							// answer). An unsigned entry is deletable whatever the repository
							// said, and a signed one must be unlocked and allowed. For example,
							// signed, unlocked and answer true gives true, while signed and locked
							// gives false.
							return (POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IsUnSigned || !POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IsLocked && answer);
						}
					}
					else if (cellName == "OBNote")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedOBNote == null) || (POVVM.SelectedProblemViewModel.SelectedOBNote.IEN == -88888))
						{
							return false;
						}

						// Same order as the visit branch: the repository is asked before the text
						// check.
						bool answer = NORVOTRO.Model.Repository.ProblemRepos.ProviderCanDelete(NORVOTRO.Model.InstructionType.OBNote, POVVM.SelectedProblemViewModel.SelectedOBNote.IEN, Provider.Handle);
						if (string.IsNullOrEmpty(POVVM.SelectedProblemViewModel.SelectedOBNote.Texts.Value))
						{
							return false;
						}
						else
						{
							return (POVVM.SelectedProblemViewModel.SelectedOBNote.IsUnSigned || !POVVM.SelectedProblemViewModel.SelectedOBNote.IsLocked && answer);
						}
					}
					else if (cellName == "Goal")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedGoalNote == null) || (POVVM.SelectedProblemViewModel.SelectedGoalNote.IEN == -99999))
						{
							return false;
						}
						else
						{
							bool answer = NORVOTRO.Model.Repository.ProblemRepos.ProviderCanDelete(NORVOTRO.Model.InstructionType.GoalNote, POVVM.SelectedProblemViewModel.SelectedGoalNote.IEN, Provider.Handle);
							// Goal notes and care plans have no lock test. They are deletable when
							// unsigned or when the repository allows it.
							return (POVVM.SelectedProblemViewModel.SelectedGoalNote.IsUnSigned || answer);
						}
					}
					else if (cellName == "CarePlan")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedCarePlan == null) || (POVVM.SelectedProblemViewModel.SelectedCarePlan.IEN == -99999))
						{
							return false;
						}
						else
						{
							bool answer = NORVOTRO.Model.Repository.ProblemRepos.ProviderCanDelete(NORVOTRO.Model.InstructionType.CarePlan, POVVM.SelectedProblemViewModel.SelectedCarePlan.IEN, Provider.Handle);
							return (POVVM.SelectedProblemViewModel.SelectedCarePlan.IsUnSigned || answer);
						}
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Uses the same provider text test as CanDelete. Visit and OBNote entries can be replaced
		/// only while unsigned, whereas goal notes and care plans can be replaced whenever one is
		/// selected, signed or not. Unlike the other Can* properties, this one is public.
		/// </summary>
		public bool CanReplace
		{
			get
			{
				string cellName;
				if ((cellName = CellName) != null)
				{
					if (cellName == "ProviderText")
					{
						if (string.IsNullOrEmpty(TargetProblemViewModel.POVProviderText))
						{
							return false;
						}
						else
						{
							// There exists a ProviderText in this problem.
							return (TargetProblemViewModel.POVProviderText != " ");
						}
					}
					else if (cellName == "Visit")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedVisitInstruction == null))
						{
							return false;
						}
						else
						{
							return !POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IsSigned;
						}
					}
					else if (cellName == "OBNote")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedOBNote == null))
						{
							return false;
						}
						else
						{
							return !POVVM.SelectedProblemViewModel.SelectedOBNote.IsSigned;
						}
					}
					else if (cellName == "CarePlan")
					{
						return (POVVM.SelectedProblemViewModel.SelectedCarePlan != null);
					}
					else if (cellName == "Goal")
					{
						return (POVVM.SelectedProblemViewModel.SelectedGoalNote != null);
					}
				}
				return false;
			}
		}


		/// <summary>
		/// True only for an unsigned entry whose IEN is not the excluded value. Visit instructions
		/// and OB notes must also have non-empty text, and provider text is never signable from
		/// here.
		/// </summary>
		private bool CanSign
		{
			get
			{
				string cellName;
				if ((cellName = CellName) != null)
				{
					if (cellName == "Visit")
					{
						if ((POVVM.SelectedProblemViewModel.SelectedVisitInstruction == null))
						{
							return false;
						}
						else
						{
							return (POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN != -88888 && !string.IsNullOrEmpty(POVVM.SelectedProblemViewModel.SelectedVisitInstruction.Texts.Value) && POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IsUnSigned);
						}
					}
					else if (cellName == "OBNote")
					{
						if (POVVM.SelectedProblemViewModel.SelectedOBNote == null)
						{
							return false;
						}
						else
						{
							return (POVVM.SelectedProblemViewModel.SelectedOBNote.IEN != -88888 && !string.IsNullOrEmpty(POVVM.SelectedProblemViewModel.SelectedOBNote.Texts.Value) && POVVM.SelectedProblemViewModel.SelectedOBNote.IsUnSigned);
						}
					}
					else if (cellName == "Goal")
					{
						if (POVVM.SelectedProblemViewModel.SelectedGoalNote == null)
						{
							return false;
						}
						else
						{
							return (POVVM.SelectedProblemViewModel.SelectedGoalNote.IEN != -99999 && POVVM.SelectedProblemViewModel.SelectedGoalNote.IsUnSigned);
						}
					}
					else if (cellName == "CarePlan")
					{
						if (POVVM.SelectedProblemViewModel.SelectedCarePlan == null)
						{
							return false;
						}
						else
						{
							return (POVVM.SelectedProblemViewModel.SelectedCarePlan.IEN != -99999 && POVVM.SelectedProblemViewModel.SelectedCarePlan.IsUnSigned);
						}
					}
				}
				return false;
			}
		}


		/// <summary>
		/// The complement of the provider text test in CanDelete and CanReplace: empty or " "
		/// allows Add, and any other text allows Replace and Delete instead. Every other cell
		/// value, null included, allows Add.
		/// </summary>
		private bool CanAdd
		{
			get
			{
				if (CellName != "ProviderText")
				{
					return true;
				}
				return (string.IsNullOrEmpty(TargetProblemViewModel.POVProviderText) || (TargetProblemViewModel.POVProviderText == " "));
			}
		}


		/// <summary>
		/// Record of the logged-in user, filled once in the constructor. Its IEN is stamped on
		/// logically deleted copies and acts as the owner test when an emptied shown list is
		/// refilled after a visit or OB delete.
		/// </summary>
		private readonly ProviderRecord _loginProvider = new ProviderRecord();

		/// <summary>
		/// Stores the parent and target view models and copies the current Provider's Handle and
		/// Name. CellName, Left and Top are not set here.
		/// </summary>
		public POVChildMenuViewModel(POVViewModel povVM, ProblemViewModel pvm)
		{
			POVVM = povVM;
			TargetProblemViewModel = pvm;
			_loginProvider.IEN = Provider.Handle;
			_loginProvider.Name = Provider.Name;
		}

		#region Commands

		/// <summary>
		/// The command parameter must be the completion Action, because DeletePOVProviderText
		/// invokes it without a null test. The problem IEN is appended to the update dictionary
		/// here and again inside DeletePOVProviderText.
		/// </summary>
		public System.Windows.Input.ICommand DeleteProviderTextCommand
		{
			get
			{
				return GetCommand("DeleteProviderTextCommand",
					delegate (object cp)
					{
						Action callback = cp as Action;
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						DeletePOVProviderText(callback);
					},
					delegate (object cp)
					{
						// Availability reuses CanDelete, which for a ProviderText cell is the
						// non-blank text test.
						return CanDelete;
					});
			}
		}

		/// <summary>
		/// Opens the replace dialog for the cell kind. CanReplace decides whether the command is
		/// enabled.
		/// </summary>
		public System.Windows.Input.ICommand ExecuteShowReplaceWindowCommand
		{
			get
			{
				return GetCommand("ExecuteShowReplaceWindowCommand",
					delegate (object c)
					{
						Action callback = c as Action;
						ExecuteShowReplaceWindow(callback);
					},
					delegate (object c)
					{
						return CanReplace;
					});
			}
		}

		/// <summary>
		/// The problem IEN is queued for update before the confirm dialog opens, so it stays queued
		/// even if the user cancels.
		/// </summary>
		public System.Windows.Input.ICommand ExecuteInactivateCommand
		{
			get
			{
				return GetCommand("ExecuteInactivateCommand",
					delegate (object cp)
					{
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						Action callback = cp as Action;
						ExecuteInactivate(callback);
					},
					delegate (object cp)
					{
						return CanInactivate;
					});
			}
		}

		/// <summary>
		/// This command queues nothing itself. The dialog's close callback queues the problem only
		/// when text was entered.
		/// </summary>
		public System.Windows.Input.ICommand ExecuteOpenAddWindowCommand
		{
			get
			{
				return GetCommand("ExecuteOpenAddWindowCommand",
					delegate (object c)
					{
						Action callback = c as Action;
						ExecuteOpenAddWindow(callback);
					},
					delegate (object c)
					{
						return CanAdd;
					});
			}
		}

		/// <summary>
		/// As with inactivate, the problem is queued before the delete dialog opens and stays
		/// queued on cancel.
		/// </summary>
		public System.Windows.Input.ICommand ExecuteDeleteCommand
		{
			get
			{
				return GetCommand("ExecuteDeleteCommand",
					delegate (object cp)
					{
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						Action callback = cp as Action;
						ExecuteDelete(callback);
					},
					delegate (object cp)
					{
						return CanDelete;
					});
			}
		}

		/// <summary>
		/// Sign is the only command that tests the callback for null. RePopulateCVGs runs after the
		/// callback whether or not the review approved the signature.
		/// </summary>
		public System.Windows.Input.ICommand ExecuteSignCommand
		{
			get
			{
				return GetCommand("ExecuteSignCommand",
					delegate (object cp)
					{
						ExecuteSign();
						Action callback = cp as Action;
						if (callback != null)
						{
							callback();
						}
						TargetProblemViewModel.RePopulateCVGs();
					},
					delegate (object cp)
					{
						return CanSign;
					});
			}
		}

		/// <summary>
		/// Queues the entry with ESig under a numeric type per kind (815 visit, 818 OB note, 816
		/// goal, 817 care plan) and the key problem IEN + "|" + entry IEN; for example, problem 42
		/// and entry 7 give "42|7". It then runs ReviewItems on that key and removes the item when
		/// the review returns false. The queued description is the entry text cut by MaxStr(80).
		/// </summary>
		private void ExecuteSign()
		{
			string cellName = CellName;
			if (cellName != null)
			{
				if (cellName == "Visit")
				{
					if ((TargetVI == null))
					{
						return;
					}
					// A visit instruction is queued only when it belongs to the current encounter
					// (VisitIEN equals Encounter.IEN) and is not already queued. ReviewItems still
					// runs on the key when this test fails.
					if (TargetVI.IEN != -88888 && TargetVI.IsUnSigned && TargetVI.VisitIEN == Encounter.IEN && !POVVM.ESig.Exist(815, TargetProblemViewModel.Problem.IEN + "|" + TargetVI.IEN))
					{
						POVVM.ESig.Add(815, TargetProblemViewModel.Problem.IEN + "|" + TargetVI.IEN, TargetVI.Texts.Value.MaxStr(80), "Visit Instruction", BEHESigService.TxSignState.tssPendingSign);
					}

					bool sigOk = POVVM.ESig.ReviewItems(815, TargetProblemViewModel.Problem.IEN + "|" + TargetVI.IEN);
					if (!sigOk)
					{
						POVVM.ESig.Remove(815, TargetProblemViewModel.Problem.IEN + "|" + TargetVI.IEN);
						return;
					}
					return;
				}
				else if (cellName == "OBNote")
				{
					if ((TargetOB == null))
					{
						return;
					}
					// Same rules as the visit branch, with type 818.
					if (TargetOB.IEN != -88888 && TargetOB.IsUnSigned && TargetOB.VisitIEN == Encounter.IEN && !POVVM.ESig.Exist(818, TargetProblemViewModel.Problem.IEN + "|" + TargetOB.IEN))
					{
						POVVM.ESig.Add(818, TargetProblemViewModel.Problem.IEN + "|" + TargetOB.IEN, TargetOB.Texts.Value.MaxStr(80), "OB Note", BEHESigService.TxSignState.tssPendingSign);
					}

					bool sigOk = POVVM.ESig.ReviewItems(818, TargetProblemViewModel.Problem.IEN + "|" + TargetOB.IEN);
					if (!sigOk)
					{
						POVVM.ESig.Remove(818, TargetProblemViewModel.Problem.IEN + "|" + TargetOB.IEN);
						return;
					}
					return;
				}
				else if (cellName == "Goal")
				{
					if ((TargetPI == null))
					{
						return;
					}
					// Goal notes have no encounter test, only the excluded IEN, unsigned and
					// not-yet-queued checks.
					if (TargetPI.IEN != -99999 && TargetPI.IsUnSigned && !POVVM.ESig.Exist(816, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN))
					{
						POVVM.ESig.Add(816, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN, TargetPI.Texts.Value.MaxStr(80), "Goal Note", BEHESigService.TxSignState.tssPendingSign);
					}

					bool sigOk = POVVM.ESig.ReviewItems(816, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN);
					if (!sigOk)
					{
						POVVM.ESig.Remove(816, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN);
						return;
					}
					return;
				}
				else if (cellName == "CarePlan")
				{
					if (TargetPI == null)
					{
						return;
					}
					if (TargetPI.IEN != -99999 && TargetPI.IsUnSigned && !POVVM.ESig.Exist(817, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN))
					{
						POVVM.ESig.Add(817, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN, TargetPI.Texts.Value.MaxStr(80), "Care Plan Instruction", BEHESigService.TxSignState.tssPendingSign);
					}

					bool sigOk = POVVM.ESig.ReviewItems(817, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN);
					if (!sigOk)
					{
						POVVM.ESig.Remove(817, TargetProblemViewModel.Problem.IEN + "|" + TargetPI.IEN);
						return;
					}
					return;
				}
			}
		}

		/// <summary>
		/// Setting the text to "" makes CanAdd true and CanDelete and CanReplace false for this
		/// cell. No repository call or rollback snapshot is made here.
		/// </summary>
		private void DeletePOVProviderText(Action callback)
		{
			MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
			TargetProblemViewModel.POVProviderText = "";
			callback();
		}

		/// <summary>
		/// Returns at once when TargetPI is null. Otherwise it shows a modal confirm dialog that
		/// also collects a comment. Any cell other than Goal gets the care plan title.
		/// </summary>
		private void ExecuteInactivate(Action callback)
		{
			if (TargetPI == null)
			{
				return;
			}
			var viewModel = new ConfirmDialogViewModel();
			if (CellName == "Goal")
			{
				viewModel.Title = "Inactivate Goal Note?";
				viewModel.ItemDesc = TargetPI.Texts.Value;
				viewModel.GetComment = true;
			}
			else
			{
				viewModel.Title = "Inactivate Care Plan?";
				viewModel.ItemDesc = TargetPI.Texts.Value;
				viewModel.GetComment = true;
			}
			viewModel.Message = "Are you sure that you wish to Inactivate ?";

			var dlg = new ConfirmDialogView
			{
				Context = viewModel
			};

			// The dialog is closed before any work starts. Only a confirmed close inactivates the
			// entry, passing on the comment the dialog collected.
			viewModel.CloseCallback = delegate (bool confirmed)
			{
				dlg.Close();
				if (confirmed)
				{
					InactivatePlanningInstruction(viewModel.Comment, callback);
				}
			};
			dlg.ShowDialog();
		}

		/// <summary>
		/// LogicalDelete follows whether the entry is signed. Signed entries are marked entered in
		/// error through the Logical* methods, while unsigned ones are removed through the Direct*
		/// methods. A missing selection returns before any dialog is shown.
		/// </summary>
		private void ExecuteDelete(Action callback)
		{
			var viewModel = new CarePlanDeleteViewModel();
			switch (CellName)
			{
				case "Goal":
					if (POVVM.SelectedProblemViewModel.SelectedGoalNote == null)
					{
						return;
					}
					viewModel.LogicalDelete = TargetPI.IsSigned;
					viewModel.ItemText = POVVM.SelectedProblemViewModel.SelectedGoalNote.Texts.ToString();
					viewModel.Title = "Delete Goal Note";
					break;
				case "CarePlan":
					if (POVVM.SelectedProblemViewModel.SelectedCarePlan == null)
					{
						return;
					}
					viewModel.LogicalDelete = TargetPI.IsSigned;
					viewModel.ItemText = POVVM.SelectedProblemViewModel.SelectedCarePlan.Texts.ToString();
					viewModel.Title = "Delete Care Plan";
					break;
				case "Visit":
					if ((POVVM.SelectedProblemViewModel.SelectedVisitInstruction == null))
					{
						return;
					}
					viewModel.LogicalDelete = TargetVI.IsSigned;
					viewModel.ItemText = POVVM.SelectedProblemViewModel.SelectedVisitInstruction.Texts.ToString();
					viewModel.Title = "Delete Visit Instruction";
					break;
				case "OBNote":
					if ((POVVM.SelectedProblemViewModel.SelectedOBNote == null))
					{
						return;
					}
					viewModel.LogicalDelete = TargetOB.IsSigned;
					viewModel.ItemText = POVVM.SelectedProblemViewModel.SelectedOBNote.Texts.ToString();
					viewModel.Title = "Delete OB Note";
					break;
			}
			viewModel.QueryText = "Delete entry?";

			var dlg = new CarePlanDeleteView
			{
				Context = viewModel
			};

			// A non-null deleteWay means the user confirmed. The delete type and free-text reason
			// are then read back from the dialog's view model, and Goal and CarePlan share one
			// handler.
			viewModel.CloseCallback = delegate (string deleteWay)
			{
				dlg.Close();
				if (deleteWay != null)
				{
					switch (CellName)
					{
						case "Goal":
							DeleteCarePlan(viewModel.LogicalDelete, viewModel.DeleteType, viewModel.OtherReason, callback);
							break;
						case "CarePlan":
							DeleteCarePlan(viewModel.LogicalDelete, viewModel.DeleteType, viewModel.OtherReason, callback);
							break;
						case "Visit":
							DeleteVisitInstruction(viewModel.LogicalDelete, viewModel.DeleteType, viewModel.OtherReason, callback);
							break;
						case "OBNote":
							DeleteOBNote(viewModel.LogicalDelete, viewModel.DeleteType, viewModel.OtherReason, callback);
							break;
					}
				}
			};
			dlg.ShowDialog();
		}

		/// <summary>
		/// Stamps TargetPI itself with the type, encounter provider, patient and host time, then
		/// asks the repository to set status "I" with the comment. Only an explicit true StatusOk
		/// continues; null or false leaves the lists untouched and skips the callback.
		/// </summary>
		private void InactivatePlanningInstruction(string comment, Action callback)
		{
			string briefDesc = CellName == "Goal" ? "Inactivated a goal note." : "Inactivated a care planning instruction.";
			InstructionType instructionType = CellName == "Goal" ? InstructionType.GoalNote : InstructionType.CarePlan;

			TargetPI.IType = instructionType;
			TargetPI.ProviderIEN = Encounter.ProviderIEN;
			TargetPI.PatientIEN = Patient.Handle;
			TargetPI.Event = Session.HostDateTime;

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.ChangeCarePlanStatus(TargetPI, "I", comment);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				var pi = TargetPI;
				// pi is the same object as TargetPI, so flattening its newlines also changes the
				// text used in the rollback message below. For example, "a\r\nb " becomes "a b".
				pi.Texts.Value = TargetPI.Texts.Value.Replace(Environment.NewLine, " ").Trim();

				// Registered with ChangeManager as an Inactivate action carrying the result code
				// from the repository and the entry's own IEN as OldIEN.
				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, pi,
					RPCAction.Inactivate, briefDesc,
					"Rolling back will reactivate the following Instruction--> " + TargetPI.Texts.Value, IPLType.PlanningInstruction, IPLType.InstructionText, instructionType, "", operationResult.Code)
				{
					OldIEN = pi.IEN
				};
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				// The problem is reloaded and its grid rebuilt before the callback runs, and the
				// problem list refresh comes last.
				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();

				callback();
				TargetProblemViewModel.MVM.RefreshProblems();
			}
		}

		/// <summary>
		/// Signed entries go the entered-in-error route; unsigned ones are deleted outright.
		/// </summary>
		private void DeleteCarePlan(bool logicalDelete, string deleteType, string otherReason, Action callback)
		{
			if (logicalDelete)
			{
				LogicalDeleteCarePlan(deleteType, otherReason, callback);
				return;
			}
			DirectUnsignedDeletePlanningInstruction(callback);
		}

		/// <summary>
		/// Marks the entry entered in error with the chosen type and reason. On success it
		/// registers a LogicalDelete snapshot whose new side is a clone stamped with the login
		/// provider and whose old side is TargetPI. It then removes the entry by IEN from both the
		/// login provider's latest list and the shown list.
		/// </summary>
		private void LogicalDeleteCarePlan(string deleteType, string otherReason, Action callback)
		{
			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.SetCarePlanEnteredInError(TargetPI, deleteType, otherReason);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				string briefDesc = CellName == "Goal" ? "Deleted a goal note." : "Deleted a care planning instruction.";
				InstructionType instructionType = CellName == "Goal" ? InstructionType.GoalNote : InstructionType.CarePlan;

				var targetPI = TargetPI.Clone();
				targetPI.IType = instructionType;
				targetPI.ProviderIEN = _loginProvider.IEN;
				targetPI.PatientIEN = Patient.Handle;
				targetPI.Event = Session.HostDateTime;
				targetPI.SignedDate = TargetPI.SignedDate;
				targetPI.Texts.Value = TargetPI.Texts.Value.Replace(Environment.NewLine, " ").Trim();

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, targetPI,
					RPCAction.LogicalDelete, briefDesc, "Rolling back will restore the previous Instruction--> " + TargetPI.Texts.Value,
					IPLType.PlanningInstruction, IPLType.InstructionText, instructionType, "", 0) { OldIEN = TargetPI.IEN, OldPlanningInstruction = TargetPI };
				// OldPlanningInstruction refers to TargetPI, so these lines overwrite fields on
				// the cached target itself, including an entered date of today's host date.
				actionSnapShot.OldPlanningInstruction.ProblemIEN = TargetProblemViewModel.Problem.IEN;
				actionSnapShot.OldPlanningInstruction.PatientIEN = Patient.Handle;
				actionSnapShot.OldPlanningInstruction.ProviderIEN = TargetPI.ProviderIEN;
				actionSnapShot.OldPlanningInstruction.EnteredDate = Session.HostDateTime.Date;
				actionSnapShot.OldPlanningInstruction.EnteredByIEN = TargetPI.ProviderIEN;
				actionSnapShot.OldPlanningInstruction.Author = TargetPI.Author;
				actionSnapShot.OldPlanningInstruction.IType = instructionType;
				actionSnapShot.OldPlanningInstruction.Event = Session.HostDateTime;
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				if (CellName == "Goal")
				{
					var goalNote = TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == TargetPI.IEN);
					if (goalNote != null)
					{
						TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Remove(goalNote);
					}
					PlanningInstruction viewGoalNote = TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == TargetPI.IEN);
					if (viewGoalNote != null)
					{
						TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Remove(viewGoalNote);
					}
					// If the shown list is now empty but the login provider still has entries, the
					// entry at index 0 of the latest list, where this class inserts new entries,
					// is shown instead.
					if (TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Count == 0 && TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Count != 0)
					{
						TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Add(TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes[0]);
					}
				}
				else
				{
					var carePlan = TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == TargetPI.IEN);
					if (carePlan != null)
					{
						TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Remove(carePlan);
					}
					PlanningInstruction viewCarePlan = TargetProblemViewModel.ProviderInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == TargetPI.IEN);
					if (viewCarePlan != null)
					{
						TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Remove(viewCarePlan);
					}
					if (TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Count == 0 && TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Count != 0)
					{
						TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Add(TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans[0]);
					}
				}

				// No RefreshProblems call follows here, unlike inactivate, replace and add.
				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();

				callback();
			}
		}

		/// <summary>
		/// Each of the three branches opens a modal replace window at Left and Top with both old
		/// and new text set to the current text. A cell that is not ProviderText, Visit or OBNote
		/// falls through to the last branch, which treats "Goal" as a goal note and any other value
		/// as a care plan.
		/// </summary>
		private void ExecuteShowReplaceWindow(Action callback)
		{
			string cellName = CellName;
			if (cellName == "ProviderText")
			{
				var replaceProviderTextViewModel = new ReplaceProviderTextViewModel { Title = "Replace Provider Text", OldText = TargetProblemViewModel.POVProviderText, NewText = TargetProblemViewModel.POVProviderText };
				var replaceProviderTextView = new ReplaceProviderTextView { DataContext = replaceProviderTextViewModel, Left = Left, Top = Top };
				replaceProviderTextViewModel.CloseCallback = delegate (String newText)
				{
					replaceProviderTextView.Close();
					if (newText != null)
					{
						// Provider text is written straight to the view model. Only the update
						// queue, reload and refresh follow; there is no repository call or
						// rollback snapshot.
						TargetProblemViewModel.POVProviderText = newText;
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
						TargetProblemViewModel.MVM.RefreshProblems();
						callback();
					}
				};
				replaceProviderTextView.ShowDialog();
				return;
			}

			if (cellName == "Visit")
			{
				// The DTO records the replacing text, but the replace call receives newText and
				// the wrapped instruction directly.
				var pi = new VisitInstructionDTO { VisitInstruction = POVVM.SelectedProblemViewModel.SelectedVisitInstruction };
				var replaceInstructionViewModel = new ReplaceInstructionViewModel
				{
					Title = "Replace a Visit Instruction",
					ShowTemplate = CellName != "ProviderText",
					CellName = CellName,
					NewText = pi.VisitInstruction.Texts.Value,
					OldText = pi.VisitInstruction.Texts.Value,
					EnteredDate = pi.VisitInstruction.EnteredDate
				};
				var replaceInstructionView = new ReplaceInstructionView
				{
					DataContext = replaceInstructionViewModel,
					Left = Left,
					Top = Top
				};

				replaceInstructionViewModel.CloseCallback = delegate (String newText)
				{
					replaceInstructionView.Close();
					if (newText != null)
					{
						// Newlines become spaces and the ends are trimmed, so the saved text is a
						// single line.
						newText = newText.Replace(Environment.NewLine, " ").Trim();
						pi.ReplacingText = newText;
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						// The callback runs here only on success. The replace method does not call
						// it itself and only hands it to the snapshot.
						var ok = ReplaceVisitInstruction(newText, pi.VisitInstruction, callback);
						if (ok)
						{
							callback();
						}
					}
				};
				replaceInstructionView.ShowDialog();
				return;
			}

			if (cellName == "OBNote")
			{
				var pi = new VisitInstructionDTO { VisitInstruction = POVVM.SelectedProblemViewModel.SelectedOBNote };
				// OB notes get no template option, whereas the visit branch's ShowTemplate test is
				// true there.
				var replaceInstructionViewModel = new ReplaceInstructionViewModel
				{
					Title = "Replace a OB Note",
					ShowTemplate = false,
					CellName = CellName,
					NewText = pi.VisitInstruction.Texts.Value,
					OldText = pi.VisitInstruction.Texts.Value,
					EnteredDate = pi.VisitInstruction.EnteredDate
				};
				var replaceInstructionView = new ReplaceInstructionView
				{
					DataContext = replaceInstructionViewModel,
					Left = Left,
					Top = Top
				};

				replaceInstructionViewModel.CloseCallback = delegate (String newText)
				{
					replaceInstructionView.Close();
					if (newText != null)
					{
						newText = newText.Replace(Environment.NewLine, " ").Trim();
						pi.ReplacingText = newText;
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						var ok = ReplaceOBNote(newText, pi.VisitInstruction, callback);
						if (ok)
						{
							callback();
						}
					}
				};
				replaceInstructionView.ShowDialog();
				return;
			}

			// The DTO wraps the selected goal note or care plan, and only this branch passes
			// RecStatus to the dialog.
			var vmpi = new PlanninInstructionDTO { PlanningInstruction = CellName == "Goal" ? POVVM.SelectedProblemViewModel.SelectedGoalNote : POVVM.SelectedProblemViewModel.SelectedCarePlan };
			var viewModel = new ReplaceInstructionViewModel
			{
				Title = CellName == "Goal" ? "Replace a Goal Note" : "Replace a Care Planning Instruction",
				ShowTemplate = CellName != "ProviderText",
				CellName = CellName,
				NewText = vmpi.PlanningInstruction.Texts.Value,
				OldText = vmpi.PlanningInstruction.Texts.Value,
				RecStatus = vmpi.PlanningInstruction.RecStatus,
				EnteredDate = vmpi.PlanningInstruction.EnteredDate
			};
			var view = new ReplaceInstructionView
			{
				DataContext = viewModel,
				Left = Left,
				Top = Top
			};
			viewModel.CloseCallback = delegate (String newText)
			{
				view.Close();
				if (newText != null)
				{
					newText = newText.Replace(Environment.NewLine, " ").Trim();
					vmpi.ReplacingText = newText;
					MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
					var ok = ReplacePlanningInstruction(newText, vmpi.PlanningInstruction, callback);
					if (ok)
					{
						callback();
					}
				}
			};
			view.ShowDialog();
		}

		/// <summary>
		/// Provider text is set on the view model directly, followed by signature preparation on
		/// the main view model. Other cells open the instruction dialog titled from GetTitle and
		/// dispatch on CellName. The update queue entry is made before the add, so it remains even
		/// if the repository call fails.
		/// </summary>
		private void ExecuteOpenAddWindow(Action callback)
		{
			if (CellName == "ProviderText")
			{
				var viewModel = new AddProviderTextViewModel();
				var dlg = new AddProviderTextView
				{
					DataContext = viewModel,
					Left = Left,
					Top = Top
				};
				// A null result means the dialog was cancelled, so nothing is queued or saved.
				viewModel.CloseCallback = delegate (string providerText)
				{
					dlg.Close();
					if (providerText != null)
					{
						TargetProblemViewModel.POVProviderText = providerText;
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						TargetProblemViewModel.Problem =
							TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
						TargetProblemViewModel.MVM.RefreshProblems();
						callback();
						// Runs only after provider text is added, and after the callback.
						POVVM.MVM.PrepareSignature();
					}
				};
				dlg.ShowDialog();
			}
			else
			{
				var viewModel = new AddInstructionViewModel { Title = GetTitle(), CellName = CellName };
				var dlg = new AddInstructionView
				{
					DataContext = viewModel,
					Left = Left,
					Top = Top
				};
				// A null result means cancel. Goal and CarePlan share AddPlanningInstruction,
				// which picks the type from CellName.
				viewModel.CloseCallback = delegate (string instructionText)
				{
					dlg.Close();
					if (instructionText != null)
					{
						MainViewModel.AppendToUpdateDictionary(TargetProblemViewModel.Problem.IEN);
						switch (CellName)
						{
							case "CarePlan":
							case "Goal":
								AddPlanningInstruction(instructionText, callback);
								break;
							case "Visit":
								AddVisitInstruction(instructionText, callback);
								break;
							case "OBNote":
								AddOBNote(instructionText, callback);
								break;
						}
					}
				};
				dlg.ShowDialog();
			}
		}

		/// <summary>
		/// Supplies the add dialog's title, and any unknown cell gets an empty string.
		/// </summary>
		private string GetTitle()
		{
			switch (CellName)
			{
				case "Goal":
					return "Goal Note";
				case "Visit":
					return "Visit Instruction";
				case "CarePlan":
					return "Care Plan";
				case "ProviderText":
					return "Provider Text";
				case "OBNote":
					return "OB Note";
			}
			return "";
		}

		/// <summary>
		/// Sends a new object carrying the old IEN and visit IEN with the new text. Only an
		/// explicit false StatusOk fails; a null StatusOk counts as success. On success it
		/// registers a Replace snapshot, swaps the old entry for the new one in the in-memory lists
		/// and reloads the problem.
		/// </summary>
		private bool ReplaceVisitInstruction(string replacingText, VisitInstruction oldPI, Action callback)
		{
			string localText = replacingText;
			VisitInstruction pi = new VisitInstruction
			{
				IEN = oldPI.IEN,
				ProblemIEN = TargetProblemViewModel.Problem.IEN,
				PatientIEN = Patient.Handle,
				VisitIEN = oldPI.VisitIEN,
				Texts =
				{
					Value = localText
				}
			};

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.ReplaceVisitInstruction(pi);
			// tempPI is the same object as pi, so pi.IEN now holds the returned code and NewIEN
			// below gets that code too. This assignment happens before the status test.
			VisitInstruction tempPI = pi;
			tempPI.IEN = operationResult.Code;

			if (operationResult.StatusOk.HasValue)
			{
				if (!operationResult.StatusOk.Value)
				{
					return false;
				}
			}
			// OldVisitInstruction refers to oldPI, the selected entry, so the following lines
			// change that object: its provider becomes the current user and its entered date
			// today's host date.
			RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, tempPI,
				RPCAction.Replace, "Replaced a visit instruction.",
				"Rolling back will recover the previous Instruction--> " + oldPI.Texts.Value, IPLType.VisitInstruction, IPLType.InstructionText,
				InstructionType.VisitIns, pi.Texts.Value, operationResult.Code)
			{
				OldIEN = oldPI.IEN,
				NewIEN = pi.IEN,
				OldVisitInstruction = oldPI
			};
			actionSnapShot.OldVisitInstruction.ProblemIEN = TargetProblemViewModel.Problem.IEN;
			actionSnapShot.OldVisitInstruction.PatientIEN = Patient.Handle;
			actionSnapShot.OldVisitInstruction.ProviderIEN = Provider.Handle;
			actionSnapShot.OldVisitInstruction.EnteredDate = Session.HostDateTime.Date;
			POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

			// The old entry is removed by its IEN from both lists before the new one is added. For
			// example, shown [#7] and latest [#7, #5] become [] and [#5]; after the insert latest
			// is [new, #5], and the empty shown list then receives new.
			var visitInstruction =
				TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.FirstOrDefault(
					g => g.IEN == oldPI.IEN);
			if (visitInstruction != null)
			{
				TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.Remove(visitInstruction);
			}

			visitInstruction =
				TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.FirstOrDefault(
					g => g.IEN == oldPI.IEN);
			if (visitInstruction != null)
			{
				TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Remove(visitInstruction);
			}

			TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.Insert(0, tempPI);
			// If removing the old item left the shown list empty, the first entry of the login
			// provider's list is copied in. This happens after the new item is inserted there.
			if (TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Count == 0)
			{
				TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Insert(0,
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions[0]);
			}

			TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
			TargetProblemViewModel.RePopulateCVGs();
			TargetProblemViewModel.MVM.RefreshProblems();
			return true;
		}

		/// <summary>
		/// Follows the same steps as ReplaceVisitInstruction, using the OB note repository call and
		/// lists. The snapshot is typed OBNote and keeps the old note as OldOBNote.
		/// </summary>
		private bool ReplaceOBNote(string replacingText, VisitInstruction oldPI, Action callback)
		{
			string localText = replacingText;
			VisitInstruction pi = new VisitInstruction
			{
				IEN = oldPI.IEN,
				ProblemIEN = TargetProblemViewModel.Problem.IEN,
				PatientIEN = Patient.Handle,
				VisitIEN = oldPI.VisitIEN,
				Texts =
				{
					Value = localText
				}
			};

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.ReplaceOBNote(pi);
			VisitInstruction tempPI = pi;
			tempPI.IEN = operationResult.Code;

			if (operationResult.StatusOk.HasValue)
			{
				if (!operationResult.StatusOk.Value)
				{
					return false;
				}
			}
			RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, tempPI,
				RPCAction.Replace, "Replaced a OB Note.",
				"Rolling back will recover the previous OB Note--> " + oldPI.Texts.Value, IPLType.OBNote, IPLType.InstructionText,
				InstructionType.OBNote, pi.Texts.Value, operationResult.Code)
			{
				OldIEN = oldPI.IEN,
				NewIEN = pi.IEN,
				OldOBNote = oldPI
			};
			actionSnapShot.OldOBNote.ProblemIEN = TargetProblemViewModel.Problem.IEN;
			actionSnapShot.OldOBNote.PatientIEN = Patient.Handle;
			actionSnapShot.OldOBNote.ProviderIEN = Provider.Handle;
			actionSnapShot.OldOBNote.EnteredDate = Session.HostDateTime.Date;
			POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

			var visitInstruction =
				TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.FirstOrDefault(
					g => g.IEN == oldPI.IEN);
			if (visitInstruction != null)
			{
				TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.Remove(visitInstruction);
			}

			visitInstruction =
				TargetProblemViewModel.ProviderInfo.InUnitOBNotes.FirstOrDefault(
					g => g.IEN == oldPI.IEN);
			if (visitInstruction != null)
			{
				TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Remove(visitInstruction);
			}

			TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.Insert(0, tempPI);
			// As in the visit case, an emptied shown list gets the latest list's first entry,
			// which is the note just inserted.
			if (TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Count == 0)
			{
				TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Insert(0,
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes[0]);
			}

			TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
			TargetProblemViewModel.RePopulateCVGs();
			TargetProblemViewModel.MVM.RefreshProblems();
			return true;
		}

		/// <summary>
		/// Unlike the visit replace, the replacement is a new entry with IEN 0, attributed to the
		/// current user through Provider rather than the encounter, and the old IEN is passed
		/// separately. A null StatusOk again counts as success.
		/// </summary>
		private bool ReplacePlanningInstruction(string replacingText, PlanningInstruction oldPI, Action callback)
		{
			string briefDesc = CellName == "Goal" ? "Replaced a goal note." : "Replaced a care planning instruction.";
			InstructionType instructionType = CellName == "Goal" ? InstructionType.GoalNote : InstructionType.CarePlan;
			string localText = replacingText;
			PlanningInstruction pi = new PlanningInstruction
			{
				IEN = 0,
				ProblemIEN = TargetProblemViewModel.Problem.IEN,
				PatientIEN = Patient.Handle,
				ProviderIEN = Provider.Handle,
				EnteredDate = Session.HostDateTime.Date,
				EnteredByIEN = Provider.Handle,
				Author = Provider.Name,
				IType = instructionType,
				Event = Session.HostDateTime,
				Texts =
				{
					Value = localText
				}
			};

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.ReplaceCarePlan(pi, oldPI.IEN);
			if (operationResult.StatusOk.HasValue)
			{
				if (!operationResult.StatusOk.Value)
				{
					return false;
				}
			}
			// The returned code becomes the new entry's IEN, and because tempPI and pi are one
			// object, NewIEN gets it as well.
			PlanningInstruction tempPI = pi;
			tempPI.IEN = operationResult.Code;

			RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(
				TargetProblemViewModel, callback, tempPI,
				RPCAction.Replace, briefDesc, "Rolling back will recover the previous Instruction--> " + oldPI.Texts.Value,
				IPLType.PlanningInstruction, IPLType.InstructionText, instructionType,
				pi.Texts.Value, operationResult.Code)
			{
				OldIEN = oldPI.IEN,
				NewIEN = pi.IEN,
				OldPlanningInstruction = oldPI
			};
			// These stamps overwrite fields on oldPI, the selected entry, setting its author and
			// entered-by to the current user.
			actionSnapShot.OldPlanningInstruction.ProblemIEN = TargetProblemViewModel.Problem.IEN;
			actionSnapShot.OldPlanningInstruction.PatientIEN = Patient.Handle;
			actionSnapShot.OldPlanningInstruction.ProviderIEN = Provider.Handle;
			actionSnapShot.OldPlanningInstruction.EnteredDate = Session.HostDateTime.Date;
			actionSnapShot.OldPlanningInstruction.EnteredByIEN = Provider.Handle;
			actionSnapShot.OldPlanningInstruction.Author = Provider.Name;
			actionSnapShot.OldPlanningInstruction.IType = instructionType;
			actionSnapShot.OldPlanningInstruction.Event = Session.HostDateTime;
			POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

			if (CellName == "Goal")
			{
				// Here the new entry is inserted before the old one is removed, so after removal
				// it sits at index 0 and is what refills an empty shown list.
				TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Insert(0, tempPI);
				var goalNote =
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == oldPI.IEN);
				if (goalNote != null)
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Remove(goalNote);
				}

				goalNote = TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == oldPI.IEN);
				if (goalNote != null)
				{
					TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Remove(goalNote);
				}
				if (TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Count == 0)
				{
					TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Insert(0, TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes[0]);
				}
			}
			else
			{
				TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Insert(0, tempPI);
				var carePlan =
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == oldPI.IEN);
				if (carePlan != null)
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Remove(carePlan);
				}

				carePlan = TargetProblemViewModel.ProviderInfo.InUnitCarePlans.FirstOrDefault(p => p.IEN == oldPI.IEN);
				if (carePlan != null)
				{
					TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Remove(carePlan);
				}
				if (TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Count == 0)
				{
					TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Insert(0, TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans[0]);
				}
			}

			TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
			TargetProblemViewModel.RePopulateCVGs();
			TargetProblemViewModel.MVM.RefreshProblems();
			return true;
		}

		/// <summary>
		/// Creates a goal note or care plan attributed to the encounter provider, with its IEN
		/// taken from operationResult.Code. On success the entry goes to the top of the login
		/// provider's list and into the shown list only if that list was empty, so an existing
		/// shown entry is kept.
		/// </summary>
		private void AddPlanningInstruction(string enteredText, Action callback)
		{
			string briefDesc = CellName == "Goal" ? "Created a goal note." : "Created a care planning instruction.";
			InstructionType instructionType = CellName == "Goal" ? InstructionType.GoalNote : InstructionType.CarePlan;
			string localText = enteredText;
			PlanningInstruction pi = new PlanningInstruction
			{
				IEN = 0,
				ProblemIEN = TargetProblemViewModel.Problem.IEN,
				PatientIEN = Patient.Handle,
				ProviderIEN = Encounter.ProviderIEN,
				EnteredDate = Session.HostDateTime.Date,
				Author = Encounter.ProviderName,
				IType = instructionType,
				Event = Session.HostDateTime,
				Texts =
				{
					Value = localText
				}
			};

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.AddCarePlan(pi);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				PlanningInstruction tempPI = pi;
				tempPI.IEN = operationResult.Code;

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(
					TargetProblemViewModel, callback, tempPI,
					RPCAction.Add, briefDesc, "Rolling back will delete the following Instruction--> " + pi.Texts.Value,
					IPLType.PlanningInstruction, IPLType.InstructionText, instructionType, "", operationResult.Code);
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				if (CellName == "Goal")
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Insert(0, tempPI);
					if (TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Count == 0)
					{
						TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Add(tempPI);
					}
				}
				else if (CellName == "CarePlan")
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Insert(0, tempPI);
					if (TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Count == 0)
					{
						TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Add(tempPI);
					}
				}
				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();
				TargetProblemViewModel.MVM.RefreshProblems();
				callback();
			}
		}

		/// <summary>
		/// Builds the instruction from the current encounter (visit IEN, resolved date, location,
		/// provider), the site's facility and the full host time. On success it is inserted at the
		/// top of both lists, unlike planning instructions, which only fill an empty shown list.
		/// </summary>
		private void AddVisitInstruction(string enteredText, Action callback)
		{
			VisitInstruction pi = new VisitInstruction
			{
				IEN = 0,
				VisitIEN = Encounter.IEN,
				VisitDate = Encounter.ResolvedVisitDate,
				Facility = Site.FacilityID,
				Location = Encounter.LocationName,
				ProblemIEN = TargetProblemViewModel.Problem.IEN,
				PatientIEN = Patient.Handle,
				ProviderIEN = Encounter.ProviderIEN,
				EnteredDate = Session.HostDateTime,
				ProviderName = Encounter.ProviderName,
				Texts =
				{
					Value = enteredText
				}
			};

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.AddVisitInstruction(pi);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				VisitInstruction tempPI = pi;
				tempPI.IEN = operationResult.Code;

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(
					TargetProblemViewModel, callback, tempPI,
					RPCAction.Add, "Created a visit instruction.", "Rolling back will delete the following Instruction--> " + pi.Texts.Value,
					IPLType.VisitInstruction, IPLType.InstructionText, InstructionType.VisitIns, "", operationResult.Code);
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.Insert(0, tempPI);
				TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Insert(0, tempPI);

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();
				TargetProblemViewModel.MVM.RefreshProblems();
				callback();
			}
		}

		/// <summary>
		/// Same as AddVisitInstruction, but through the OB note repository call and lists, with an
		/// OBNote-typed snapshot.
		/// </summary>
		private void AddOBNote(string enteredText, Action callback)
		{
			VisitInstruction pi = new VisitInstruction
			{
				IEN = 0,
				VisitIEN = Encounter.IEN,
				VisitDate = Encounter.ResolvedVisitDate,
				Facility = Site.FacilityID,
				Location = Encounter.LocationName,
				ProblemIEN = TargetProblemViewModel.Problem.IEN,
				PatientIEN = Patient.Handle,
				ProviderIEN = Encounter.ProviderIEN,
				EnteredDate = Session.HostDateTime,
				ProviderName = Encounter.ProviderName,
				Texts =
				{
					Value = enteredText
				}
			};

			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.AddOBNote(pi);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				VisitInstruction tempPI = pi;
				tempPI.IEN = operationResult.Code;

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(
					TargetProblemViewModel, callback, tempPI,
					RPCAction.Add, "Created a OB Note.", "Rolling back will delete the following Instruction--> " + pi.Texts.Value,
					IPLType.OBNote, IPLType.InstructionText, InstructionType.OBNote, "", operationResult.Code);
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.Insert(0, tempPI);
				TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Insert(0, tempPI);

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();
				TargetProblemViewModel.MVM.RefreshProblems();
				callback();
			}
		}

		/// <summary>
		/// Deletes the selected goal note or care plan by IEN. On success it registers a Delete
		/// snapshot holding a fresh entry with IEN 0, the deleted text and OldIEN set to the
		/// deleted IEN, then removes the entry from both lists and reloads the problem.
		/// </summary>
		private void DirectUnsignedDeletePlanningInstruction(Action callback)
		{
			string briefDesc = CellName == "Goal" ? "Deleted a goal note." : "Deleted a care planning instruction.";
			InstructionType instructionType = CellName == "Goal" ? InstructionType.GoalNote : InstructionType.CarePlan;
			// Read from the live selection before the call; the same selection is read again below
			// when removing the entry from the lists.
			long instructionIEN = CellName == "Goal" ? POVVM.SelectedProblemViewModel.SelectedGoalNote.IEN : POVVM.SelectedProblemViewModel.SelectedCarePlan.IEN;

			var operationResult = Model.Repository.ProblemRepos.DeleteInstruction(instructionType, instructionIEN);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				// Times are offset from host time, so at 10:00 the Event is 10:02 and the
				// EnteredDate 10:03. The text is flattened to one line.
				PlanningInstruction targetPI = new PlanningInstruction
				{
					IEN = 0,
					PatientIEN = Patient.Handle,
					ProblemIEN = TargetProblemViewModel.Problem.IEN,
					ProviderIEN = Encounter.ProviderIEN,
					EnteredDate = Session.HostDateTime.AddMinutes(3),
					Author = Encounter.ProviderName,
					IType = instructionType,
					Event = Session.HostDateTime.AddMinutes(2),
					Texts =
					{
						Value = TargetPI.Texts.Value.Replace(Environment.NewLine, " ").Trim()
					}
				};

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, targetPI,
					RPCAction.Delete, briefDesc, "Rolling back will restore the previous Instruction--> " + TargetPI.Texts.Value,
					IPLType.PlanningInstruction, IPLType.InstructionText, instructionType, "", 0) { OldIEN = TargetPI.IEN };
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				if (CellName == "Goal")
				{
					var goalNote = TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == POVVM.SelectedProblemViewModel.SelectedGoalNote.IEN);
					if (goalNote != null)
					{
						TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Remove(goalNote);
					}
					if (POVVM.SelectedProblemViewModel.SelectedGoalNote != null)
					{
						var viewGoalNote = TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.FirstOrDefault(g => g.IEN == POVVM.SelectedProblemViewModel.SelectedGoalNote.IEN);
						if (viewGoalNote != null)
						{
							TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Remove(viewGoalNote);
						}
					}
					// Same refill rule as the logical delete: only when the shown list is empty
					// and the login provider has entries left.
					if (TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Count == 0 && TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes.Count != 0)
					{
						TargetProblemViewModel.ProviderInfo.InUnitGoalNotes.Add(TargetProblemViewModel.LoginProviderLatestInfo.InUnitGoalNotes[0]);
					}
				}
				else
				{
					var carePlan = TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == POVVM.SelectedProblemViewModel.SelectedCarePlan.IEN);
					if (carePlan != null)
					{
						TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Remove(carePlan);
					}
					if (POVVM.SelectedProblemViewModel.SelectedCarePlan != null)
					{
						var viewCarePlan = TargetProblemViewModel.ProviderInfo.InUnitCarePlans.FirstOrDefault(c => c.IEN == POVVM.SelectedProblemViewModel.SelectedCarePlan.IEN);
						if (viewCarePlan != null)
						{
							TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Remove(viewCarePlan);
						}
					}
					if (TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Count == 0 && TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans.Count != 0)
					{
						TargetProblemViewModel.ProviderInfo.InUnitCarePlans.Add(TargetProblemViewModel.LoginProviderLatestInfo.InUnitCarePlans[0]);
					}
				}

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();
				callback();
			}
		}

		/// <summary>
		/// Same split as DeleteCarePlan, entered in error for signed entries and a direct delete
		/// for unsigned ones.
		/// </summary>
		private void DeleteVisitInstruction(bool logicalDelete, string deleteType, string otherReason, Action callback)
		{
			if (logicalDelete)
			{
				LogicalDeleteVisitInstruction(deleteType, otherReason, callback);
				return;
			}
			DirectDeleteVisitInstruction(callback);
		}

		private void DeleteOBNote(bool logicalDelete, string deleteType, string otherReason, Action callback)
		{
			if (logicalDelete)
			{
				LogicalDeleteOBNote(deleteType, otherReason, callback);
				return;
			}
			DirectDeleteOBNote(callback);
		}

		/// <summary>
		/// Deletes the selected instruction and removes it by IEN from three lists: the login
		/// provider's latest list, the problem's VisitInstructions and the shown list. The snapshot
		/// entry takes its visit IEN from the current encounter.
		/// </summary>
		private void DirectDeleteVisitInstruction(Action callback)
		{
			var operationResult = Model.Repository.ProblemRepos.DeleteInstruction(InstructionType.VisitIns, POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				VisitInstruction targetVI = new VisitInstruction
				{
					IEN = 0,
					PatientIEN = Patient.Handle,
					ProblemIEN = TargetProblemViewModel.Problem.IEN,
					ProviderIEN = Encounter.ProviderIEN,
					EnteredDate = Session.HostDateTime.AddMinutes(3),
					ProviderName = Encounter.ProviderName,
					VisitIEN = Encounter.IEN,
					Texts =
					{
						Value = TargetVI.Texts.Value.Replace(Environment.NewLine, " ").Trim()
					}
				};

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, targetVI,
					RPCAction.Delete, "Deleted a Visit instruction.", "Rolling back will restore the previous Instruction--> " + TargetVI.Texts.Value,
					IPLType.VisitInstruction, IPLType.InstructionText, InstructionType.VisitIns, "", 0) { OldIEN = TargetVI.IEN };
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				var visitInstruction = TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.FirstOrDefault(v => v.IEN == POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.VisitInstructions.FirstOrDefault(v => v.IEN == POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.VisitInstructions.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.FirstOrDefault(v => v.IEN == POVVM.SelectedProblemViewModel.SelectedVisitInstruction.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Remove(visitInstruction);
				}

				// The refill differs from planning instructions. The first VisitInstructions entry
				// for the encounter's visit is shown only when it belongs to the login provider,
				// so the shown list can stay empty. For example, with encounter 300 and login
				// provider 12, a first visit-300 entry by provider 12 is added, while one by
				// provider 9 adds nothing.
				if (TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Count == 0 && TargetProblemViewModel.VisitInstructions.Count > 0)
				{
					var firstPI = TargetProblemViewModel.VisitInstructions.FirstOrDefault(v => v.VisitIEN == targetVI.VisitIEN);
					if (firstPI != null && firstPI.ProviderIEN == _loginProvider.IEN)
					{
						TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Add(firstPI);
					}
				}

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();
				callback();
			}
		}

		/// <summary>
		/// Logical delete passes the chosen delete type and the free-text reason.
		/// </summary>
		private void LogicalDeleteVisitInstruction(string deleteType, string otherReason, Action callback)
		{
			// TargetVI, the cached target, feeds both the repository call and the snapshot below.
			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.SetVisitInstructionEnteredInError(TargetVI, deleteType, otherReason);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				VisitInstruction targetVI = TargetVI.Clone();
				targetVI.ProviderIEN = _loginProvider.IEN;
				targetVI.PatientIEN = Patient.Handle;
				targetVI.SignedDate = TargetVI.SignedDate;
				targetVI.ProviderName = Encounter.ProviderName;
				targetVI.Texts.Value = TargetVI.Texts.Value.Replace(Environment.NewLine, " ").Trim();
				// Unlike the direct delete, the visit IEN kept here is the entry's own, not the
				// current encounter's.
				targetVI.VisitIEN = TargetVI.VisitIEN;

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, targetVI,
					RPCAction.LogicalDelete, "Deleted a visit instruction.", "Rolling back will restore the previous Instruction--> " + TargetVI.Texts.Value,
					IPLType.VisitInstruction, IPLType.InstructionText, InstructionType.VisitIns, "", 0) { OldIEN = TargetVI.IEN, OldVisitInstruction = TargetVI };
				// OldVisitInstruction is TargetVI itself, so these assignments change the cached
				// entry.
				actionSnapShot.OldVisitInstruction.ProblemIEN = TargetProblemViewModel.Problem.IEN;
				actionSnapShot.OldVisitInstruction.PatientIEN = Patient.Handle;
				actionSnapShot.OldVisitInstruction.ProviderIEN = TargetVI.ProviderIEN;
				actionSnapShot.OldVisitInstruction.EnteredDate = Session.HostDateTime.Date;
				actionSnapShot.OldVisitInstruction.ProviderName = TargetVI.ProviderName;
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				var visitInstruction = TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.FirstOrDefault(v => v.IEN == TargetVI.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitVisitInstructions.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.VisitInstructions.FirstOrDefault(v => v.IEN == TargetVI.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.VisitInstructions.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.FirstOrDefault(v => v.IEN == TargetVI.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Remove(visitInstruction);
				}

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();

				// Here the reload and grid rebuild run before the refill check, whereas
				// DirectDeleteVisitInstruction refills first and reloads afterwards.
				if (TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Count == 0 && TargetProblemViewModel.VisitInstructions.Count > 0)
				{
					var firstPI = TargetProblemViewModel.VisitInstructions.FirstOrDefault(v => v.VisitIEN == targetVI.VisitIEN);
					if (firstPI != null && firstPI.ProviderIEN == _loginProvider.IEN)
					{
						TargetProblemViewModel.ProviderInfo.InUnitVisitInstructions.Add(firstPI);
					}
				}
				callback();
			}
		}

		/// <summary>
		/// Same flow as LogicalDeleteVisitInstruction, applied to OB notes, including the reload
		/// before the refill check.
		/// </summary>
		private void LogicalDeleteOBNote(string deleteType, string otherReason, Action callback)
		{
			var operationResult = NORVOTRO.Model.Repository.ProblemRepos.SetOBNoteEnteredInError(TargetOB, deleteType, otherReason);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				VisitInstruction targetOB = TargetOB.Clone();
				targetOB.ProviderIEN = _loginProvider.IEN;
				targetOB.PatientIEN = Patient.Handle;
				targetOB.SignedDate = TargetOB.SignedDate;
				targetOB.ProviderName = Encounter.ProviderName;
				targetOB.Texts.Value = TargetOB.Texts.Value.Replace(Environment.NewLine, " ").Trim();
				targetOB.VisitIEN = TargetOB.VisitIEN;

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, targetOB,
					RPCAction.LogicalDelete, "Deleted a OB note.", "Rolling back will restore the previous OB note--> " + TargetOB.Texts.Value,
					IPLType.OBNote, IPLType.InstructionText, InstructionType.OBNote, "", 0) { OldIEN = TargetOB.IEN, OldOBNote = TargetOB };
				actionSnapShot.OldOBNote.ProblemIEN = TargetProblemViewModel.Problem.IEN;
				actionSnapShot.OldOBNote.PatientIEN = Patient.Handle;
				actionSnapShot.OldOBNote.ProviderIEN = TargetOB.ProviderIEN;
				actionSnapShot.OldOBNote.EnteredDate = Session.HostDateTime.Date;
				actionSnapShot.OldOBNote.ProviderName = TargetOB.ProviderName;
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				var visitInstruction = TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.FirstOrDefault(v => v.IEN == TargetOB.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.OBNotes.FirstOrDefault(v => v.IEN == TargetOB.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.OBNotes.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.ProviderInfo.InUnitOBNotes.FirstOrDefault(v => v.IEN == TargetOB.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Remove(visitInstruction);
				}

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();

				if (TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Count == 0 && TargetProblemViewModel.OBNotes.Count > 0)
				{
					var firstPI = TargetProblemViewModel.OBNotes.FirstOrDefault(v => v.VisitIEN == targetOB.VisitIEN);
					if (firstPI != null && firstPI.ProviderIEN == _loginProvider.IEN)
					{
						TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Add(firstPI);
					}
				}
				callback();
			}
		}

		/// <summary>
		/// Uses the separate DeleteOBNote repository call rather than DeleteInstruction, and
		/// otherwise mirrors DirectDeleteVisitInstruction.
		/// </summary>
		private void DirectDeleteOBNote(Action callback)
		{
			var operationResult = Model.Repository.ProblemRepos.DeleteOBNote(POVVM.SelectedProblemViewModel.SelectedOBNote.IEN);
			if (operationResult.StatusOk.HasValue && operationResult.StatusOk.Value)
			{
				VisitInstruction targetOB = new VisitInstruction
				{
					IEN = 0,
					PatientIEN = Patient.Handle,
					ProblemIEN = TargetProblemViewModel.Problem.IEN,
					ProviderIEN = Encounter.ProviderIEN,
					EnteredDate = Session.HostDateTime.AddMinutes(3),
					ProviderName = Encounter.ProviderName,
					VisitIEN = Encounter.IEN,
					Texts =
					{
						Value = TargetOB.Texts.Value.Replace(Environment.NewLine, " ").Trim()
					}
				};

				RPCActionSnapShot actionSnapShot = new RPCActionSnapShot(TargetProblemViewModel, callback, targetOB,
					RPCAction.Delete, "Deleted a OB Note.", "Rolling back will restore the previous OB Note--> " + TargetOB.Texts.Value,
					IPLType.OBNote, IPLType.InstructionText, InstructionType.OBNote, "", 0) { OldIEN = TargetOB.IEN };
				POVVM.ChangeManager.RegisterRPCAction(actionSnapShot);

				var visitInstruction = TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.FirstOrDefault(v => v.IEN == POVVM.SelectedProblemViewModel.SelectedOBNote.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.LoginProviderLatestInfo.InUnitOBNotes.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.OBNotes.FirstOrDefault(v => v.IEN == POVVM.SelectedProblemViewModel.SelectedOBNote.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.OBNotes.Remove(visitInstruction);
				}

				visitInstruction = TargetProblemViewModel.ProviderInfo.InUnitOBNotes.FirstOrDefault(v => v.IEN == POVVM.SelectedProblemViewModel.SelectedOBNote.IEN);
				if (visitInstruction != null)
				{
					TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Remove(visitInstruction);
				}

				// Same owner-checked refill as for visit instructions, matched on the current
				// encounter's visit IEN.
				if (TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Count == 0 && TargetProblemViewModel.OBNotes.Count > 0)
				{
					var firstPI = TargetProblemViewModel.OBNotes.FirstOrDefault(v => v.VisitIEN == targetOB.VisitIEN);
					if (firstPI != null && firstPI.ProviderIEN == _loginProvider.IEN)
					{
						TargetProblemViewModel.ProviderInfo.InUnitOBNotes.Add(firstPI);
					}
				}

				TargetProblemViewModel.Problem = TargetProblemViewModel.MVM.LoadProblem(TargetProblemViewModel.Problem);
				TargetProblemViewModel.RePopulateCVGs();
				callback();
			}

		}
		#endregion
	}
}
