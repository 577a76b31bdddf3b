/*
 * Shows one contact role in a popup: its title is the role name, its slash-separated numbers
 * become list entries, and tapping an entry's frame dials that frame's ClassId.
 */
using CommunityToolkit.Maui.Views;

namespace DormeDex.Views;

public partial class HelpLinePopup : Popup
{
    public DormeDex.Models.ContactUsModel.Value SelectedContactRole { get; set; }

    public HelpLinePopup(DormeDex.Models.ContactUsModel.Value contact)
    {
        InitializeComponent();

        titleLabel.Text = contact.RoleName;

        SelectedContactRole = contact;

        // "111 / 222" yields "111 " and " 222", since spaces are kept; seven entries make the
        // height 350 + 2 * 50 = 450.
        var phoneNumbers = contact.ContactNo.Split('/').ToList();

        // Adjust height based on number of entries
        contentBlk.HeightRequest = phoneNumbers.Count <= 5 ? 350 : 350 + ((phoneNumbers.Count - 5) * 50);

        contactlist.ItemsSource = phoneNumbers;
    }

    private void cancelBtn_Clicked(object sender, EventArgs e)
    {
        CloseAsync();
    }

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        var tappedFrame = sender as Microsoft.Maui.Controls.Frame;
        // Frames with an empty ClassId do nothing when tapped.
        if (!string.IsNullOrEmpty(tappedFrame.ClassId))
        {
            Microsoft.Maui.ApplicationModel.Communication.PhoneDialer.Default.Open(tappedFrame.ClassId);
        }
    }
}
