/*
 * Loads help-line contacts once, when the view model is created, and exposes them with a list
 * height derived from their count. ExecuteHelpLineCall chooses a contact by role name and either
 * dials its number directly or opens a popup for it. The notification badge and the three
 * navigation commands work the same way as on the claims page.
 */
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CommunityToolkit.Maui.Views;
using DormeDex.Constants;
using DormeDex.Models;
using static DormeDex.Models.ContactUsModel;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class ContactUsPageViewModel : ReactiveObject
    {
        #region "Observable variables"
        /// <summary>
        /// Height for the contact list, set to 100 units per contact.
        /// </summary>
        private int _lstHeight;
        private List < Value > _contactDetails;
        string _notificationCount;
        bool _notificationCountVisible;
        #endregion
        #region "Observable variables"
        public int LstHeight
        {
            get => _lstHeight;
            set => this.RaiseAndSetIfChanged(ref _lstHeight, value);
        }
        public List<Value> ContactDetails
        {
            get => _contactDetails;
            set => this.RaiseAndSetIfChanged(ref _contactDetails, value);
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
        #endregion
        #region "Command"
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }

        #endregion

        #region "Constructor"
        /// <summary>
        /// getContactUs is started without being awaited, so ContactDetails stays null until the
        /// response arrives.
        /// </summary>
        public ContactUsPageViewModel()
        {
            NotificationCommand = ReactiveCommand.Create(() => {
                ExecuteNotificationCommand();
            });
            HelpSupportCommand = ReactiveCommand.Create(() => {
                ExecuteHelpSupportCommand();
            });
            BackRedirectCommand = ReactiveCommand.Create(() => {
                ExecuteBackRedirectCommand();
            });
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = AppConstants.NotificationCount > 0 ? true : false;
            getContactUs();
        }
        #endregion

        #region "Execute Command"       
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {

                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {

                // Pushes a fresh ContactUsPage even when this page is already showing, and that
                // page loads its contacts again.
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Fire-and-forget loader: a null or non-OK response leaves ContactDetails unchanged, and
        /// exceptions are only written to the console.
        /// </summary>
        private async void getContactUs()
        {
            try
            {
                var serviceResponse = await App.contactUsService.ContactUs();

                if (serviceResponse != null)
                {
                    if (serviceResponse.StatusCode == HttpStatusCode.OK)
                    {
                        contactUsResponse contactUsResponse = JsonConvert.DeserializeObject<contactUsResponse>(serviceResponse.Content);
                        ContactDetails = contactUsResponse.values;
                        // For example, three contacts give LstHeight = 300.
                        LstHeight = 100 * ContactDetails.Count;
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Looks up the first contact whose RoleName equals menuNme; the comparison is exact and
        /// case-sensitive.
        /// </summary>
        public IObservable<Unit> ExecuteHelpLineCall(string menuNme)
        {
            try
            {
                var callHelpLineNumber = ContactDetails.Where(x => x.RoleName == menuNme).Select(x => x.ContactNo).FirstOrDefault();
                // A ContactNo containing '/' opens HelpLinePopup with the whole contact entry; any
                // other value is passed unchanged to the platform phone dialer.
                if (callHelpLineNumber.Contains('/'))
                {
                    HelpLinePopup hp = new HelpLinePopup(ContactDetails.Where(x => x.RoleName == menuNme).FirstOrDefault());
                    Application.Current.MainPage.ShowPopup(hp);

                }
                else
                {
                    PhoneDialer.Default.Open(callHelpLineNumber);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, and a completed observable is returned either way.
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }
        #endregion

    }
}
