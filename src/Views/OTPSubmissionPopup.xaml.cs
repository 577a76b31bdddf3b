/*
 * Runs a two-step one-time-password popup. The user picks a program role and requests an OTP for a
 * username, then submits that OTP. After the OTP is accepted, the user profile is fetched and a
 * rewards or claims page opens, depending on the page type passed to the constructor. The
 * constructor builds the role list from the stored profile, and a radio-button handler sets the
 * shared ProgramCode that the request and submit handlers both need. Exceptions and non-OK HTTP
 * statuses end the handlers without showing any message.
 */
using Acr.UserDialogs;
using System.Text.Json;
using DormeDex.Constants;
using DormeDex.Models;

namespace DormeDex.Views;

public partial class OTPSubmissionPopup : CommunityToolkit.Maui.Views.Popup
{
    public string ProgramCode { get; set; }
    /// <summary>
    /// Only "Reward" or "Claim" leads to navigation after a successful submit; any other value just
    /// closes the popup.
    /// </summary>
    public string PageType { get; set; }

    /// <summary>
    /// Filled once in the constructor with at most three entries and bound to the roles list.
    /// </summary>
    public List<Role> Roles { get; set; } = new List<Role>();

    public OTPSubmissionPopup(string page)
	{
        InitializeComponent();
        PageType = page;
        // OTP entry and all validation labels start hidden, so the popup opens on the username
        // step.
        otpSubmit.IsVisible = otpsuccess.IsVisible = false;
        otpframe.IsVisible = usernameMandatory.IsVisible = otpMandatory.IsVisible = programcodeMandatory.IsVisible = false;
       
        // A role is added only when its name is non-empty, and the fixed order mechanic, retailer,
        // program3 sets the list order.
        if (!string.IsNullOrEmpty(AppConstants.Profile.values.roles.mechanic.name))
        {
            var mechanicRole = new Role();
            mechanicRole.name = AppConstants.Profile.values.roles.mechanic.name;
            mechanicRole.programcode = AppConstants.Profile.values.roles.mechanic.programcode;
            Roles.Add(mechanicRole);
        }
        if (!string.IsNullOrEmpty(AppConstants.Profile.values.roles.retailer.name))
        {
            var retailerRole = new Role();
            retailerRole.name = AppConstants.Profile.values.roles.retailer.name;
            retailerRole.programcode = AppConstants.Profile.values.roles.retailer.programcode;
            Roles.Add(retailerRole);
        }
        if (!string.IsNullOrEmpty(AppConstants.Profile.values.roles.program3.name))
        {
            var program3Retailer = new Role();
            program3Retailer.name = AppConstants.Profile.values.roles.program3.name;
            program3Retailer.programcode = AppConstants.Profile.values.roles.program3.programcode;
            Roles.Add(program3Retailer);
        }
        roles.ItemsSource = Roles;

        // Height follows the role count: three roles give 420, two give 360, and one or none give
        // 330.
        contentBlk.HeightRequest = Roles.Count == 3 ? 420 : Roles.Count == 2 ? 360 : 330;
    }

    /// <summary>
    /// Skips the request step and shows OTP entry directly; the username is cleared, so it must be
    /// typed again with the OTP.
    /// </summary>
    private void haveotpbtn_Clicked(object sender, EventArgs e)
    {
        enterOtp.IsVisible = haveotpbtn.IsVisible = usernameMandatory.IsVisible = false;
        username.Text = usernameMandatory.Text = string.Empty;
        otpSubmit.IsVisible = true;
        otpframe.IsVisible = true;
    }

