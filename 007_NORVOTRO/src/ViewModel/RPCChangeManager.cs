/*
 * Tracks the instruction texts of a set of problems (goal notes, care plans, visit instructions,
 * OB notes and education mnemonics) so that the ones a provider has changed can be found and sent
 * on. The constructor builds two matching sets of nested dictionaries from the problem view
 * models, keyed by problem IEN and then by instruction IEN: the "Orig" set is filled only there,
 * while the "Actv" set is kept in step as actions are registered. RegisterRPCAction pushes each
 * action snapshot onto a stack and updates the active dictionaries through SyncInstruction, and
 * Rollback pops actions off that stack. The GetChanged methods compare the current view-model
 * texts against the active dictionaries and return DTOs stamped with patient, session time and
 * encounter provider. ProblemInstructionHasChanged compares the construction-time snapshots of two
 * managers.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NORVOTRO.Base;
using NORVOTRO.Model;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using FENLEVEL.VC.Common;

#endregion Using

namespace NORVOTRO.ViewModel
{
  public sealed class RPCChangeManager : BaseViewModel
  {
    /// <summary>
    /// Each read calls VCInit.VCPatient() again. Only its Handle is used, as the PatientIEN on
    /// changed records.
    /// </summary>
    private ICSS_Patient Patient
    {
      get { return VCInit.VCPatient(); }
    }
    
    /// <summary>
    /// Each read builds a new NewEncounter, so ProviderIEN, ProviderName and IEN read within one
    /// method each come from a separate instance.
    /// </summary>
    private NewEncounter Encounter
    {
      get { return new NewEncounter(); }
    }
    
    /// <summary>
    /// Its HostDateTime is used as the event, entry or education date on every record these methods
    /// build.
    /// </summary>
    private ICSS_Session Session
    {
      get { return VCInit.VCSession(); }
    }
    
    /// <summary>
    /// Active dictionaries: the outer key is the problem IEN, the inner key is the instruction or
    /// education record IEN, and the value is the normalized text or mnemonic. SyncInstruction
    /// keeps them up to date, and the GetChanged methods treat them as the baseline.
    /// </summary>
    private readonly Dictionary<long, Dictionary<long, string>> _actvCPDic = new Dictionary<long, Dictionary<long, string>>();
    private readonly Dictionary<long, Dictionary<long, string>> _actvGNDic = new Dictionary<long, Dictionary<long, string>>();

    private readonly Dictionary<long, Dictionary<long, string>> _actvVIDic = new Dictionary<long, Dictionary<long, string>>();
    
    private readonly Dictionary<long, Dictionary<long, string>> _actvEDDic = new Dictionary<long, Dictionary<long, string>>();
    
    private readonly Dictionary<long, Dictionary<long, string>> _actvOBDic = new Dictionary<long, Dictionary<long, string>>();
    
    /// <summary>
    /// Construction-time dictionaries with the same shape as the active ones. Within this class
    /// they are written only by the constructor, and only ProblemInstructionHasChanged reads them.
    /// </summary>
    private readonly Dictionary<long, Dictionary<long, string>> _origCPDic = new Dictionary<long, Dictionary<long, string>>();
    private readonly Dictionary<long, Dictionary<long, string>> _origGNDic = new Dictionary<long, Dictionary<long, string>>();

    private readonly Dictionary<long, Dictionary<long, string>> _origVIDic = new Dictionary<long, Dictionary<long, string>>();
    
    private readonly Dictionary<long, Dictionary<long, string>> _origEDDic = new Dictionary<long, Dictionary<long, string>>();
    
    private readonly Dictionary<long, Dictionary<long, string>> _origOBDic = new Dictionary<long, Dictionary<long, string>>();
    
    /// <summary>
    /// Registered actions, with the newest on top. Rollback pops from here until the count falls to
    /// the value it is given.
    /// </summary>
    private readonly Stack<RPCActionSnapShot> _rescindableActions = new Stack<RPCActionSnapShot>();
    
    private Dictionary<long, Dictionary<long, string>> ActvGNDic
    {
      get { return _actvGNDic; }
    }

    private Dictionary<long, Dictionary<long, string>> ActvCPDic
    {
      get { return _actvCPDic; }
    }

    private Dictionary<long, Dictionary<long, string>> ActvVIDic
    {
      get { return _actvVIDic; }
    }
    
    private Dictionary<long, Dictionary<long, string>> ActvEDDic
    {
      get { return _actvEDDic; }
    }
    
    private Dictionary<long, Dictionary<long, string>> ActvOBDic
    {
      get { return _actvOBDic; }
    }

    private Dictionary<long, Dictionary<long, string>> OrigGNDic
    {
      get { return _origGNDic; }
    }

    private Dictionary<long, Dictionary<long, string>> OrigCPDic
    {
      get { return _origCPDic; }
    }

    private Dictionary<long, Dictionary<long, string>> OrigVIDic
    {
      get { return _origVIDic; }
    }
    
    private Dictionary<long, Dictionary<long, string>> OrigEDDic
    {
      get { return _origEDDic; }
    }
    
    private Dictionary<long, Dictionary<long, string>> OrigOBDic
    {
      get { return _origOBDic; }
    }

    /// <summary>
    /// The stack's Count is the kind of value Rollback takes as rollbackToCount.
    /// </summary>
    public Stack<RPCActionSnapShot> RescindableActions
    {
      get { return _rescindableActions; }
    }

    public RPCChangeManager(IEnumerable<ProblemViewModel> pvms)
    {
      // Holds the name of the block being built, so the error message can say where the failure
      // happened.
      var section = "";
      try
      {
        foreach (var pvm in pvms)
        {
          // Only problems that exist, have a nonzero IEN and have SNOMED get entries. Any other
          // problem has no key in any dictionary, so the GetChanged methods skip it and
          // ProblemInstructionHasChanged returns false for it.
          if (pvm.Problem != null && pvm.Problem.IEN != 0 && pvm.HasSNOMED)
          {
            section = "Goal Dictionary";
            var goalDic = new Dictionary<long, string>();
            var goalDicOrig = new Dictionary<long, string>();
            foreach (var planningInstruction in pvm.LoginProviderLatestInfo.InUnitGoalNotes)
            {
              // Line breaks become spaces and the ends are trimmed. For example, " Walk
              // daily\r\nfor 20 min " is stored as "Walk daily for 20 min". Texts that end up
              // empty are not stored.
              var text = planningInstruction.Texts.Value.Replace("\r\n", " ").Trim();
              if (text.Length > 0)
              {
                // When two goal notes share an IEN, the first one's text is kept and the later
                // ones are ignored.
                if(!goalDic.ContainsKey(planningInstruction.IEN))
                {
                    goalDic.Add(planningInstruction.IEN, text);
                    // The active and original dictionaries are separate instances, so later edits
                    // made by SyncInstruction to the active one leave the snapshot unchanged.
                    goalDicOrig.Add(planningInstruction.IEN, text);
                }
              }
            }
            // When the same problem IEN appears twice in pvms, the first view model's entries win
            // and the later dictionaries are discarded.
            if (!ActvGNDic.ContainsKey(pvm.Problem.IEN))
            {
              ActvGNDic.Add(pvm.Problem.IEN, goalDic);
              OrigGNDic.Add(pvm.Problem.IEN, goalDicOrig);
            }

            section = "Care Plan Dictionary";
            var careDic = new Dictionary<long, string>();
            var careDicOrig = new Dictionary<long, string>();

            foreach (var planningInstruction in pvm.LoginProviderLatestInfo.InUnitCarePlans)
            {
              var text = planningInstruction.Texts.Value.Replace("\r\n", " ").Trim();
              if (text.Length > 0)
              {
                if(!careDic.ContainsKey(planningInstruction.IEN))
                {
                  careDic.Add(planningInstruction.IEN, text);
                  careDicOrig.Add(planningInstruction.IEN, text);
                }
              }
            }
            if (!ActvCPDic.ContainsKey(pvm.Problem.IEN))
            {
              ActvCPDic.Add(pvm.Problem.IEN, careDic);
              OrigCPDic.Add(pvm.Problem.IEN, careDicOrig);
            }

            section = "Visit Dictionary";
            var visitDic = new Dictionary<long, string>();
            var visitDicOrig = new Dictionary<long, string>();

            // Visit instructions come from ProviderInfo, while goals and care plans come from
            // LoginProviderLatestInfo.
            foreach (var visitInstruction in pvm.ProviderInfo.InUnitVisitInstructions)
            {
              var text = visitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
              if (text.Length > 0)
              {
                if(!visitDic.ContainsKey(visitInstruction.IEN))
                {
                  visitDic.Add(visitInstruction.IEN, text);
                  visitDicOrig.Add(visitInstruction.IEN, text);
                }
              }
            }
            if (!ActvVIDic.ContainsKey(pvm.Problem.IEN))
            {
              ActvVIDic.Add(pvm.Problem.IEN, visitDic);
              OrigVIDic.Add(pvm.Problem.IEN, visitDicOrig);
            }
			
			
            section = "OB Note";
            var noteDic = new Dictionary<long, string>();
            var noteDicOrig = new Dictionary<long, string>();

            foreach (var visitInstruction in pvm.ProviderInfo.InUnitOBNotes)
            {
              var text = visitInstruction.Texts.Value.Replace("\r\n", " ").Trim();
              if (text.Length > 0)
              {
                if(!noteDic.ContainsKey(visitInstruction.IEN))
                {
                  noteDic.Add(visitInstruction.IEN, text);
                  noteDicOrig.Add(visitInstruction.IEN, text);
                }
              }
            }
            if (!ActvOBDic.ContainsKey(pvm.Problem.IEN))
            {
              ActvOBDic.Add(pvm.Problem.IEN, noteDic);
              OrigOBDic.Add(pvm.Problem.IEN, noteDicOrig);
            }

            section = "Education";
            var eduDic = new Dictionary<long, string>();
            var eduDicOrig = new Dictionary<long, string>();
            
            // Education entries map the record IEN to its EdMneumonic with no text normalization.
            // Records with IEN 0 are skipped, so education rows that are not yet saved never enter
            // the snapshot.
            foreach (var educationRecord in pvm.Problem.Educations)
            {
              if(educationRecord.IEN != 0 &&  !eduDic.ContainsKey(educationRecord.IEN))
              {
                eduDic.Add(educationRecord.IEN, educationRecord.EdMneumonic);
                eduDicOrig.Add(educationRecord.IEN, educationRecord.EdMneumonic);
              }
              
            }

            if (pvm.Problem.IEN != 0 && !ActvEDDic.ContainsKey(pvm.Problem.IEN))
            {
              ActvEDDic.Add(pvm.Problem.IEN, eduDic);
              OrigEDDic.Add(pvm.Problem.IEN, eduDicOrig);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // The exception ends the whole loop. Dictionaries already added stay, so the failing
        // problem may have some kinds of entries but not others, and problems after it have none.
        ShowMessage("RPCChangeManager Constructor: Section: " + section + " has an error: " + ex.Message + "\r\n\r\nStack Trace\r\n" + ex.StackTrace, "RPCChangeManager Constructor");
      }
    }
    
    /// <summary>
    /// The order matters: the snapshot is pushed first, then the active dictionary is updated from
    /// its cloned target, then the snapshot's rollback is prepared.
    /// </summary>
    public void RegisterRPCAction(RPCActionSnapShot rpcAction)
    {
      RescindableActions.Push(rpcAction);
      SyncInstruction(rpcAction);
      rpcAction.SetUpRollbackOperation();
    }

    /// <summary>
    /// With the default of 0, every registered action is popped.
    /// </summary>
    public void Rollback(int rollbackToCount = 0)
    {
      var rainyDaysActions = new List<RPCActionSnapShot>();

      while (RescindableActions.Count > rollbackToCount)
      {
        var rpcAction = RescindableActions.Pop();

        // Only selected actions are rolled back. The others are collected and pushed back after
        // the loop.
        if (rpcAction.IsSelected)
        {
          rpcAction.Rollback();
        }
        else
        {
          rainyDaysActions.Add(rpcAction);
        }
      }

      // Set-aside actions are pushed back in the order they were popped, which reverses their
      // order on the stack. For example, with unselected A, B, C (C on top), they are popped as C,
      // B, A and pushed back so that A ends on top.
      foreach (var rainyDaysAction in rainyDaysActions)
      {
        RescindableActions.Push(rainyDaysAction);
      }
    }

    /// <summary>
    /// Returns the goal notes whose current text differs from the active dictionary entry with the
    /// same IEN under the same problem. The matched view-model instructions themselves are stamped,
    /// not copies.
    /// </summary>
    public IEnumerable<PlanninInstructionDTO> GetChangedGoalInstructions(List<ProblemViewModel> pvms)
    {
      var lstRet = new List<PlanninInstructionDTO>();
      foreach (var kvp in ActvGNDic)
      {
        foreach (var pvm in pvms)
        {
          if (kvp.Key == pvm.Problem.IEN)
          {
            foreach (var kvp1 in kvp.Value)
            {
              foreach (var planningInstruction in pvm.LoginProviderLatestInfo.InUnitGoalNotes)
              {
                // Both sides lose line breaks and every space before comparison, so spacing-only
                // edits do not count as changes. For example, "Walk  daily" and "Walk daily"
                // compare equal.
                var origText = planningInstruction.Texts.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                var newText = kvp1.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                // An instruction qualifies only if its IEN is already a key under this problem. An
                // entry with IEN 0 can be found only if SyncInstruction stored one.
                if (planningInstruction.IEN == kvp1.Key && origText != newText)
                {
                  planningInstruction.ProblemIEN = pvm.Problem.IEN;
                  planningInstruction.PatientIEN = Patient.Handle;
                  planningInstruction.IType = InstructionType.GoalNote;
                  planningInstruction.Event = Session.HostDateTime;
                  // IEN 0 marks a record not yet saved. It takes its provider and author from the
                  // encounter and carries no PreviousText.
                  if (planningInstruction.IEN == 0)
                  {
                    planningInstruction.ProviderIEN = Encounter.ProviderIEN;
                    planningInstruction.Author = Encounter.ProviderName;

                    lstRet.Add(new PlanninInstructionDTO
                               {
                                 PlanningInstruction = planningInstruction,
                               });
                  }
                  else
                  {
                    // PreviousText is the stored active text with line breaks and all spaces
                    // removed, not the text as stored.
                    lstRet.Add(new PlanninInstructionDTO
                               {
                                 PlanningInstruction = planningInstruction,
                                 PreviousText = newText,
                               });
                  }

                }
              }
            }
          }
        }
      }
      return lstRet;
    }
    
    /// <summary>
    /// Follows the same matching, stamping and PreviousText rules as GetChangedGoalInstructions,
    /// but over care plans and with type CarePlan.
    /// </summary>
    public IEnumerable<PlanninInstructionDTO> GetChangedCarePlanInstructions(List<ProblemViewModel> pvms)
    {
      var lstRet = new List<PlanninInstructionDTO>();
      foreach (var kvp in ActvCPDic)
      {
        foreach (var pvm in pvms)
        {
          if (kvp.Key == pvm.Problem.IEN)
          {
            foreach (var kvp1 in kvp.Value)
            {
              foreach (var planningInstruction in pvm.LoginProviderLatestInfo.InUnitCarePlans)
              {
                var origText = planningInstruction.Texts.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                var newText = kvp1.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                if (planningInstruction.IEN == kvp1.Key && origText != newText)
                {
                  planningInstruction.ProblemIEN = pvm.Problem.IEN;
                  planningInstruction.PatientIEN = Patient.Handle;
                  planningInstruction.IType = InstructionType.CarePlan;
                  planningInstruction.Event = Session.HostDateTime;
                  if (planningInstruction.IEN == 0)
                  {
                    planningInstruction.ProviderIEN = Encounter.ProviderIEN;
                    planningInstruction.Author = Encounter.ProviderName;

                    lstRet.Add(new PlanninInstructionDTO
                               {
                                 PlanningInstruction = planningInstruction,
                               });
                  }
                  else
                  {
                    lstRet.Add(new PlanninInstructionDTO
                               {
                                 PlanningInstruction = planningInstruction,
                                 PreviousText = newText
                               });
                  }
                }
              }
            }
          }
        }
      }
      return lstRet;
    }

    /// <summary>
    /// Returns a single DTO or null. When several visit instructions differ, each match replaces
    /// the last, so only the last one found is returned.
    /// </summary>
    public VisitInstructionDTO GetChangedOrInsertedVisitInstruction(List<ProblemViewModel> pvms)
    {
      VisitInstructionDTO vinsDTO = null;
      foreach (var kvp in ActvVIDic)
      {
        foreach (var pvm in pvms)
        {
          if (kvp.Key == pvm.Problem.IEN)
          {
            foreach (var kvp1 in kvp.Value)
            {
              foreach (var visitInstruction in pvm.ProviderInfo.InUnitVisitInstructions)
              {
                
                var origText = visitInstruction.Texts.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                var newText = kvp1.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                if (visitInstruction.IEN == kvp1.Key && origText != newText)
                {
                  // Only a new visit instruction (IEN 0) is stamped with the encounter, problem,
                  // patient, provider and entry date. An existing one is returned as it is,
                  // together with its PreviousText.
                  if (visitInstruction.IEN == 0) 
                  {
                    visitInstruction.VisitIEN = Encounter.IEN;                    
                    visitInstruction.ProblemIEN = pvm.Problem.IEN;
                    visitInstruction.PatientIEN = Patient.Handle;
                    visitInstruction.ProviderIEN = Encounter.ProviderIEN;
                    visitInstruction.EnteredDate = Session.HostDateTime;

                    vinsDTO = new VisitInstructionDTO
                              {
                                VisitInstruction = visitInstruction,
                              };

                  }
                  else
                  {
                    vinsDTO = new VisitInstructionDTO
                              {
                                VisitInstruction = visitInstruction,
                                PreviousText = newText
                              };
                  }
                }
              }
            }
          }
        }
      }
      return vinsDTO;
    }

    /// <summary>
    /// Applies the same rules as GetChangedOrInsertedVisitInstruction to OB notes, again returning
    /// only the last difference found, or null.
    /// </summary>
    public VisitInstructionDTO GetChangedOrInsertedOBNote(List<ProblemViewModel> pvms)
    {
      VisitInstructionDTO vinsDTO = null;
      foreach (var kvp in ActvOBDic)
      {
        foreach (var pvm in pvms)
        {
          if (kvp.Key == pvm.Problem.IEN)
          {
            foreach (var kvp1 in kvp.Value)
            {
              foreach (var visitInstruction in pvm.ProviderInfo.InUnitOBNotes)
              {
                
                var origText = visitInstruction.Texts.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                var newText = kvp1.Value.Replace("\r\n", "").Replace(" ", "").Trim();
                if (visitInstruction.IEN == kvp1.Key && origText != newText)
                {
                  if (visitInstruction.IEN == 0) 
                  {
                    visitInstruction.VisitIEN = Encounter.IEN;                    
                    visitInstruction.ProblemIEN = pvm.Problem.IEN;
                    visitInstruction.PatientIEN = Patient.Handle;
                    visitInstruction.ProviderIEN = Encounter.ProviderIEN;
                    visitInstruction.EnteredDate = Session.HostDateTime;

                    vinsDTO = new VisitInstructionDTO
                              {
                                VisitInstruction = visitInstruction,
                              };

                  }
                  else
                  {
                    vinsDTO = new VisitInstructionDTO
                              {
                                VisitInstruction = visitInstruction,
                                PreviousText = newText
                              };
                  }
                }
              }
            }
          }
        }
      }
      return vinsDTO;
    }
		
    /// <summary>
    /// Detects added or removed education records only from the difference in counts between the
    /// active dictionary and the problem's current Educations.
    /// </summary>
    public List<EducationRecordDTO> GetChangedEducations(ObservableCollection<ProblemViewModel> pvms)
    {
      var lstRet = new List<EducationRecordDTO>();
      foreach (var kvp in ActvEDDic)
      {
        foreach (var pvm in pvms)
        {
          if (kvp.Key == pvm.Problem.IEN)
          {
            // Stored count minus current count. For example, 2 stored and 3 current gives -1,
            // meaning additions. When the counts are equal, nothing is returned, even if one
            // record was removed and another added.
            var diff = kvp.Value.Count - pvm.Problem.Educations.Count;

            if (diff != 0)
            {
              if (diff < 0)
              {
                // Every current education with IEN 0 is returned as a new record, however large
                // the difference is.
                foreach (var origEducation in pvm.Problem.Educations)
                {
                  if (origEducation.IEN == 0)
                  {
                    var edRecord = new EducationRecord
                                   {
                                     IEN = 0,
                                     ProblemIEN = pvm.Problem.IEN,
                                     EducationDate = Session.HostDateTime,
                                     ProviderIEN = Encounter.ProviderIEN,
                                     EdMneumonic = origEducation.EdMneumonic,
                                     Topic = origEducation.Topic
                                     
                                   };
                    var edRecordDTO = new EducationRecordDTO
                                      {
                                        EducationRecord = edRecord
                                      };
                    lstRet.Add(edRecordDTO);
                  }
                           
                }
              }
              // A positive difference means removals. Each stored mnemonic that no current
              // education has (compared case-sensitively) is returned with its stored IEN, and
              // PreviousValue is set to the mnemonic.
              if (diff > 0)
              {
                foreach (var keyValuePair in kvp.Value)
                {
                  var safeValue = keyValuePair;
                  // The match uses the local copy safeValue inside the lambdas.
                  if (pvm.Problem.Educations.All(e => e.EdMneumonic != safeValue.Value))
                  {
                    var edRecord = new EducationRecord
                    {
                      IEN = keyValuePair.Key,
                      ProblemIEN = pvm.Problem.IEN,
                      EducationDate = Session.HostDateTime,
                      ProviderIEN = Encounter.ProviderIEN,
                      EdMneumonic = keyValuePair.Value,
                      Topic = pvm.EdSubtopics.FirstOrDefault(e => e.EdMneumonic.ToUpper() == safeValue.Value.ToUpper()).Topic
                    };
                    var edRecordDTO = new EducationRecordDTO
                    {
                      EducationRecord = edRecord,
                      PreviousValue = edRecord.EdMneumonic
                    };
                    lstRet.Add(edRecordDTO);
                  }
                }
              }
            }
          }
        }
      }
      return lstRet;
    }

    /// <summary>
    /// Compares the snapshot texts taken at construction by two managers for one problem. Returns
    /// false when either manager lacks the problem in any of the goal, care plan, visit or OB
    /// dictionaries, true on any count difference, then compares goal, care plan, visit and OB texts.
    /// Education is not considered.
    /// </summary>
    public static bool ProblemInstructionHasChanged(long ien, RPCChangeManager c1, RPCChangeManager c2)
    {

      if (!c1.OrigGNDic.ContainsKey(ien) || !c2.OrigGNDic.ContainsKey(ien))
      {
        return false;
      }

      if (!c1.OrigCPDic.ContainsKey(ien) || !c2.OrigCPDic.ContainsKey(ien))
      {
        return false;
      }

      if (!c1.OrigVIDic.ContainsKey(ien) || !c2.OrigVIDic.ContainsKey(ien))
      {
        return false;
      }
      
      if (!c1.OrigOBDic.ContainsKey(ien) || !c2.OrigOBDic.ContainsKey(ien))
      {
        return false;
      }

      if (c1.OrigGNDic[ien].Count != c2.OrigGNDic[ien].Count)
      {
        return true;
      }

      if (c1.OrigCPDic[ien].Count != c2.OrigCPDic[ien].Count)
      {
        return true;
      }

      if (c1.OrigVIDic[ien].Count != c2.OrigVIDic[ien].Count)
      {
        return true;
      }
      
      if (c1.OrigOBDic[ien].Count != c2.OrigOBDic[ien].Count)
      {
        return true;
      }

      // The goal lists are compared by text in the same way as the lists below.
      var g10SortedList = c1.OrigGNDic[ien].ToList();
      // Sorting both lists by text length pairs texts by position rather than by IEN. For example,
      // {5:"abc", 7:"de"} and {9:"de", 3:"abc"} both become ["de", "abc"] and compare as
      // unchanged.
      g10SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      var g20SortedList = c2.OrigGNDic[ien].ToList();
      g20SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      for (var i = 0; i < g10SortedList.Count; i++)
      {
        if (g10SortedList[i].Value.Trim() != g20SortedList[i].Value.Trim())
        {
          return true;
        }
      }

      // Both managers already have the same count here, so c1's count bounds the loop for both
      // lists.
      var count = c1.OrigCPDic[ien].Count;
      var c10SortedList = c1.OrigCPDic[ien].ToList();
      c10SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      var c20SortedList = c2.OrigCPDic[ien].ToList(); 
      
      c20SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      for (var i = 0; i < count; i++)
      {
        if (c10SortedList[i].Value.Trim() != c20SortedList[i].Value.Trim())
        {
          return true;
        }
        
       
      }

      count = c1.OrigVIDic[ien].Count;
      var vdic0SortedList = c1.OrigVIDic[ien].ToList();
      vdic0SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      var vdic1SortedList = c2.OrigVIDic[ien].ToList(); 

      vdic1SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      for (var i = 0; i < count; i++)
      {
        if (vdic0SortedList[i].Value.Trim() != vdic1SortedList[i].Value.Trim())
        {
          return true;
        }
      }
      
      
       count = c1.OrigOBDic[ien].Count;
      var odic0SortedList = c1.OrigOBDic[ien].ToList();
      odic0SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      var odic1SortedList = c2.OrigOBDic[ien].ToList(); 

      odic1SortedList.Sort((x, y) => x.Value.Length.CompareTo(y.Value.Length));
      for (var i = 0; i < count; i++)
      {
        if (odic0SortedList[i].Value.Trim() != odic1SortedList[i].Value.Trim())
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Applies one registered action to the matching active dictionary, so later GetChanged calls
    /// compare against the state after that action.
    /// </summary>
    private void SyncInstruction(RPCActionSnapShot rpcAction)
    {
      var actv = new Dictionary<long, Dictionary<long, string>>();
      long pIEN = 0;
      long ien = 0;
      RPCAction action = rpcAction.ActionPerformed;
      var text = string.Empty;
      var type = "";
      // The switch picks the problem IEN, the record IEN, the text and the target dictionary from
      // the cloned target. Line breaks are removed here without being replaced by a space, unlike
      // in the constructor, but the GetChanged comparisons strip spaces anyway.
      switch (rpcAction.InstructionType)
      {
        case InstructionType.GoalNote:
          type = "GoalNote";
          pIEN = ((PlanningInstruction)rpcAction.ClonedTarget).ProblemIEN;
          ien = ((PlanningInstruction)rpcAction.ClonedTarget).IEN;
          text = ((PlanningInstruction)rpcAction.ClonedTarget).Texts.Value.Replace("\r\n", "");
          actv = ActvGNDic;
          break;
        case InstructionType.CarePlan:
          type = "CarePlan";
          pIEN = ((PlanningInstruction)rpcAction.ClonedTarget).ProblemIEN;
          ien = ((PlanningInstruction)rpcAction.ClonedTarget).IEN;
          text = ((PlanningInstruction)rpcAction.ClonedTarget).Texts.Value.Replace("\r\n", "");
          actv = ActvCPDic;
          break;
        case InstructionType.VisitIns:
          type = "VisitIns";
          pIEN = ((VisitInstruction)rpcAction.ClonedTarget).ProblemIEN;
          ien = ((VisitInstruction)rpcAction.ClonedTarget).IEN;
          text = ((VisitInstruction)rpcAction.ClonedTarget).Texts.Value.Replace("\r\n", "");
          actv = ActvVIDic;
          break;
          
        case InstructionType.Education:
          type = "Education";
          pIEN = ((EducationRecord)rpcAction.ClonedTarget).ProblemIEN;
          ien = ((EducationRecord)rpcAction.ClonedTarget).IEN;
          text = ((EducationRecord)rpcAction.ClonedTarget).EdMneumonic.Replace("\r\n", "");
          actv = ActvEDDic;
          break;
          
          case InstructionType.OBNote:
          type = "OBNote";
          pIEN = ((VisitInstruction)rpcAction.ClonedTarget).ProblemIEN;
          ien = ((VisitInstruction)rpcAction.ClonedTarget).IEN;
          text = ((VisitInstruction)rpcAction.ClonedTarget).Texts.Value.Replace("\r\n", "");
          actv = ActvOBDic;
          break;
          
        // ProviderText actions are not tracked. Any other type not listed here leaves pIEN at 0
        // and reaches the message below with an empty type.
        case InstructionType.ProviderText:
          return;
      }

      // Without a problem IEN there is no outer key to update, so the action is reported and not
      // applied.
      if (pIEN == 0) 
      {
        ShowMessage("SyncInstruction ProblemIEN is empty.  InstructionType: " + type, "SyncInstruction");
        return;
      }

      try
      {
        // Removals are keyed by the snapshot's OldIEN, not by the cloned target's IEN. Nothing
        // happens when the problem or entry is absent.
        if (action == RPCAction.Delete ||
            action == RPCAction.Inactivate ||
            action == RPCAction.LogicalDelete)
        {
          if (actv.ContainsKey(pIEN) && actv[pIEN].ContainsKey(rpcAction.OldIEN))
          {
            actv[pIEN].Remove(rpcAction.OldIEN);
          }
        }
        else if (action == RPCAction.Add || action == RPCAction.Replace)
        {
          // A problem missing from the dictionary gets an empty inner dictionary first, so an
          // action on a problem that was left out at construction can still be recorded.
          if (!actv.ContainsKey(pIEN))
          {
            actv.Add(pIEN, new Dictionary<long, string>());
          }
          // Add and Replace only insert. An entry that already exists under this IEN keeps its old
          // text.
          if (!actv[pIEN].ContainsKey(ien))
          {
            actv[pIEN].Add(ien, text);
          }
        }
        else if (action == RPCAction.Update)
        {
          // Update changes only an entry that already exists, and is otherwise ignored.
          if (actv.ContainsKey(pIEN) && actv[pIEN].ContainsKey(ien))
          {
            actv[pIEN][ien] = text;
          }
        }
      }
      catch (Exception ex)
      {
        // Failures are shown with the instruction type and action, and are not rethrown, so
        // RegisterRPCAction still goes on to SetUpRollbackOperation.
        ShowMessage("SyncInstruction has an error: " + ex.Message + "\r\n\r\nrpcAction.InstructionType " + type + "\r\n\r\n" + "ActionType " + action + "\r\n\r\n" + "Stack Trace\r\n" + ex.StackTrace,
                    "SyncInstruction");
      }
    }
  }
}
