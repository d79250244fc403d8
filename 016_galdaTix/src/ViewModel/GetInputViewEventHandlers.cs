/*
 * Shows a modal paged pick list and returns the item the user chose. ExecuteCommand chains a data
 * retriever, a Cache and a list-view handler into the dialog and its view model, then waits on the
 * dialog. ProvidersDataHandler is one data source for that chain and fetches providers from the
 * repository.
 */
using System.Collections.Generic;
using System.Windows;
using galdaTix.Model;
using galdaTix.View;
using galdaTix.Model.Repository;
using PagedDataHandler;

namespace galdaTix.ViewModel
{
    public static class GetInputViewEventHandlers
    {
        public static bool ExecuteCommand(Window owner, string itemName, NeedDataHandler needDataHandler, int itemsPerPage, string searchValue, out StringId selectedItem)
        {
            var results = false;
            selectedItem = null;
            StringId returnedItem = null;

            var dataRetriever = new StringIdDataRetriever(needDataHandler, false);
            var cache = new Cache(dataRetriever, itemsPerPage);
            var listViewHandler = new ListViewPagedDataHandlerClass(cache, itemsPerPage);

            var v = new GetInputView(owner, listViewHandler);

            var vm = new GetInputViewModel("Select a " + itemName, listViewHandler, searchValue) {CloseCallback = (mgr) =>
            {
                v.Close();
                // A null item means the dialog closed with no choice, so results stays false.
                if (mgr == null) return;
                returnedItem = mgr;
                results = true;
            }};
            v.DataContext = vm;
            // This call blocks until the callback closes the view, so results and returnedItem are
            // final after it returns.
            v.ShowDialog();

            if (results) selectedItem = returnedItem;
            return results;
        }

        public static IList<StringId> ProvidersDataHandler(object sender, NeedDataEventArgs eventArgs)
        {
            return PickListItemRepository.GetProviders(eventArgs.StartFrom, (int)eventArgs.Direction, eventArgs.MaxRows);
        }
    }
}
