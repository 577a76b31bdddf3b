/*
 * Shows the sub-questions for one chosen survey choice, takes one radio-button answer per question
 * and submits them. The constructor disables the submit button and starts SetUIComponents, which
 * fetches the sub-questions, flattens their choices and regroups them by question text into
 * QuestionList for the `queslist` view. RadioButton_CheckedChanged keeps SelectedChoiceList at one
 * choice per questionId and enables submit once its count reaches TotalChoiceListCount.
 * SurveySubmit_Clicked checks that count again, builds the request from AppConstants and the
 * selected choices, and closes the popup when the service reports success.
 */
using CommunityToolkit.Maui.Views;
using System.Net.Http;
using System.Text.Json;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
namespace DormeDex.Views;

public partial class SurveySubQuestionPopup : Popup
{
    public List<SurveyQuestionList>? QuestionList { get; set; }
    /// <summary>
    /// Holds the number of question groups, not the number of choices, because each group needs
    /// exactly one answer.
    /// </summary>
    public int TotalChoiceListCount { get; set; }
    /// <summary>
    /// Stores the bound ChoiceList objects themselves, at most one per questionId, so submission
    /// can read both questionId and choiceId from each entry.
    /// </summary>
    public List<ChoiceList>? SelectedChoiceList { get; set; }
    public SurveySubQuestionPopup(int selectedChoiceId)
    {
        InitializeComponent();
        QuestionList = new List<SurveyQuestionList>();
        SelectedChoiceList = new List<ChoiceList>();
        submitBtn.IsEnabled = false;
        submitBtn.Opacity = 0.7;       
        // SetUIComponents is async void, so the constructor returns before the data arrives and
        // the list stays empty until then.
        SetUIComponents(selectedChoiceId);
    }

    private async void SetUIComponents(int SelectedChoiceId)
    {
        // Only an OK status with content is handled; any other response leaves the popup empty
        // with no message.
        var serviceResponse = await App.loginService.GetSurveySubQuestion(SelectedChoiceId,AppConstants.LanguageId);
        if (serviceResponse != null && serviceResponse.StatusCode == System.Net.HttpStatusCode.OK && serviceResponse.Content != null)
        {
            SurveySubQuestionResponse surveySubQuestion = JsonSerializer.Deserialize<SurveySubQuestionResponse>(serviceResponse.Content)!;
            List<ChoiceList> choiceLists = new List<ChoiceList>();
            // When the success flag is false, the same content is read again as an
            // ErrorMessageResponse and its error is shown in a toast.
            if (surveySubQuestion!.success)
            {
                if (surveySubQuestion!.values != null && surveySubQuestion!.values.questionList.Count > 0)
                {
                    foreach (var item in surveySubQuestion!.values!.questionList)
                    {
                        foreach (var choice in item.choiceList)
                        {
                            // Copies the parent question's id and text onto each choice, so
                            // grouping, the radio handler and submission can identify the question
                            // from the choice alone.
                            choice.questionId = item.questionId;
                            choice.questionValue = item.questionValue;
                            choiceLists.Add(choice);
                        }
                    }
                    // Groups by questionValue, the question text, so questions with identical text
                    // share one group. Example: two questions with 3 and 2 choices give 5
                    // flattened choices, 2 groups and a TotalChoiceListCount of 2.
                    QuestionList = choiceLists.GroupBy(g => g.questionValue).Select(g => new SurveyQuestionList(g.Key, g.ToList<ChoiceList>())).ToList();
                    queslist.ItemsSource = QuestionList;
                    TotalChoiceListCount = QuestionList.Count;
                }
            }
            else
            {
                ErrorMessageResponse res = JsonSerializer.Deserialize<ErrorMessageResponse>(serviceResponse.Content)!;
                DependencyService.Get<IToast>().ShowToastMsg(res.error!);
                return;
            }
        }
    }

