/*
 * View model for a template preview dialog. It holds the rendered text plus a font size and family
 * for binding, and on Save passes its Template back through CloseCallback, or null on Close.
 * CloseCallback and Template have private getters, so the code that opens the dialog supplies them
 * and only the commands here read them.
 */
using System;
using System.Drawing;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Templates;

namespace NORVOTRO.ViewModel
{
    public class TemplatePreViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public Action<Template> CloseCallback { private get; set; }
        public Template Template { private get; set; }


        #region FontSize

        private float _fontSize;

        public float FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        private float _fontSizeSelectorValue;

        public float FontSizeSelectorValue
        {
            get { return _fontSizeSelectorValue; }
            set
            {
                _fontSizeSelectorValue = value;
                // Setting the selector also sets FontSize, so both values stay equal and both
                // raise notifications. Setting FontSize on its own does not update the selector.
                FontSize = _fontSizeSelectorValue;
                NotifyPropertyChanged("FontSizeSelectorValue");
            }
        }

        private System.Drawing.FontFamily _fontFamily;

        public System.Drawing.FontFamily FontFamily
        {
            get { return _fontFamily; }
            set
            {
                _fontFamily = value;
                NotifyPropertyChanged("FontFamily");
            }
        }

        #endregion FontSizePicker


        /// <summary>
        /// Raises no change notification, so a value assigned after the view has read it is not
        /// shown.
        /// </summary>
        public string TemplateText { get; set; }

        public TemplatePreViewModel()
        {
            // Goes through the selector so that FontSize also starts at 12.
            FontSizeSelectorValue = 12;
        }

        public bool IsClosing { get; private set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                 o =>
                                 {
                                     IsClosing = true;
                                     if (CloseCallback != null)
                                         CloseCallback(null);
                                 },
                                 o => true);
            }
        }

        #region ISaveCommandProvider Members

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                                 o =>
                                 {
                                     if (CloseCallback != null)
                                         CloseCallback(Template);
                                 },
                                 o => true);
            }
        }

        #endregion
    }
}
