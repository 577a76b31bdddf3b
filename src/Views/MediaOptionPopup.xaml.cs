using CommunityToolkit.Maui.Views;
using DormeDex.Models;

namespace DormeDex.Views;

public partial class MediaOptionPopup : Popup
{
    /// <summary>
    /// Raised with the picked photo. Its imagetype is the tag the popup was made with, so each
    /// subscribed page can tell which of its fields the photo is for.
    /// </summary>
    public static event EventHandler<Base64ImageSource> mEventHandler;

    readonly string docType;

    public MediaOptionPopup(string docType)
    {
        InitializeComponent();
        this.docType = docType;
    }

    private async void camera_Clicked(object sender, EventArgs e)
    {
        await SendPhoto(MediaPicker.Default.CapturePhotoAsync());
    }

    private async void library_Clicked(object sender, EventArgs e)
    {
        await SendPhoto(MediaPicker.Default.PickPhotoAsync());
    }

    /// <summary>
    /// Closes the popup once the picker returns; a cancelled pick sends nothing.
    /// </summary>
    async Task SendPhoto(Task<FileResult> picking)
    {
        var photo = await picking;
        CloseAsync();
        if (photo == null)
            return;
        using var stream = await photo.OpenReadAsync();
        var copy = new MemoryStream();
        await stream.CopyToAsync(copy);
        var bytes = copy.ToArray();
        mEventHandler?.Invoke(this, new Base64ImageSource { SrcByte = bytes, base64Src = Convert.ToBase64String(bytes), imagetype = docType });
    }
}
