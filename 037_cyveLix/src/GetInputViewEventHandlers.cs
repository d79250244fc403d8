/*
 * Opens a modal, paged pick-list dialog and returns the item the user chose, and supplies five
 * paging callbacks that fill such lists from the repository. ExecuteCommand wraps a
 * caller-supplied NeedDataHandler in a retriever, a page cache and a paged list view, gives that
 * to the dialog and its view model, and then blocks in ShowDialog until the dialog closes. Each
 * data handler passes one page request's start point, direction and row limit to a repository
 * lookup and returns the rows unchanged, so any of them can be passed in as the handler.
 */
using System.Collections.Generic;
using System.Windows;
using PagedDataHandler;
using cyveLix.Model;
using cyveLix.Repository;
using cyveLix.View;
using cyveLix.ViewModel;
using GetInputViewModel = NORVOTRO.ViewModel.PickList.GetInputViewModel;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix
{
   public static class GetInputViewEventHandlers
   {
      #region ExecuteCommand

      /// <summary>
      /// Returns true and sets selectedItem only when the view model's close callback receives a
      /// non-null item. A cancel (callback with null) or any other way of closing leaves the result
      /// false and selectedItem null. itemsPerPage sizes both the cache and the list view, and
      /// searchValue seeds the dialog's search text.
      /// </summary>
      public static bool ExecuteCommand(Window owner,
                                        string itemName,
                                        NeedDataHandler needDataHandler,
                                        int itemsPerPage,
                                        string searchValue,
                                        out StringId selectedItem)
      {
         bool results = false;
         selectedItem = null;
         // These locals are captured by the close callback: the lambda writes them while
         // ShowDialog is blocking, and they are read after it returns.
         StringId returnedItem = null;
         IDataPageRetriever dataRetriever = new StringIdDataRetriever(needDataHandler, false);
         var cache       = new Cache(dataRetriever, itemsPerPage);
         var pagedCache  = new PagedDataHandlerListView(cache, itemsPerPage);
         var dlg         = new GetInputView(owner, pagedCache);
         var vm          = new GetInputViewModel("Select a " + itemName, pagedCache, searchValue) {
                           CloseCallback = mgr =>
                                           {
                                              // Closing here ends ShowDialog. A null item means
                                              // the user backed out, so results stays false.
                                              dlg.Close();
                                              if (mgr != null)
                                              {
                                                 returnedItem = mgr;
                                                 results = true;
                                              } } };
         
         dlg.DataContext = vm;
         
         dlg.ShowDialog();

         #region Return results

         // selectedItem is copied from returnedItem only on success, so a cancelled dialog always
         // yields null.
         if (results)
            selectedItem = returnedItem;

         #endregion

         return results;
      }

      #endregion

      #region Data Handling Methods

      /// <summary>
      /// Provides paging functionality to UI controls that present
      /// lists of clinical stops
      /// </summary>
      public static List<StringId> ClinicalStopsDataHandler(object sender, NeedDataEventArgs eventArgs)
      {
         // Direction is cast to its integer value because the repository takes it as an int.
         List<StringId> matchingItems = SuperBillRepository.GetClinicStops(eventArgs.StartFrom,
                                                                           (int) eventArgs.Direction,
                                                                           eventArgs.MaxRows);
         return matchingItems;
      }

      /// <summary>
      /// Provides paging functionality to UI controls that present
      /// lists of hospital locations
      /// </summary>
      public static List<StringId> HospitalLocationsDataHandler(object sender, NeedDataEventArgs eventArgs)
      {
         List<StringId> matchingItems = SuperBillRepository.GetHospitalLocations(eventArgs.StartFrom,
                                                                                 (int) eventArgs.Direction,
                                                                                 eventArgs.MaxRows);
         return matchingItems;
      }

      public static List<StringId> ManagersDataHandler(object sender, NeedDataEventArgs eventArgs)
      {
         return SuperBillRepository.GetManagers(eventArgs.StartFrom, (int) eventArgs.Direction, eventArgs.MaxRows);
      }

      public static List<StringId> ProvidersDataHandler(object sender, NeedDataEventArgs eventArgs)
      {
         return SuperBillRepository.GetProviders(eventArgs.StartFrom, (int) eventArgs.Direction, eventArgs.MaxRows);
      }

      public static List<StringId> ProviderClassesDataHandler(object sender, NeedDataEventArgs eventArgs)
      {
         return SuperBillRepository.GetProviderClasses(eventArgs.StartFrom,
                                                       (int) eventArgs.Direction,
                                                       eventArgs.MaxRows);
      }

      #endregion
   }
}
