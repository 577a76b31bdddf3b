using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using DormeDex.ViewModels;
using System;


namespace DormeDex.Views;

public partial class NotificationPage : ReactiveContentPage<NotificationPageViewModel>
{
	public NotificationPage(NotificationPageViewModel viewModel)
	{
        // Fails fast instead of showing a page with no view model.
        if (viewModel == null)
        {
            throw new ArgumentNullException(nameof(viewModel));
        }

        // Layout loads first so bindings attach to controls that already exist.
        InitializeComponent();

        ViewModel = viewModel;
        BindingContext = ViewModel;
    }

    public static NotificationPage Instance(NotificationPageViewModel viewModel)
	{
		return new NotificationPage(viewModel);
	}
}
