/*
 * Holds the state of a dialog that replaces an instruction's text: the old text, the new text, the
 * record status and the entry date, each raising a change notification when set. New text can be
 * typed or built from a template. The template command opens a modal template dialog, and if that
 * dialog closes with a result, the filled-in lines are encoded into word-processing format and
 * stored as NewText. The owner supplies CloseCallback: the close command passes it null, and the
 * save command passes the new text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.Templates;
using NORVOTRO.Util;
using static NORVOTRO.Util.StringExtensions;
using NORVOTRO.View;

namespace NORVOTRO.ViewModel
{
    public class ReplaceInstructionViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty, so SaveCommand stays disabled until text is typed or a template fills it.
        /// </summary>
        private string _newText = "";
        private string _oldText = "";
        private string _recStatus = "";
        private DateTime _enteredDate;


        public double Left { get; set; }
        public double Top { get; set; }

        public string RecStatus
        {
            get
            {
                return _recStatus;
            }
            set
            {
                _recStatus = value;
                NotifyPropertyChanged("RecStatus");
            }
        }
        public DateTime EnteredDate
        {
            get { return _enteredDate; }
            set
            {
                _enteredDate = value;
                NotifyPropertyChanged("EnteredDate");
            }
        }

        public string NewText
        {
            get
            {
                return _newText;
            }
            set
            {
                _newText = value;
                NotifyPropertyChanged("NewText");
            }
        }

        public string OldText
        {
            get
            {
                return _oldText;
            }
            set
            {
                _oldText = value;
                NotifyPropertyChanged("OldText");
            }

        }

        public string CellName { get; set; }
        public bool ShowTemplate { get; set; }
        public ICommand TemplateSelectionCommand
        {
            get
            {
                return GetCommand("TemplateSelectionCommand",
                    cp =>
                    {
                        // The parameter is a caret-delimited string: the first piece is the
                        // template ID, and the second piece plus " Template" becomes the dialog
                        // title, so "12^Wound Care" gives the title "Wound Care Template".
                        String str = (string)cp;
                        TemplateViewModel vm = new TemplateViewModel
                        {
                            TemplateID = str.Piece("^", 1),
                            Title = str.Piece("^", 2) + " Template"
                        };
                        // If the view model has no template text, the command returns without
                        // building or showing a dialog.
                        if (vm.TemplateStr == "") return;
                        TemplateView dlg = new TemplateView();
                        vm.TView = dlg;
                        dlg.Context = vm;
                        // user may have to wait a few seconds for template to appear -- set cursor to indicate this
                        using (new BusyCursor(System.Windows.Input.Cursors.Wait))
                        {
                            // The template is built under the wait cursor because building it can
                            // take a few seconds.
                            vm.Template = new Template(vm.TemplateStr);
                            vm.Template.View = dlg;
                            vm.Template.FDialog = true;
                            vm.Template.FRealType = TemplateType.TtGroup;
                            // embed the Boilerplate in the Template
                            var s = vm.Template.Text;
                        }

                        // Runs when the template dialog finishes: the dialog is closed first, and
                        // a null result leaves NewText unchanged.
                        vm.CloseCallback = cr =>
                        {
                            dlg.Close();

                            if (cr != null)
                            {
                                // A copy of the boilerplate lines is handed to the view by
                                // reference, and the list it leaves behind is what gets encoded.
                                List<String> title = vm.Template.FBoilerplate.ToList();

                                // get the data.
                                vm.Template.View.GetText(ref title, true);

                                // WordProcessingField is used to encode the
                                // template data into the format for saving.
                                WordProcessingField wpData = new WordProcessingField();
                                NewText = "";
                                // Each line becomes one row, so the stored value keeps the
                                // template's line structure.
                                foreach (String s in title)
                                {
                                    wpData.AddRow(s);
                                }
                                NewText = (string)wpData.Value;
                                NotifyPropertyChanged("NewText");
                            }
                        };

                        // The dialog is modal, so this call returns only after the dialog is
                        // closed.
                        dlg.ShowDialog();
                    },
                    cp =>
                    {
                        return (true);
                    });
            }
        }

        public Action<string> CloseCallback { get; set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                cp =>
                {
                    // Passing null to the callback marks a cancel, while SaveCommand passes the
                    // new text instead.
                    IsClosing = true;
                    if (CloseCallback != null)
                        CloseCallback(null);
                },
                _ => true);
            }
        }
        public bool IsClosing { get; set; }
        public ICommand SaveCommand
        {
            get
            {
                // Save is enabled only while NewText has at least one character, and it does
                // nothing if no callback is set.
                return GetCommand("SaveCommand",
                _ =>
                {
                    if (CloseCallback != null)
                        CloseCallback(NewText);
                },
                _ => NewText.Length > 0);
            }
        }

    }
}