    private async void enterOtp_Clicked(object sender, EventArgs e)
    {
        // Username is checked before program code, so only the first missing field's label is
        // shown.
        if (string.IsNullOrEmpty(username.Text))
        {
            usernameMandatory.IsVisible = true;
            usernameMandatory.Text = DormeDex.Resources.String.AppResources.OTPSubmissionPopupTextUserNameisrequired;
            return;
        }
        if (string.IsNullOrEmpty(ProgramCode))
        {
            usernameMandatory.Text = string.Empty;
            programcodeMandatory.IsVisible = true;
            usernameMandatory.IsVisible = otpMandatory.IsVisible = false;
            return;
        }

        usernameMandatory.IsVisible = false;
        programcodeMandatory.IsVisible = false;

        try
        {
            // The response body is read as an ErrorMessageResponse whose success flag decides the
            // next view.
            var response = await App.loginService.GetOtpRequest(ProgramCode, username.Text);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var data = System.Text.Json.JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                // On success the username input is replaced by the OTP entry and a sent notice;
                // otherwise the server's error text appears under the username field.
                if (data.success)
                {
                    usenamestack.IsVisible = enterOtp.IsVisible = false;
                    otpsuccess.IsVisible = true;
                    otpSubmit.IsVisible = true;
                    otpframe.IsVisible = true;
                }
                else
                {
                    usernameMandatory.IsVisible = true;
                    usernameMandatory.Text = data.error;
                }
            }
        }
        catch (Exception ex)
        {
            return;
        }
    }

    /// <summary>
    /// Checks username, OTP and program code in that order; each failure shows only its own label
    /// and hides the others.
    /// </summary>
    private async void otpSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(username.Text))
            {
                otpMandatory.IsVisible = false;
                usernameMandatory.Text = DormeDex.Resources.String.AppResources.OTPSubmissionPopupTextUserNameisrequired;
                usernameMandatory.IsVisible = true;
                return;
            }
            if (string.IsNullOrEmpty(otp.Text))
            {
                otpMandatory.IsVisible = true;
                usernameMandatory.Text = string.Empty;
                usernameMandatory.IsVisible = false;
                return;
            }
            if (string.IsNullOrEmpty(ProgramCode))
            {
                usernameMandatory.Text = string.Empty;
                programcodeMandatory.IsVisible = true;
                otpMandatory.IsVisible = usernameMandatory.IsVisible = false;
                return;
            }
            otpMandatory.IsVisible = usernameMandatory.IsVisible = programcodeMandatory.IsVisible = false;
            var response = await App.loginService.ValidateOTP(ProgramCode, username.Text, otp.Text);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var data = System.Text.Json.JsonSerializer.Deserialize<ValidateUser>(response.Content);
 
                if (data.success)
                {
                    try
                    {
                        // A validated OTP is not enough; the profile for the same program code and
                        // username must also report success before navigating.
                        var getProfileResponse = await App.loginService.GetUserProfile(ProgramCode, username.Text);
                        if (getProfileResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        {

                            var userProfile = System.Text.Json.JsonSerializer.Deserialize<ErrorMessageResponse>(getProfileResponse.Content);
                            if (userProfile.success)
                            {
                                // CloseAsync is not awaited, so the page push starts while the
                                // popup is still closing.
                                CloseAsync(); 
                                if (PageType == "Reward")
                                {
                                    // The rewards path stores the OTP and username in Preferences
                                    // under RedeemOtp and RedeemUser, while the claims path passes
                                    // the OTP to the page constructor.
                                    Preferences.Default.Set("RedeemOtp", otp.Text);
                                    Preferences.Default.Set("RedeemUser", username.Text);
                                    await Application.Current.MainPage.Navigation.PushAsync(new RewardsCategoryPage(ProgramCode, username.Text));
                                }
                                else if (PageType == "Claim")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new ClaimsPointPage(ProgramCode, username.Text, otp.Text));
                                }

                            }
                            // Runs after any OK profile response, including one whose success flag
                            // is false.
                            username.Text = otp.Text = string.Empty; 
                        }
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }
                else
                {
                    // A failed validation body is parsed again as ErrorMessageResponse so its
                    // error text can be shown in an alert.
                    var erroeMessage = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                    UserDialogs.Instance.Alert(erroeMessage.error, DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert, DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
                }
            }
        }
        catch (Exception ex)
        {
            return;
        }
    }

    private void RedeemRole_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Unchecking the previously selected button also raises this event with e.Value false; the
        // check below ignores it, so the last checked role's code wins.
        var item = (sender as RadioButton).BindingContext as Role;
        // ProgramCode stays null until a role button is checked. Both the request and
        // submit handlers stop before calling the service while it is empty.
        if (e.Value)
            ProgramCode = item.programcode;
    }
}
