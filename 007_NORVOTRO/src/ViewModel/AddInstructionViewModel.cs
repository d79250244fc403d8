/*
 * Backs a dialog where the user types instruction text or builds it from a template. The template
 * command opens a nested template dialog. When that dialog returns a result, the command joins the
 * template's boilerplate lines through a word-processing field, and the joined value replaces
 * InstructionText. Close sends null through CloseCallback and Save sends the current text, so the
 * caller tells a cancel from a save by null.
 */
using System;
using System.Windows.Input;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Util;
using NORVOTRO.View;
using NORVOTRO.Templates;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel
{
    public class AddInstructionViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {

        /// <summary>
        /// Window position for the view to bind to; nothing in this class reads Left or Top.
        /// </summary>
        public Double Left { get; set; }
        public Double Top { get; set; }

        private string _instructionText = "";
        public string InstructionText 
        {
            get
            {
                return _instructionText;
            }

            set
            {
                // Trimmed on every write, so whitespace-only input becomes empty and keeps Save
                // disabled, e.g. "  take daily " is stored as "take daily". A null value throws
                // here.
                _instructionText = value.Trim();
                NotifyPropertyChanged("InstructionText");
            }
        }

        public string CellName { get; set; }

        /// <summary>
        /// Hides the template picker for the cell names ProviderText and OBNote; any other name,
        /// null included, shows it.
        /// </summary>
        public bool ShowTemplate
        {
            get
            {
                return CellName != "ProviderText" && CellName != "OBNote";
            }
        } 

        public ICommand TemplateSelectionCommand
        {
            get
            {
                return GetCommand("TemplateSelectionCommand",

                    cp =>
                    {
                        // The parameter is cast to string, so a non-string parameter throws. Its
                        // caret-separated pieces 1 and 2 supply the template ID and the title
                        // prefix.
                        var box = (string)cp;

                        var vm = new TemplateViewModel
                        {
                            Title = box.Piece("^", 2) + " Template",
                            TemplateID = box.Piece("^", 1)
                        };
                        // An empty TemplateStr ends the command before any dialog is built, so
                        // InstructionText is left unchanged.
                        if (vm.TemplateStr == "")
                            return;

                        var dlg = new TemplateView();
                        vm.TView = dlg;
                        dlg.Context = vm;
                        // The wait cursor covers building the Template and reading its Text. It is
                        // disposed at the end of the using block, before the modal dialog opens.
                        using (new BusyCursor(Cursors.Wait))
                        {
                            vm.Template = new Template(vm.TemplateStr)
                            {
                                View = dlg,
                                FDialog = true,
                                FRealType = TemplateType.TtGroup
                            };
                            var templateText = vm.Template.Text;
                        }

                        // Assigned before ShowDialog so the template dialog can report back. A
                        // null result only closes the dialog and leaves InstructionText as it was.
                        vm.CloseCallback = tp =>
                        {
                            dlg.Close();
                            if (tp != null)
                            {
                                var bp = vm.Template.FBoilerplate.ToList();
                                // GetText fills the boilerplate copy in place through ref. Each
                                // line then becomes a row of the word-processing field, and the
                                // field's combined value is the new text.
                                vm.Template.View.GetText(ref bp, true);
                                var wp = new WordProcessingField();
                                InstructionText = "";
                                foreach (var line in bp)
                                {
                                    wp.AddRow(line);
                                }

                                InstructionText = wp.Value;
                            }
                        };
                        // Modal, so the command returns only after the template dialog has closed
                        // and the callback has run.
                        dlg.ShowDialog();
                    },
                    cp => true);
            }
        }

        public Action<string> CloseCallback { get; set; }

        #region ICloseCommandProvider

        public bool IsClosing { get; set; }
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                    _ =>
                    {
                        // Flags the close before calling back; if CloseCallback is unset, only the
                        // flag changes.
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
                    parameter =>
                    {
                        // Save also needs a non-null command parameter; without one a click does
                        // nothing even when the text is non-empty.
                        if (parameter != null)
                        {
                            if (CloseCallback != null)
                            {
                                CloseCallback(InstructionText);
                            }
                        }
                    },
                    parameter => InstructionText.Length > 0);
            }
        }
        #endregion ISaveCommandProvider
    }
}
