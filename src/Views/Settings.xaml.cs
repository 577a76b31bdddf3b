/*
 * Shows a settings menu page. The constructor builds its view model from the given menu items.
 * While the page is active, it binds the list, three command buttons and a notification badge to
 * that view model. Tapping a menu row hands that row's item to the view model's PageRedirection.
 */
namespace DormeDex.Views;

using System.Collections.Generic;
using System.Reactive.Disposables;
using Microsoft.Maui.Controls;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.ViewModels;

public partial class SettingsPage : ReactiveContentPage<SettingsViewModel>
{
public SettingsPage(List<Settingsmenu> settingsmenu)
{
InitializeComponent();
ViewModel = new(settingsmenu);
// Bindings are made on each activation and disposed on deactivation, so they live only while the
// page is active.
this.WhenActivated(disposable =>
{
this.OneWayBind(this.ViewModel, x => x.SettingsMenu, x => x.settingsMenu.ItemsSource).DisposeWith(disposable);
this.OneWayBind(this.ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
this.OneWayBind(this.ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
this.OneWayBind(this.ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
// These are two-way, so changes to the badge text or visibility also flow back into the view
// model.
this.Bind(this.ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
this.Bind(this.ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
});
}

void SettingsMenu_Tapped(object sender, TappedEventArgs e)
{
// The tapped row's Grid carries its menu item as binding context.
var content = (sender as Grid).BindingContext as Settingsmenu;
this.ViewModel.PageRedirection(content);
}

}
