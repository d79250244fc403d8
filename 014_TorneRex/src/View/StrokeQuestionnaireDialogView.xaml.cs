/*
 * Window listing score questions: assigning the write-only Questions property hands the list
 * straight to the list control as its items, and the Close button closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TorneRex.Model;

namespace TorneRex.View
{
  /// <summary>
  /// Interaction logic for StrokeQuestionnaireDialogView.xaml
  /// </summary>
  public partial class StrokeQuestionnaireDialogView : Window
  {
    public StrokeQuestionnaireDialogView()
    {
      InitializeComponent();
    }

    public IList<ScoreQuestion> Questions { set { QuestionsList.ItemsSource = value; } }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
}
}
