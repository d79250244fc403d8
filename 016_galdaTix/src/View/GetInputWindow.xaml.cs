/*
 * Code-behind for the input window: it binds to the shared GetInputViewModel and stays subscribed
 * to the NeedData event of whichever view model is current.
 */
using System.Windows;
using galdaTix.View;
using galdaTix.ViewModel;
using PagedDataHandler;

namespace galdaTix.View
{
    public partial class GetInputWindow
    {
        public GetInputWindow()
        {
            this.InitializeComponent();
            // Subscribed before DataContext is set so the handler also runs for the initial model,
            // setting the title and hooking NeedData.
            this.DataContextChanged += OnDataContextChanged;
            this.DataContext = GetInputViewModel.Get();
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var oldModel = args.OldValue as GetInputViewModel;
            var newModel = args.NewValue as GetInputViewModel;

            if (oldModel != null)
            {
				oldModel.PagedDataHandler.NeedData -= NeedData;
            }

            if (newModel != null)
            {
                this.Title = newModel.Title;
				newModel.PagedDataHandler.NeedData += NeedData;

                this.Items.FocusSelected();
            }
        }
		private void NeedData(object sender, NeedDataEventArgs args)
		{
			var model = this.DataContext as GetInputViewModel;
			if (model == null) return;

			// Answering a data request only resets NextOpenType to None.
			model.PagedDataHandler.NextOpenType = RetrieveOpenType.None;
		}
    }
}
