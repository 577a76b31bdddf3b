/*
 * Shows a survey's main question with its choices, keeps submit disabled and dimmed until a choice
 * is checked, then closes and opens the sub-question popup for that choice's id.
 */
using CommunityToolkit.Maui.Views;
using DormeDex.Models;
using DormeDex.Views;

namespace DormeDex.Views;

public partial class SurveyMainQuestionPopup : Popup
{
    public int SelectedChoiceId { get; set; }

    public SurveyMainQuestionPopup(SurveyQuestion mainQuestions)
    {
        InitializeComponent();

        mainQstn.Text = mainQuestions.questionValue;
        mainQuestion.ItemsSource = mainQuestions.choiceList;
        submitBtn.IsEnabled = false;
        submitBtn.Opacity = 0.7;
    }

    private void MainQstn_Clicked(object sender, EventArgs e)
    {
        if (SelectedChoiceId > 0)
        {
            this.CloseAsync();
            SurveySubQuestionPopup popup = new SurveySubQuestionPopup(SelectedChoiceId);
            Application.Current.MainPage.ShowPopup(popup);
        }
    }

    private void MainQstn_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        RadioButton? radioButton = sender as RadioButton;
        // Unchecking the previously chosen button also raises this event with e.Value false, and
        // that call is skipped.
        if (radioButton != null && e.Value)
        {
            // ClassId must hold the choice id as digits; a null ClassId gives 0.
            SelectedChoiceId = Convert.ToInt32(radioButton.ClassId);
            submitBtn.Opacity = 1;
            submitBtn.IsEnabled = true;
        }
    }
}
