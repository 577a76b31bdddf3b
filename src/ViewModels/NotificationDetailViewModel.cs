/*
 * Shows one notification and marks it read. The constructor stores the notification and calls
 * `SetUIComponenets`, which asks the service to mark it read. On a successful reply, it copies the
 * notification's fields into the bound properties and refreshes the shared count in
 * `AppConstants.NotificationCount`. When the reply reports `success` false, it blanks the fields
 * and shows the server's error as a toast. The back command pops this page.
 */
using Acr.UserDialogs;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using Microsoft.Maui.Controls;
using ReactiveUI;
using System;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;

using System.Text.Json;
using DormeDex.DependencyServices;
using DormeDex.Resources.String;

namespace DormeDex.ViewModels;

public class NotificationDetailViewModel : ReactiveObject
{
    string _title;
    string _subtitle;
    string _message;
    string _launchurl;
    string _bigpicture;
    bool _bigpictureVisible;

    public NotificationDetailViewModel(notificationValueResponse selectionNotification)
    {
        BackRedirectCommand = ReactiveCommand.CreateFromObservable(() => ExecuteBackRedirectCommand());
        // `Notification` must be assigned before `SetUIComponenets`, which reads its
        // `notificationid`.
        Notification = selectionNotification;
        SetUIComponenets();
    }

    #region -- Private helpers --

    /// <summary>
    /// Refreshes only the shared `AppConstants.NotificationCount` after a read. This view model has
    /// no badge of its own to update.
    /// </summary>
    async void GetNotificationCount()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Please Wait");
            ServiceResponse response = await App.notificationService.NotificationCount(Constants.AppConstants.Profile.values.programcode);
            if (response != null)
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    notificationCount notificationCount = JsonSerializer.Deserialize<notificationCount>(response.Content);
                    Constants.AppConstants.NotificationCount = notificationCount.values.total;
                }
            }

            UserDialogs.Instance.HideLoading();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            UserDialogs.Instance.HideLoading();
        }
    }

    /// <summary>
    /// This is async void, so the properties stay null until the reply arrives. A non-200 status
    /// leaves them unchanged and shows no message.
    /// </summary>
    async void SetUIComponenets()
    {
        ServiceResponse response = await App.notificationService.SetReadNotification(Notification.notificationid);

        if (response.StatusCode == HttpStatusCode.OK)
        {
            // The body is parsed as a survey submission result only to read its `success` flag.
            SurveySubmissionResult surveySubmissionRoot = JsonSerializer.Deserialize<SurveySubmissionResult>(response.Content);
            if(surveySubmissionRoot.success)
            {
                NotifyTitle = Notification.title;
                SubTitle = Notification.subtitle;
                Message = Notification.message;
                LaunchUrl = Notification.launchurl;
                // Example: a null or "" `bigpicture` hides the image, and any non-empty value
                // shows it.
                BigPictureVisible = string.IsNullOrEmpty(Notification.bigpicture) ? false : true;
                BigPicture = Notification.bigpicture;
                GetNotificationCount();
            }
            else
            {
                // The chained assignment sets all five text properties to empty, so nothing from
                // the notification is shown.
                NotifyTitle = Message = SubTitle = LaunchUrl = BigPicture = string.Empty;
            
                BigPictureVisible = false;
                ErrorMessageResponse deserialize = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                // The toast comes from the platform implementation registered for `IToast`.
                DependencyService.Get<IToast>().ShowToastMsg(deserialize.error);
            }
        }
    }
    #endregion

    #region -- Public properties --

    public string NotifyTitle
    {
        get { return _title; }
        set { this.RaiseAndSetIfChanged(ref _title, value); }
    }

    public string SubTitle
    {
        get { return _subtitle; }
        set { this.RaiseAndSetIfChanged(ref _subtitle, value); }
    }

    public string Message
    {
        get { return _message; }
        set { this.RaiseAndSetIfChanged(ref _message, value); }
    }

    public string LaunchUrl
    {
        get { return _launchurl; }
        set { this.RaiseAndSetIfChanged(ref _launchurl, value); }
    }

    public string BigPicture
    {
        get { return _bigpicture; }
        set { this.RaiseAndSetIfChanged(ref _bigpicture, value); }
    }

    public bool BigPictureVisible
    {
        get { return _bigpictureVisible; }
        set { this.RaiseAndSetIfChanged(ref _bigpictureVisible, value); }
    }
    #endregion

    #region -- Public Commands --

    public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }

    #endregion

    #region -- Overrides --

    /// <summary>
    /// Set once by the constructor. Assigning it later does not refresh the displayed properties.
    /// </summary>
    public notificationValueResponse Notification { get; set; }
    #endregion

    #region -- Public Commands Methods --

    IObservable<Unit> ExecuteBackRedirectCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            
            // Returns to the page below this one on the navigation stack.
            await Application.Current.MainPage.Navigation.PopAsync();
        });
        return Observable.Return(Unit.Default);
    }
    #endregion
}
