/*
 * Holds the text of a confirmation dialog (message, item description and an optional comment) and
 * reports the answer through CloseCallback. The save command sends true and the close command
 * sends false. Each property raises a change notification on set so a bound view refreshes, and
 * both commands are always enabled.
 */
using System;
using cyveLix.Interface.ViewModel;

namespace cyveLix.ViewModel
{
   public class ConfirmDialogViewModel : Base.BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
   {
      #region Properties
      
      public Action<bool> CloseCallback { get; set; }

      public string Message
      {
         get {return _message;}
         set
         {
            _message = value;
            NotifyPropertyChanged("Message");
         }
      }


      public string ItemDesc
      {
         get {return _itemDesc;}
         set
         {
            _itemDesc = value;
            NotifyPropertyChanged("ItemDesc");
         }
      }

      public string Comment
      {
         get {return _comment;}
         set
         {
            _comment = value;
            NotifyPropertyChanged("Comment");
         }
      }

      public bool GetComment
      {
         get {return _getComment;}
         set
         {
            _getComment = value;
            NotifyPropertyChanged("GetComment");
         }
      }

      #endregion

      #region Fields
      
      private string _message;
      private string _itemDesc;
      private string _comment;
      private bool _getComment;

      #endregion

      #region ICloseCommandProvider Members

      /// <summary>
      /// Set only by the close path, so after the callback it tells a cancel apart from a confirm.
      /// </summary>
      public bool IsClosing {get; private set;}


      public System.Windows.Input.ICommand CloseCommand
      {
         get
         {
            return GetCommand
               (
                  "CloseCommand",
                  _ =>
                  {
                     // Marked before the callback, so anything reading IsClosing during the
                     // callback already sees true.
                     IsClosing = true;
                     if (CloseCallback != null)
                        CloseCallback(false);
                  },
                  _ => true
               );
         }
      }

      #endregion
      
      #region ISaveCommandProvider Members

      public System.Windows.Input.ICommand SaveCommand
      {
         get
         {
            return GetCommand
               (
                  "SaveCommand",
                  _ =>
                  {
                     // True means the user confirmed; Comment holds whatever text the view bound
                     // to it.
                     if (CloseCallback != null)
                        CloseCallback(true);
                  },
                  _ => true
               );
         }
      }

      #endregion
   }
}
