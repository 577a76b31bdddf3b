/*
 * Shows a popup whose title text is chosen once, at construction, from the given garage's abbr
 * value.
 */
using CommunityToolkit.Maui.Views;
using DormeDex.Models;
using DormeDex.Resources.String;

namespace DormeDex.Views;

public partial class UploadMediaPopup : Popup
{
	public UploadMediaPopup(Garage garageOption)
	{
		InitializeComponent();
		// An abbr of 1 or 2 picks UploadMediaPopTextPleaseuploadyour; any other value, such as 3,
		// picks UploadMediaPopTextPleaseuploadthepicture.
		titlelable.Text = garageOption.abbr == 1 || garageOption.abbr == 2 ? AppResources.UploadMediaPopTextPleaseuploadyour : AppResources.UploadMediaPopTextPleaseuploadthepicture;
    }

}
