/*
 * View model for the template entry dialog, whose content is a WinForms panel hosted in TView.
 * Assigning TemplateID looks the id up in TemplateRepo, then either stores the template string or
 * reports the template as missing. FontSizeSelectorValue pushes a new size down through the
 * panel's whole control tree. PreviewCommand renders the template into a TemplatePreViewModel
 * shown as a modal dialog. Save passes Template to CloseCallback without asking, while Close asks
 * for confirmation first and then passes null.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View;
using System.Collections.Generic;
using NORVOTRO.Templates;
using System.Windows.Input;
using System.Reflection;

namespace NORVOTRO.ViewModel
{
    public class TemplateViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public Action<Template> CloseCallback { get; set; }

        public Template Template { get; set; }

        /// <summary>
        /// Must be set before FontSizeSelectorValue is read, because the getter can fall back to
        /// TView.MainPanel.
        /// </summary>
        public TemplateView TView { get; set; }

        public string TemplateStr { get; set; }

        #region TemplateId

        private string _templateID;

        public string TemplateID
        {
            get { return _templateID; }
            set
            {
                // The id and name are both taken from the assigned value with Piece, at positions
                // 1 and 2 of "^".
                string templateID = value.Piece("^", 1), templateName = value.Piece("^", 2);


                string templateStr = NORVOTRO.Model.Repository.TemplateRepo.TemplateIDInfo(templateID);
                // An empty string from TemplateIDInfo means the id was not found. TemplateStr is
                // then cleared and a message shown, and the early return leaves _templateID at its
                // earlier value.
                if (templateStr == "")
                {
                    TemplateStr = "";
                    ShowMessage("Template: " + templateName + "  Template ID (" + templateID + ") does not exist!\r\n\r\nThe templates must reside in the SHARED TEMPLATES folder.\r\n\r\n    FENBEBEX IPL CARE TEMPLATE   List of TIU Termplates for IPL Care Notes\r\n    FENBEBEX IPL GOAL TEMPLATE   List of TIU Termplates for IPL Goal Notes\r\n    FENBEBEX IPL VISIT TEMPLATE   List of TIU Termplates for IPL Visit Notes", "Missing Template " + templateID);
                    return;
                }
                else
                    TemplateStr = templateStr;



                // Only the id piece is stored, so reading TemplateID back does not return the full
                // assigned value.
                _templateID = templateID;
            }
        }

        #endregion

        #region AllButtonVisible

        private bool _allButtonVisible;

        /// <summary>
        /// Sets and gets the AllButtonVisible property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public bool AllButtonVisible
        {
            get
            {
                return _allButtonVisible;
            }

            set
            {
                _allButtonVisible = value;
                NotifyPropertyChanged("AllButtonVisible");
            }
        }
        #endregion AllButtonVisible
        #region NoneButtonVisible

        private bool _noneButtonVisible;

        /// <summary>
        /// Sets and gets the NoneButtonVisible property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public bool NoneButtonVisible
        {
            get
            {
                return _noneButtonVisible;
            }

            set
            {
                _noneButtonVisible = value;
                NotifyPropertyChanged("NoneButtonVisible");
            }
        }
        #endregion NoneButtonVisible

        #region FontSize

        private float _fontSizeSelectorValue;

        public float FontSizeSelectorValue
        {
            get {
                // A stored size of 5 or less, including the initial 0, counts as unset and is
                // replaced by the panel's current font size, so the first read reflects the panel.
                if (_fontSizeSelectorValue <= 5)
                    _fontSizeSelectorValue = TView.MainPanel.Font.Size;
                return _fontSizeSelectorValue; 
            }
            set
            {

                _fontSizeSelectorValue = value;

                if (TView != null)
                {
                    var dspPanel = TView.MainPanel;
                    // Layout is suspended while every control's font changes so the panel is not
                    // laid out again after each change. ResumeLayout(false) comes after the try,
                    // so it runs even when a step throws.
                    dspPanel.SuspendLayout();

                    try
                    {
                        var fontFamily = dspPanel.Font.FontFamily;
                        // Builds a new Font that keeps the panel's family and changes only the
                        // size.
                        dspPanel.Font = new Font(fontFamily, Convert.ToSingle(_fontSizeSelectorValue));
                        // A breadth-first walk that starts from the panel's first child. Each
                        // control dequeued adds its children to the queue and then takes the
                        // panel's font, so every descendant of that child is reached. A panel with
                        // no child controls throws here, and the catch below reports it.
                        var itemsQueue = new Queue<Control>();
                        itemsQueue.Enqueue(dspPanel.Controls[0]);
                        while (itemsQueue.Count > 0)
                        {
                            Control qitem = itemsQueue.Dequeue();

                            foreach (Control control in qitem.Controls)
                                itemsQueue.Enqueue(control);

                            qitem.Font = dspPanel.Font;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(@"FontSize change " + ex.Message, @"Change Font Size Error");
                    }

                    dspPanel.ResumeLayout(false);

                    // Asks the WPF view to redraw after the hosted controls change size.
                    TView.InvalidateVisual();
                }
                
                // Raised even when TView is null, so bindings still see the stored value.
                NotifyPropertyChanged("FontSizeSelectorValue");
            }
        }

        #endregion FontSizePicker

        #region FontFamily

        private FontFamily _fontFamily;

        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set
            {
                _fontFamily = value;
                NotifyPropertyChanged("FontFamily");
            }
        }

        #endregion FontFamily

        #region PreviewCommand

        public ICommand PreviewCommand
        {
            get
            {
                return GetCommand("PreviewCommand",
                                 o =>
                                 {
                                     // The preview receives the same Template object, not a copy,
                                     // so its Save would hand back this instance.
                                     var vm = new TemplatePreViewModel
                                     {
                                         Title = "Preview Template",
                                         Template = Template
                                     };
                                     var dlg = new TemplatePreView();
                                     using (new BusyCursor(System.Windows.Input.Cursors.Wait))
                                     {
                                         var templateText = (Template.FBoilerplate.ToList());
                                         // The boilerplate list is passed by ref to the template's
                                         // view, together with true, and the strings that come
                                         // back are joined in order with no separator.
                                         Template.View.GetText(ref templateText, true);
                                         foreach (var text in templateText)
                                         {
                                             vm.TemplateText += text;
                                         }
                                     }
                                     dlg.Context = vm;
                                     // The preview's callback only closes its own dialog; nothing
                                     // it returns is used here.
                                     vm.CloseCallback = (pr) => dlg.Close();
                                     dlg.ShowDialog();
                                 },
                                 o => true);
            }
        }
        #endregion PreviewCommand
        #region NoneButtonCommand

        public ICommand NoneButtonCommand
        {
            get
            {
                return GetCommand("NoneButtonCommand",
                                 delegate
                                 {
                                     try
                                     {
                                        
                                         AllNoneInProcess = true;
                                         AllNoneInProcess = false;
                                         return;
                                     }
                                     catch (Exception ex)
                                     {
                                         System.Windows.Forms.MessageBox.Show(ex.Message, "NoneButtonCommand failed");
                                     }
                                 },
                                 delegate { return true; });
            }
        }
        #endregion NoneButtonCommand

        public bool AllNoneInProcess { get; set; }

        #region AllButtonCommand

        public ICommand AllButtonCommand
        {
            get
            {
                return GetCommand("AllButtonCommand",
                                 delegate
                                 {
                                     try
                                     {
                                         AllNoneInProcess = true;
                                         AllNoneInProcess = false;
                                         return;
                                     }
                                     catch (Exception ex)
                                     {
                                         System.Windows.Forms.MessageBox.Show(ex.Message, "AllButtonCommand failed");
                                     }
                                 },
                                 delegate { return true; });
            }

        }
        #endregion AllButtonCommand

        #region ISaveCommandProvider Members

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                 o =>
                                 {
                                     // Only a Yes answer marks the view model as closing and
                                     // reports null. No leaves the dialog open with its data
                                     // intact.
                                     if (System.Windows.Forms.MessageBox.Show(
                                         "If you cancel the dialog now, any entered data will be discarded." +
                                         "  Are you certain you wish to do this?"
                                         , "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                         {
                                             IsClosing = true;
                                             if (CloseCallback != null)
                                                 CloseCallback(null);
                                         }
                                 },
                                 o => true);
            }
        }

        #region ISaveCommandProvider Members

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                                 o =>
                                 {
                                     // Hands back the Template instance with no confirmation,
                                     // unlike Close.
                                     if (CloseCallback != null)
                                         CloseCallback(Template);
                                 },
                                 o => true);
            }
        }

        #endregion


        #endregion
    }
}
