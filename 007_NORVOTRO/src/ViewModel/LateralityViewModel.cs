/*
 * Collects one laterality choice from four buttons and returns it through CloseCallback. Each
 * choice command stores a fixed code string in Laterality. Save sends that string trimmed, and
 * Close sends null.
 */
using System;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;

namespace NORVOTRO.ViewModel 
{
    public class LateralityViewModel : BaseViewModel, ICloseCommandProvider
    {
        public LateralityViewModel() : base()
        {
            // Starts empty so Save stays disabled until a choice button has been pressed.
            Laterality = "";
        }

        public Action<string> CloseCallback { get; set; }
        public string Laterality { get; set; }

        public System.Windows.Input.ICommand LateralityLeftCommand
        {
            get
            {
                return GetCommand("LateralityLeftCommand",
                    cp =>
                    {
                        // Fixed pipe-separated code pair, passed on unchanged apart from trimming.
                        // The three sided choices share the part before the pipe and differ only
                        // after it.
                        Laterality = "272741003|7771000";
                    },
                    cp => true);
            }
        }

        public System.Windows.Input.ICommand LateralityRightCommand
        {
            get
            {
                return GetCommand("LateralityRightCommand",
                    cp =>
                    {
                        Laterality = "272741003|24028007";
                    },
                    cp => true);
            }
        }

        public System.Windows.Input.ICommand LateralityBilateralCommand
        {
            get
            {
                return GetCommand("LateralityBilateralCommand",
                    cp =>
                    {
                        Laterality = "272741003|51440002";
                    },
                    cp => true);
            }
        }

        public System.Windows.Input.ICommand LateralityUnspecifiedCommand
        {
            get
            {
                return GetCommand("LateralityUnspecifiedCommand",
                    cp =>
                    {
                        // A single space rather than an empty string: its length of 1 enables
                        // Save. Trim then turns it into "" in the callback, so "unspecified"
                        // arrives as an empty string while cancel arrives as null.
                        Laterality = " ";
                    },
                    cp => true);
            }
        }

        #region ICloseCommandProvider

        public bool IsClosing { get; private set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        IsClosing = true;
                        if (CloseCallback != null)
                            CloseCallback(null);
                    },
                    _ => true);
            }
        }

        #endregion ICloseCommandProvider

        #region ISaveCommandProvider

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                    _ =>
                    {
                        if (CloseCallback != null)
                        {
                            // Trimming matters only for the unspecified choice; the coded values
                            // contain no spaces.
                            CloseCallback(Laterality.Trim());
                        }
                    },
                    _ => Laterality.Length > 0);
            }
        }

        #endregion ISaveCommandProvider
    }
}
