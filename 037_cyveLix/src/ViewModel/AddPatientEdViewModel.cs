/*
 * Edits a patient-education topic record built from an association, then hands it back through
 * CloseCallback on save, or null on close. The constructor names the topic, makes the current user
 * the provider, defaults the type to individual and the level to GOOD, and fills the level
 * choices. Provider, SelectedCompLevel and the goal and type flags write straight into Topic, so
 * the record handed back is the same object the bindings edit. The commands show the topic's
 * outcome standard, open a provider pick list and allow saving only when the required fields are
 * filled.
 */
using System;
using System.Collections.ObjectModel;
using FENLEVEL.VC.Common;
using PagedDataHandler;
using NORVOTRO.Interface.ViewModel;
using cyveLix.Model;
using cyveLix.Util;
using cyveLix.View;
using STRING_ID = NORVOTRO.Model.StringId;
using NORVOTRO.Util;

namespace cyveLix.ViewModel
{
   internal class AddPatientEdViewModel : NORVOTRO.Base.BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
   {
      #region Properties
      
      public Action<TopicRecord> CloseCallback { get; set; }

      /// <summary>
      /// Reads and writes Topic.CompLevel. With no Topic the getter yields null, and the setter
      /// does nothing, not even notify.
      /// </summary>
      public STRING_ID SelectedCompLevel
      {
         get
         {
            return Topic == null ? null : Topic.CompLevel;
         }

         set
         {
            if (Topic != null)
            {
               Topic.CompLevel = value;
               NotifyPropertyChanged("SelectedCompLevel");
            }
         }
      }

      #region Fields
      
      private STRING_ID _provider;
      private string _comment;
      private string _selectedTopic;
      private TopicRecord _topic = new TopicRecord();
      private string _compLevel;
      private string _selectedCompLevel;
      private bool _goalMet;
      private bool _group;
      private bool _individual;
      private bool _goalSet;
      private bool _goalNotMet;

      #endregion

      public AddPatientEdViewModel(AssociationRecord assoc)
      {
         // The description is upper-cased. IEN keeps the association's value ID, so later lookups
         // such as the outcome standard use it.
         Topic.Name                = assoc.Description.ToUpper();
         Topic.IEN                 = assoc.ValueID;
         Provider                  = new STRING_ID(VCInit.VCUser().Name, (long) VCInit.VCUser().Handle);
         // Setting Individual true writes Topic.Type "I", so a new record passes the save check's
         // type test without the user touching it.
         Individual                = true;
         STRING_ID good_comp_level = new STRING_ID("GOOD", 3);
         ObservableCollection<STRING_ID> coll = new ObservableCollection<STRING_ID>
            {
               new STRING_ID("POOR", 1),
               new STRING_ID("FAIR", 2),
               good_comp_level,
               new STRING_ID("GROUP - NO ASSESSMANT", 4),
               new STRING_ID("REFUSED", 5)
            };
         ComprehensionLevels = coll;
         // The default applies only when the topic holds no level, so a level already on the
         // record is kept. GOOD is the same instance placed in the list, so a selector bound to
         // ComprehensionLevels can find it even by reference.
         if (SelectedCompLevel == null) SelectedCompLevel = good_comp_level;
      }

      public STRING_ID Provider
      {
         get {return Topic.Provider;}
         set
         {
            Topic.Provider = value;
            NotifyPropertyChanged("Provider");
         }
      }

      public ObservableCollection<STRING_ID> ComprehensionLevels { get; private set; }

      #endregion

      #region Commands

      #region TopicRecord

      /// <summary>
      /// Replacing Topic swaps the record that every proxy property reads from. Only Topic raises a
      /// notification here, not Provider or SelectedCompLevel.
      /// </summary>
      public TopicRecord Topic
      {
         get { return _topic; }
         set
         {
            _topic = value;
            NotifyPropertyChanged("Topic");
         }
      }

      #region GoalMet

      public bool GoalMet
      {
         get { return _goalMet; }
         set
         {
            // Only a true value writes the goal code ("GM", "GNM" or "GS"). Clearing a flag keeps
            // Topic.Goal, so the last flag set true wins.
            if (value) Topic.Goal = "GM";
            _goalMet = value;
         }
      }

