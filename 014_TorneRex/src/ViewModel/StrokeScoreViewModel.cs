/*
 * Backs a stroke-score dialog through two commands that both report back through CloseCallback.
 * Close passes null, and Save passes the edited StrokeScaleRecord.
 */
using NORVOTRO.Base;
using TorneRex.Interface.ViewModel;
using TorneRex.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TorneRex.ViewModel
{
    public class StrokeScoreViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public Action<StrokeScaleRecord> CloseCallback { get; set; }
        public StrokeScaleRecord StrokeScaleRecord { get; set; }
        public bool good;
        public bool IsClosing { get; private set; }

        public StrokeScoreViewModel()
        {
            this.good = true;
        }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                  {
                      if (CloseCallback != null)
                      {
                          CloseCallback(null);
                      }
                  },
                  _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Save can run only when every response has an answer and any answer scored "UN"
                // also has a non-empty comment. For example, one "UN" answer with an empty comment
                // disables Save. A null StrokeScaleRecord makes this check throw.
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback != null)
                    {
                        CloseCallback(StrokeScaleRecord);
                    }
                },
                _ => !StrokeScaleRecord.Responses.Any(
                    r => r.Answer == null
                        || (r.Answer.Score == "UN" && String.IsNullOrEmpty(r.AnswerComments))
                    ));
            }
        }
    }
}
