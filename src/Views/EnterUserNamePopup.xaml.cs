/*
 * Takes a user name and, based on the program code, pushes one of three profile-update pages onto
 * the main page's navigation stack, then closes the popup.
 */
using CommunityToolkit.Maui.Views;

namespace DormeDex.Views;

public partial class EnterUserNamePopup : Popup
{
	public string ProgramCode { get; set; }
	public EnterUserNamePopup(string programCode)
	{
		InitializeComponent();
        ProgramCode = programCode;
    }

    private void cancelBtn_Clicked(object sender, EventArgs e)
    {
        _ = CloseAsync();
    }

    private async void okBtn_Clicked(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(username.Text))
        {
            string usernameentered = username.Text;
            username.Text = string.Empty;
            
            // The code is lowercased, so "TMC" and "tmc" both match; a code matching none of the
            // three branches skips navigation and only closes.
            if (ProgramCode.ToLower() == "tmc")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new UpdateRetailerProfilePage(ProgramCode, usernameentered));
            }
            else if (ProgramCode.ToLower() == "tmg")
            {
                await App.Current.MainPage.Navigation.PushAsync(new UpdateMechanicProfilePage(ProgramCode, usernameentered));
            }
            else if (ProgramCode.ToLower() == "tmr")
            {
                await App.Current.MainPage.Navigation.PushAsync(new UpdateReborerProfilePage(ProgramCode, usernameentered));
            }
            // Closing happens after the chosen page's push has completed; empty input skips
            // navigation entirely.
            _ = CloseAsync();
        }
        else
        {
            _ = CloseAsync();
        }
    }
}
