/*
 * Backs the notification list with two tabs, promotions and updates. The constructor wires four
 * commands, then on the main thread creates empty lists and starts three async void loads. These
 * loads are the counts, the promotions and the updates, and they can finish in any order. The
 * count load sets the tab badges and switches each tab between its list and its empty placeholder.
 * The list loads replace the bound sources. Each load shows and hides the same loading indicator.
 * The two tab commands flip `ShowScanTab` and `ShowEnterCodeTab` so that only one is true at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Views;

namespace DormeDex.ViewModels;

public class NotificationPageViewModel : ReactiveObject
{
    bool _UpdateCountVisible;
    bool _PromotionCountVisible;
    string _PromotionCount;
    string _UpdateCount;
    List<notificationValueResponse> _PromotionSource;
    List<notificationValueResponse> _UpdateSource;
    /// <summary>
    /// Starts as true, so the promotion tab is selected before any tab command runs.
    /// `showEnterCodeTab` starts as false.
    /// </summary>
    bool showScanTab = true;
    bool _emptyPromotionVisible;
    bool _PromotionVisible;
    bool _updateVisible;
    bool _emptyUpdateVisible;
    bool showEnterCodeTab;

    [Obsolete]
    public NotificationPageViewModel()
    {
        ThePromotionTabClicked = ReactiveCommand.CreateFromObservable(() => ExecuteThePromotionTabClickedCommand());
        TheUpdateTabClicked = ReactiveCommand.CreateFromObservable(() => ExecuteTheUpdateTabClickedCommand());
        HelpSupportCommand = ReactiveCommand.CreateFromObservable(() => ExecuteHelpSupportCommand());
        BackRedirectCommand = ReactiveCommand.CreateFromObservable(() => ExecuteBackRedirectCommand());

        // The lists are created before the loads start, so the bindings see empty lists rather
        // than null until the replies arrive.
        Device.BeginInvokeOnMainThread(async () =>
        {
            PromotionSource = new List<Models.notificationValueResponse>();
            UpdateSource = new List<Models.notificationValueResponse>();
            getNotificationCount();
            getPromotionCount();
            getUpdateCount();
        });
    }

    /// <summary>
    /// On a non-null 200 response, replaces `UpdateSource` with the `values` from the body. Any
    /// other status leaves the empty list in place.
    /// </summary>
    async void getUpdateCount()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Please Wait");

            ServiceResponse response = await App.notificationService.NotificationForUpdates( AppConstants.Profile.values.programcode, 1, 20);

            if (response != null)
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    updateNotification updateNotification = JsonConvert.DeserializeObject<updateNotification>(response.Content);
                    // The whole list is replaced rather than filled in place. A `List<T>` raises
                    // no change events, so only a new reference notifies the binding.
                    UpdateSource = updateNotification.values;
                }
            }

            UserDialogs.Instance.HideLoading();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            UserDialogs.Instance.HideLoading();
            // A failure is logged, the loading indicator is closed, and a fixed alert is shown.
            // The list keeps its previous contents.
            UserDialogs.Instance.Alert("Unable to load updates. Please try again later.");
        }
    }

    /// <summary>
    /// Same flow as the update load, using the promotion endpoint and filling `PromotionSource`.
    /// </summary>
    async void getPromotionCount()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Please Wait");

            ServiceResponse response = await App.notificationService.NotificationForPromotion(AppConstants.Profile.values.programcode, 1, 20);

            if (response != null)
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    promotionNotification promotionNotification = JsonConvert.DeserializeObject<promotionNotification>(response.Content);
                    PromotionSource = promotionNotification.values;
                }
            }

            UserDialogs.Instance.HideLoading();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.Alert("Unable to load promotions. Please try again later.");
        }
    }

    /// <summary>
    /// Drives the badges and the list or empty-placeholder toggles from one count reply. Example:
    /// promotions 3 and updates 0 gives a promotion badge of "3" with the list visible. The update
    /// badge and list are then hidden and the update placeholder is shown.
    /// </summary>
    async void getNotificationCount()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Please Wait");

            ServiceResponse response = await App.notificationService.NotificationCount(AppConstants.Profile.values.programcode);

            if (response != null)
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    notificationCount notificationCount = JsonConvert.DeserializeObject<notificationCount>(response.Content);
                    // The zero branch leaves `PromotionCount` text unchanged and only hides its
                    // badge. After each successful reply, `PromotionVisible` and
                    // `EmptyPromotionVisible` are opposites.
                    if (notificationCount.values.promotions > 0)
                    {
                        PromotionCount = notificationCount.values.promotions.ToString();
                        PromotionCountVisible = true;
                        EmptyPromotionVisible = false;
                        PromotionVisible = true;
                    }
                    else
                    {
                        EmptyPromotionVisible = true;
                        PromotionCountVisible = false;
                        PromotionVisible = false;

                    }

                    // Mirrors the promotion logic for updates. `UpdateVisible` and
                    // `EmptyUpdateVisible` end up opposite each other.
                    if (notificationCount.values.updates > 0)
                    {
                        UpdateCount = notificationCount.values.updates.ToString();
                        UpdateCountVisible = true;
                        EmptyUpdateVisible = false;
                        UpdateVisible = true;

                    }
                    else
                    {
                        UpdateCountVisible = false;
                        EmptyUpdateVisible = true;
                        UpdateVisible = false;

                    }
                }
            }

            UserDialogs.Instance.HideLoading();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            UserDialogs.Instance.HideLoading();
            // Counts and visibility flags keep their prior values, so both list sections can stay
            // hidden after a failure.
            UserDialogs.Instance.Alert("Unable to load notification counts. Please try again later.");
        }
    }

    public bool UpdateCountVisible
    {
        get { return _UpdateCountVisible; }
        set { this.RaiseAndSetIfChanged(ref _UpdateCountVisible, value); }
    }

    public bool PromotionCountVisible
    {
        get { return _PromotionCountVisible; }
        set { this.RaiseAndSetIfChanged(ref _PromotionCountVisible, value); }
    }

    public string PromotionCount
    {
        get { return _PromotionCount; }
        set { this.RaiseAndSetIfChanged(ref _PromotionCount, value); }
    }

    public string UpdateCount
    {
        get { return _UpdateCount; }
        set { this.RaiseAndSetIfChanged(ref _UpdateCount, value); }
    }

    public List<notificationValueResponse> PromotionSource
    {
        get { return _PromotionSource; }
        set { this.RaiseAndSetIfChanged(ref _PromotionSource, value); }
    }

    public List<notificationValueResponse> UpdateSource
    {
        get { return _UpdateSource; }
        set { this.RaiseAndSetIfChanged(ref _UpdateSource, value); }
    }

    public bool ShowScanTab
    {
        get { return showScanTab; }
        set { this.RaiseAndSetIfChanged(ref showScanTab, value); }

    }
    public bool EmptyPromotionVisible
    {
        get { return _emptyPromotionVisible; }
        set { this.RaiseAndSetIfChanged(ref _emptyPromotionVisible, value); }

    }

    public bool PromotionVisible
    {
        get { return _PromotionVisible; }
        set { this.RaiseAndSetIfChanged(ref _PromotionVisible, value); }
    }

    public bool UpdateVisible
    {
        get { return _updateVisible; }
        set { this.RaiseAndSetIfChanged(ref _updateVisible, value); }

    }

    public bool EmptyUpdateVisible
    {
        get { return _emptyUpdateVisible; }
        set { this.RaiseAndSetIfChanged(ref _emptyUpdateVisible, value); }
    }
    public bool ShowEnterCodeTab {
        get { return showEnterCodeTab; }
        set { this.RaiseAndSetIfChanged(ref showEnterCodeTab, value); }
        
    }

    /// <summary>
    /// Assignable within the assembly, unlike the other commands, which are set only in the
    /// constructor.
    /// </summary>
    public ReactiveCommand<Unit, Unit> ThePromotionTabClicked { get; internal set; }
    public ReactiveCommand<Unit, Unit> TheUpdateTabClicked { get; internal set; }

    public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }

    public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }

    /// <summary>
    /// Selects the promotion tab by setting `ShowEnterCodeTab` false and `ShowScanTab` true on the
    /// main thread. The update tab command does the reverse.
    /// </summary>
    [Obsolete]
    IObservable<Unit> ExecuteThePromotionTabClickedCommand()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            ShowEnterCodeTab = false;
            ShowScanTab = true;
        });

        return Observable.Return(Unit.Default);
    }
    [Obsolete]
    IObservable<Unit> ExecuteTheUpdateTabClickedCommand()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            ShowScanTab= false;
            ShowEnterCodeTab = true;
        });

        return Observable.Return(Unit.Default);
    }

    /// <summary>
    /// Pushes `ContactUsPage` on the main thread. The command completes without waiting for the
    /// push.
    /// </summary>
    IObservable<Unit> ExecuteHelpSupportCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            
            await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
        });
        return Observable.Return(Unit.Default);
    }

    /// <summary>
    /// Pops this page. The command returns before the pop finishes.
    /// </summary>
    IObservable<Unit> ExecuteBackRedirectCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            
            await Application.Current.MainPage.Navigation.PopAsync();
        });
        return Observable.Return(Unit.Default);
    }
}
