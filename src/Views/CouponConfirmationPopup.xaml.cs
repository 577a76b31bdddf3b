/*
 * Shows a list of coupon codes in a popup in one of two modes. Confirm mode fills one list and
 * raises the shared static event with true when the button is pressed; display mode fills the
 * other list and only closes.
 */
using System;
using CommunityToolkit.Maui.Views;
using DormeDex.Models;
using System.Collections.ObjectModel;

namespace DormeDex.Views;

public partial class CouponConfirmationPopup :Popup
{
    public bool IsConfirm { get; set; }
    public bool IsDisplay { get; set; }
    public static EventHandler<bool> confirmationEventHandler;

    public CouponConfirmationPopup(ObservableCollection<Couponcode> couponCode,bool Isconfirm)
	{
		InitializeComponent();
		// The height grows with the list, so 3 coupons give 200 + 3 × 40 = 320.
		contentBlk.HeightRequest = (200 + (couponCode.Count * 40));
        IsConfirm = Isconfirm;
        poptitle.Text = Isconfirm ? DormeDex.Resources.String.AppResources.CouponConfirmationPopupTextCouponCodes : DormeDex.Resources.String.AppResources.CouponConfirmationPopupTextStatus;
        confirm.Text = Isconfirm ? DormeDex.Resources.String.AppResources.CouponConfirmationPopupTextConfirm : DormeDex.Resources.String.AppResources.CouponConfirmationPopupTextOK;
        // The modes are exclusive, so only one list ever gets an ItemsSource.
        IsDisplay = !Isconfirm;
        if(IsDisplay)
        {
            couponcodeListdisplay.ItemsSource = couponCode;
        }
        else
        {
            couponcodeList.ItemsSource = couponCode;
        }
	}

	private void confirm_Clicked(object sender, System.EventArgs e)
    {
        if (IsConfirm)
        {
            // The handler is static and shared by every instance.
            confirmationEventHandler.Invoke(this, true);
        }
        CloseAsync();
	}
}
