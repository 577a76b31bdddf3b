/*
 * Shows contest terms text in a popup and, on accept, sends the acceptance for the stored program
 * code and promotion id to the promotions service. A successful reply closes the popup and opens
 * the contest page; otherwise the reply's error text is shown in an alert.
 */
using System;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json;
using DormeDex.Models;

namespace DormeDex.Views;
using DormeDex.Models.ServiceModel;

public partial class PromotionContestTermsPopup : Popup
{
    public EarnHistoryDatas PromotionContest { get; set; }

    public string ProgramCode { get; set; }

    public PromotionContestTermsPopup(EarnHistoryDatas selectedpromotion,string programcode,string ContestTerms)
    {
        InitializeComponent();

        PromotionContest = selectedpromotion;
        ProgramCode = programcode;
        terms.Text = ContestTerms;

    }

    void Closed_Tapped(object sender, TappedEventArgs e)
    {
        this.CloseAsync();
    }

    async void Accept_Clicked(object sender, EventArgs e)
    {
        try
        {
            var resp = await App.promotionsService.GetContersTermsAccept(ProgramCode, PromotionContest.id);
            // A null or non-OK response does nothing, leaving the popup open.
            if (resp != null)
            {
                if (resp.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var termsSucess = JsonConvert.DeserializeObject<TermsSuccess>(resp.Content);
                    if (termsSucess.success)
                    {
                        this.CloseAsync();
                        await App.Current.MainPage.Navigation.PushAsync(new PromotionContestPage(PromotionContest,ProgramCode));

                    }
                    else
                    {
                        // When success is false, the same body is read again as an error response.
                        var err = JsonConvert.DeserializeObject<ErrorMessageResponse>(resp.Content);
                        UserDialogs.Instance.Alert(err.error, "Alert", "Ok");
                    }
                }
            }
        }
        catch(Exception ex)
        {
            // Any exception, such as a parse failure, is only written to the console, so the user
            // sees no message.
            Console.WriteLine(ex);
        }
        
    }
}
