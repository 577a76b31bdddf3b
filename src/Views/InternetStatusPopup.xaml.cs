/*
 * Popup whose click handler, while the device lacks internet access, shows a fresh copy of itself
 * on the main page and then closes the current one.
 */
using System;
using CommunityToolkit.Maui.Views;
using DormeDex.Resources.String;

namespace DormeDex.Views;

public partial class InternetStatusPopup : Popup
	{
		public InternetStatusPopup()
		{
			InitializeComponent();
		}
		async void InternetStatusClicked(object sender, EventArgs e)
		{
			if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
			{
			   InternetStatusPopup internetstatuspopup = new InternetStatusPopup();
                Application.Current.MainPage.ShowPopup(internetstatuspopup);
			}
			// This runs whether or not a replacement popup was shown.
			this.CloseAsync();
		
		}
	}
