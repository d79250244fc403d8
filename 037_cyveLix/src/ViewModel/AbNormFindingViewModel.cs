/*
 * Backs a three-way finding choice (abnormal, normal or unknown) and reports the chosen concept ID
 * through CloseCallback. Setting a flag true writes FindingSNOMEDConceptID: the abnormal and
 * normal flags copy the SIEN of the matching header held by MVM, and the unknown flag writes "@".
 * The header and hint properties read straight from MVM, so MVM must be set before any of them are
 * read or either of the first two flags is set. OK passes the concept ID to the callback and is
 * enabled only once some flag is true; Cancel passes null.
 */
using System;
using cyveLix.Model;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.ViewModel
{
   public class AbNormFindingViewModel : NORVOTRO.Base.BaseViewModel
   {
      #region Properties
      
      public Action<string> CloseCallback { get; set; }
      public StringId FindingNormalHeader { get { return MVM.FindingNormalHeader; } }
      public MainViewModel MVM { get; set; }
      public StringId FindingAbnormalHeader { get { return MVM.FindingAbnormalHeader; } }
      public StringId FindingUnknownHeader { get { return MVM.FindingUnknownHeader; } }
      public string FindingNormalHint { get { return MVM.FindingNormalHint; } }

      public string FindingAbnormalHint { get { return MVM.FindingAbnormalHint; } }

      public string FindingUnknownHint { get { return MVM.FindingUnknownHint; } }
      #endregion

      #region Fields
      
      private bool _findingAbnormal;
      private bool _findingNormal;
      private bool _findingUnknown;

      #endregion

      #region Commands

      public bool FindingAbnormal
      {
         get { return _findingAbnormal; }
         set
         {
            _findingAbnormal = value;
            // Setting a flag false leaves the concept ID unchanged, so with radio-style binding
            // the last flag set true decides the value.
            if (_findingAbnormal) FindingSNOMEDConceptID = FindingAbnormalHeader.SIEN;
         }
      }

      public bool FindingNormal
      {
         get { return _findingNormal; }
         set
         {
            _findingNormal = value;
            if (_findingNormal) FindingSNOMEDConceptID = FindingNormalHeader.SIEN;
         }
      }

      public bool FindingUnknown
      {
         get { return _findingUnknown; }
         set
         {
            _findingUnknown = value;
            // Unknown has no header, so it stores the fixed value "@" instead of a SIEN.
            if (_findingUnknown) FindingSNOMEDConceptID = "@";
         }
      }

      public string FindingSNOMEDConceptID { get; set; }

      public System.Windows.Input.ICommand CancelCommand
      {
         get
         {
            return GetCommand
               (
                  "CancelCommand",
                  _ =>
                  {
                     if (CloseCallback != null)
                        CloseCallback(null);
                  },
                  _ => true
               );
         }
      }

      public System.Windows.Input.ICommand OkCommand
      {
         get
         {
            return GetCommand
               (
                  "OkCommand",
                  _ =>
                  {
                     if (CloseCallback != null)
                        CloseCallback(FindingSNOMEDConceptID);
                  },
                  _ => FindingAbnormal || FindingNormal || FindingUnknown
               );
         }
      }

      #endregion
   }
}
