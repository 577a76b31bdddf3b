/*
 * Popup that asks the server, through App.loginService, to record terms acceptance, then closes
 * with a toast or shows the server's error.
 */
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Resources.String;

namespace DormeDex.Views;

public partial class TermsndConditionPopup : Popup
{
    public TermsndConditionPopup()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Records the participant's acceptance of the terms; the popup stays open until the server
    /// confirms it.
    /// </summary>
    async void Accept_Clicked(object sender, EventArgs e)
    {
        var resp = await App.loginService.GetParticipantLoginTerms();
        // Any other status ends the handler with no message and leaves the popup open.
        if (resp.StatusCode == System.Net.HttpStatusCode.OK)
        {
            if (JsonConvert.DeserializeObject<TermsSuccess>(resp.Content).success)
            {
                this.CloseAsync();
                DependencyService.Get<IToast>().ShowToastMsg(AppResources.TermsndConditionPopupToastYouareLogged);
            }
            else
            {
                // The same body is read again as ErrorMessageResponse to get the server's error
                // text.
                DependencyService.Get<IToast>().ShowToastMsg(JsonConvert.DeserializeObject<ErrorMessageResponse>(resp.Content).error);
            }
        }
    }
}
