/*
 * Popup that shows a given message and closes itself when its OK button is clicked.
 */
using CommunityToolkit.Maui.Views;
using DormeDex.Resources.String;

namespace DormeDex.Views;

public partial class SuccessAlertPopup : Popup
{
    public SuccessAlertPopup(string message)
    {
        InitializeComponent();
        // Set after InitializeComponent, which creates the named htmlcontent element.
        htmlcontent.Text = message;
    }

    private void okBtn_Clicked(object sender, EventArgs e)
    {
        Close();
    }
}
