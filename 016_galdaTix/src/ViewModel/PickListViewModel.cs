using System;
using System.Windows.Input;
using TorneRex.Interface.ViewModel;

namespace galdaTix.ViewModel
{
    /// <summary>
    /// Save and Close run the same callback with no argument, so the callback itself cannot tell
    /// which was chosen.
    /// </summary>
    public class PickListViewModel<T> : BaseListViewModel<PickListItemViewModel<T>>, ICloseCommandProvider
    {
		public Action CloseCallback { get; set; }

		public ICommand CloseCommand
		{
			get
			{
				return GetCommand("CloseCommand",
				                  _ =>
				                  	{
				                  		if (CloseCallback != null)
				                  		{
				                  			CloseCallback();
				                  		}
				                  	},
				                  _ => true);
			}
		}
		public ICommand SaveCommand
    	{
    		get
    		{
    			return GetCommand("SaveCommand",
    			                  _ =>
    			                  	{
										if (CloseCallback != null)
										{
											CloseCallback();
										}
    			                  	},
								  _ => true);
    		}
		}
    }
}