      #endregion

      #region GoalNotMet

      public bool GoalNotMet
      {
         get { return _goalNotMet; }
         set
         {
            if (value) Topic.Goal = "GNM";
            _goalNotMet = value;
         }
      }

      #endregion

      #region GoalSet

      public bool GoalSet
      {
         get { return _goalSet; }
         set
         {
            if (value) Topic.Goal = "GS";
            _goalSet = value;
         }
      }

      #endregion

      #region Individual

      public bool Individual
      {
         get { return _individual; }
         set
         {
            // As with the goal flags, only true writes: Individual stores "I" and Group stores
            // "G".
            if (value) Topic.Type = "I";
            _individual = value;
         }
      }

      #endregion

      #region Group

      public bool Group
      {
         get { return _group; }
         set
         {
            if (value) Topic.Type = "G";
            _group = value;
         }
      }

      #endregion

      #endregion
      #region ShowStandardCommand

      public System.Windows.Input.ICommand ShowStandardCommand
      {
         get
         {
            return GetCommand(
                              "ShowStandardCommand",
                              pr =>
                              {
                                 string answer;
                                 // The wait cursor covers only the repository call and is disposed
                                 // before the message appears, so the message is not shown under a
                                 // busy cursor.
                                 using (new BusyCursor(System.Windows.Input.Cursors.Wait))
                                    answer = Repository.SuperBillRepository.GetOutcomeStandard(Topic.IEN);
                                 ShowMessage(answer, "Standard");
                              },
                              param => Topic.Name != null);
         }
      }

      #endregion
      #region GetTopicCommand

      public System.Windows.Input.ICommand GetTopicCommand
      {
         get
         {
            return GetCommand(
                              "GetTopicCommand",
                              param =>
                              {
                                 throw new NotImplementedException("Topic Lookup has not been implemented for Patient Ed");
                              },
                              param => true);
         }
      }

      #endregion
      #region GetProviderCommand

      public System.Windows.Input.ICommand GetProviderCommand
      {
         get
         {
            return GetCommand(
                              "GetProviderCommand",
                              param =>
                              {
                                 STRING_ID selectedItem;
                                 // The command parameter is cast to string and used as the pick
                                 // list's initial search text, so a non-string parameter throws
                                 // here. Provider changes only when a pick was made.
                                 bool results = GetInputViewEventHandlers.ExecuteCommand(null,
                                                                                         "Provider",
                                                                                         GetInputViewEventHandlers.ProvidersDataHandler,
                                                                                         44,
                                                                                         (string) param,
                                                                                         out selectedItem);
                                 if (results)
                                    Provider = selectedItem;
                              },
                              param => true);
         }
      }

      #endregion
      #region Close & Save Commands

      public bool IsClosing { get; private set; }

      public System.Windows.Input.ICommand CloseCommand
      {
         get
         {
            return GetCommand
               (
                  "CloseCommand",
                  _ =>
                  {
                     // Only the close path sets IsClosing, so code reacting to the callback can
                     // tell a close from a save.
                     IsClosing = true;
                     if (CloseCallback != null)
                        CloseCallback(null);
                  },
                  _ => true
               );
         }
      }

      public System.Windows.Input.ICommand SaveCommand
      {
         get
         {
            return GetCommand
               (
                  "SaveCommand",
                  _ =>
                  {
                     if (CloseCallback != null)
                        CloseCallback(Topic);
                  },
                  _ =>
                  {
                     // Save needs a provider with a non-empty SIEN, a comprehension level, a
                     // non-empty type, and a Length that is either unset or from 1 to 999. Because
                     // && binds tighter than ||, a Length of 0 or 1000 disables save, while null
                     // enables it.
                     return Topic.Provider.SIEN != "" &&
                            SelectedCompLevel != null &&
                            Topic.Type != "" &&
                            (Topic.Length == null || Topic.Length > 0 && Topic.Length < 1000);
                  }
               );
         }
      }

      #endregion

      #endregion
   }
}
