/*
 * Shows a popup of languages from AppConstants.LanguageList and keeps the select button disabled
 * until a radio button check records a LanguageId. Clicking select stores that id in
 * AppConstants.LanguageId. When a survey is required, it fetches the main survey question in that
 * language. On success it closes itself and opens SurveyMainQuestionPopup; if the success flag is
 * false it shows the error text as a toast.
 */
using CommunityToolkit.Maui.Views;
using System.Net;
using System.Text.Json;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class SelectLanguagePopup : Popup
{
    public SelectLanguagePopup()
    {
        InitializeComponent();
        selectlang.IsEnabled = false;
        SetUIComponent();

    }

    /// <summary>
    /// Zero until a language is checked; selectlang_Clicked acts only on values above zero.
    /// </summary>
    public int LanguageId { get; set; }

    private void SetUIComponent()
    {
        langList.ItemsSource = AppConstants.LanguageList;
    }

    private async void selectlang_Clicked(object sender, EventArgs e)
    {
        if (LanguageId > 0)
        {
            // Stored globally before the request so GetSurveyMainQuestion and later screens use
            // the chosen language.
            AppConstants.LanguageId = LanguageId;
            if (AppConstants.SurveyDetails.surveyRequired)
            {
                ServiceResponse serviceResponse = await App.loginService.GetSurveyMainQuestion(AppConstants.LanguageId);
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    SurveyMainQuestion surveyMain = JsonSerializer.Deserialize<SurveyMainQuestion>(serviceResponse.Content);
                    if (surveyMain.success)
                    {
                        // CloseAsync is not awaited, so the survey popup opens on the main page
                        // right away.
                        CloseAsync();
                        SurveyMainQuestionPopup surveyMainQuestionPopup = new SurveyMainQuestionPopup(surveyMain.values);
                        Application.Current.MainPage.ShowPopup(surveyMainQuestionPopup);
                    }
                    else
                    {
                        // The same response body is read again, this time for its error text.
                        ErrorMessageResponse errorMessageResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(serviceResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorMessageResponse.error);
                    }
                }
            }
        }
    }   

    /// <summary>
    /// Fires for both the radio button being checked and the one being unchecked; only the
    /// event whose e.Value is true sets LanguageId.
    /// </summary>
    private void Language_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var button = sender as RadioButton;

        Language language = button.BindingContext as Language;

        if (language != null && e.Value)
        {
            LanguageId = language.languageId;
            selectlang.IsEnabled = true;
        }
    }

    
}