    private async void SurveySubmit_Clicked(object sender, EventArgs e)
    {
        // Every group must have an answer. Otherwise a toast asks the user to answer and nothing
        // is sent.
        if (SelectedChoiceList!.Count == TotalChoiceListCount)
        {
            List<AnsweredChoiceList> answeredChoiceLists = new List<AnsweredChoiceList>();            
            foreach (var item in SelectedChoiceList)
            {
                var answeredQuestionList = new AnsweredChoiceList();
                answeredQuestionList.questionId = item.questionId;
                answeredQuestionList.choiceId = item.choiceId;
                answeredChoiceLists.Add(answeredQuestionList);
            }
            SubmitSurveyRequest submitSurveyRequest = new SubmitSurveyRequest();
            submitSurveyRequest.paxtoken = AppConstants.Profile!.values.paxtoken;
            // The program code is lowercased, and the language and survey ids are sent as strings.
            submitSurveyRequest.programcode = AppConstants.Profile.values.programcode.ToLower();
            submitSurveyRequest.questionChoiceList = answeredChoiceLists;
            submitSurveyRequest.languageId = Convert.ToString(AppConstants.LanguageId);
            submitSurveyRequest.surveyId = Convert.ToString(AppConstants.SurveyId);

            var serviceResponse = await App.loginService.SubmitSurvey(submitSurveyRequest);
            // A non-OK or empty response ends the handler silently, leaving the popup open.
            if (serviceResponse != null && serviceResponse.StatusCode == System.Net.HttpStatusCode.OK && serviceResponse.Content != null)
            {
                SurveySubmissionResult surveySubmit = JsonSerializer.Deserialize<SurveySubmissionResult>(serviceResponse.Content)!;
                if (surveySubmit!.success)
                {
                    // The popup closes before the toast shows the success text from `values`.
                    this.Close();
                    DependencyService.Get<IToast>().ShowToastMsg(surveySubmit!.values!);
                }
                else
                {
                    ErrorMessageResponse res = JsonSerializer.Deserialize<ErrorMessageResponse>(serviceResponse.Content)!;
                    DependencyService.Get<IToast>().ShowToastMsg(res.error!);
                    return;
                }
            }
        }
        else
        {
            DependencyService.Get<IToast>().ShowToastMsg(DormeDex.Resources.String.AppResources.SurveySubQuestionPopupToastPleaseanswer);
            return;
        }
    }
    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        try
        {
            var grid = sender as Grid;
            var choice = grid!.BindingContext as ChoiceList;
            var questionList = ((grid!.Parent as Controls.Repeater)!.Parent as Grid)!.BindingContext as SurveyQuestionList;                       
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// Fires for both the checked and the unchecked button of a group, so a switch raises it twice.
    /// The unchecked call returns early, so only the newly checked choice is stored.
    /// </summary>
    private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Any exception, such as a sender that is not a RadioButton, is swallowed and the
        // selection is left unchanged.
        try
        {
            var radiobutton = sender as RadioButton;
            var choice = radiobutton!.BindingContext as ChoiceList;
            if (!e.Value)
                return;
            if (SelectedChoiceList!.Count > 0 && SelectedChoiceList!.Any(s => s.questionId == choice!.questionId))
            {
                // Replaces the stored entry with the newly checked choice. SelectedChoiceList
                // therefore holds at most one entry per questionId.
                SelectedChoiceList!.RemoveAll(c => c.questionId == choice!.questionId);
                SelectedChoiceList!.Add(choice!);
            }
            else
            {
                // The first answer for a question stores the bound ChoiceList itself.
                SelectedChoiceList!.Add(choice!);
            }
            // With 2 groups, the first answer makes the count 1 and the second makes it 2, which
            // enables submit. Switching an answer keeps the count at 2, and nothing here disables
            // the button again.
            if (SelectedChoiceList!.Count == TotalChoiceListCount)
            {
                submitBtn.IsEnabled = true;
                submitBtn.Opacity = 1;
            }
        }
        catch (Exception)
        {

        }
    }

   
}
