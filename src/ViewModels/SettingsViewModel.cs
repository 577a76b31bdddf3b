/*
 * Backs a settings screen that shows a menu list supplied by the caller, a notification badge
 * filled once from AppConstants.NotificationCount at construction, and commands that push the
 * notification or contact page or pop back. PageRedirection acts on a tapped menu entry, and only
 * the code "changepassword" leads anywhere, opening UpdatePasswordPage.
 */
using System;
using ReactiveUI;
using DormeDex.Models;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Device = Microsoft.Maui.Controls.Device;
using DormeDex.Services;
using DormeDex.Constants;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using System.Text.Json;
using DormeDex.DependencyServices;
using Microsoft.Maui.Storage;
using Application = Microsoft.Maui.Controls.Application;
using DependencyService = Microsoft.Maui.Controls.DependencyService;

namespace DormeDex.ViewModels;

public class SettingsViewModel : ReactiveObject
{
	private List<Settingsmenu> _settingsmenu;
    private string _notificationCount;
    private bool _notificationCountVisible;
    public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
    public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
    public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
    /// <summary>
    /// Holds the list passed to the constructor as the same reference, not a copy.
    /// </summary>
    public List<Settingsmenu> SettingsMenu
    {
        get { return _settingsmenu; }
        set { this.RaiseAndSetIfChanged(ref _settingsmenu, value); }
    }
    public string NotificationCount
    {
        get { return _notificationCount; }
        set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
    }
    public bool NotificationCountVisible
    {
        get { return _notificationCountVisible; }
        set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
    }
    public SettingsViewModel(List<Settingsmenu> settingsmenu)
	{
        NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
        HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
        BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
        SettingsMenu = settingsmenu;
        NotificationCount = AppConstants.NotificationCount.ToString();
        // The badge appears only for a count above zero; it is read once here, so later changes to
        // AppConstants.NotificationCount do not reach this view model.
        NotificationCountVisible = (AppConstants.NotificationCount > 0) ? true : false;
    }

    private IObservable<Unit> ExecuteNotificationCommand()
    {
        // Navigation is posted to the main thread, so the command completes before the page is
        // pushed.
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.NotificationPage());
        });
        return Observable.Return(Unit.Default);
    }
    private IObservable<Unit> ExecuteHelpSupportCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.ContactUsPage());
        });
        return Observable.Return(Unit.Default);
    }
    private IObservable<Unit> ExecuteBackRedirectCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        });
        return Observable.Return(Unit.Default);
    }
    /// <summary>
    /// async void, so the caller cannot await the push or observe its failure; menu codes other
    /// than "changepassword" do nothing.
    /// </summary>
    public async void PageRedirection(Settingsmenu selectedmenu)
    {
        if (selectedmenu.code == "changepassword")
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.UpdatePasswordPage());
        }
    }
}
