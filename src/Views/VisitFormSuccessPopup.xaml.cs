/*
 * Shows a message popup that keeps a program code and role, so confirming replaces the current
 * page with a new daily visit form for them, while the other button only closes it.
 */
using CommunityToolkit.Maui.Views;
using DormeDex.Resources.String;

namespace DormeDex.Views;

public partial class VisitFormSuccessPopup : Popup
{
    /// <summary>
    /// Set in the constructor and read only when okBtn rebuilds the form page.
    /// </summary>
    string ProgramCode = string.Empty;
    string Role = string.Empty;

    public VisitFormSuccessPopup(string message, string programCode, string role)
    {
        InitializeComponent();

        htmlcontent.Text = message;
        ProgramCode = programCode;
        Role = role;
    }

    private void noBtn_Clicked(object sender, EventArgs e)
    {
        CloseAsync();
    }

    private void okBtn_Clicked(object sender, EventArgs e)
    {
        CloseAsync();

        // The current page is popped first, so the new form takes its place on the navigation
        // stack.
        App.Current.MainPage.Navigation.PopAsync();
        App.Current.MainPage.Navigation.PushAsync(new DailyVisitFormPage(ProgramCode, Role));
    }
}
