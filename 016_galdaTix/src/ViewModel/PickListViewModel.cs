using System;
using System.Windows.Input;
using TorneRex.Interface.ViewModel;

namespace galdaTix.ViewModel
{
    /// <summary>
    /// Save and Close run the same callback: Close passes false and Save true, so the caller
    /// applies the ticks on Save only.
    /// </summary>
    public class PickListViewModel<T> : BaseListViewModel<PickListItemViewModel<T>>, ICloseCommandProvider
    {
		public Action<bool> CloseCallback { get; set; }

		public ICommand CloseCommand
		{
			get
			{
				return GetCommand("CloseCommand",
				                  _ =>
				                  	{
				                  		if (CloseCallback != null)
				                  		{
				                  			CloseCallback(false);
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
											CloseCallback(true);
										}
    			                  	},
								  _ => true);
    		}
		}
    }
}
