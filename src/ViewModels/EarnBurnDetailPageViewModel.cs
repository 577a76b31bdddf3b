/*
 * Drives a detail page with two panels, one for scanning and one for entering a code; the two tab
 * commands switch between them so that one is shown and the other hidden. The page also shows a
 * notification badge whose count is read once at construction, and has commands to open
 * notifications, open contact help, or go back. Each command queues its work onto the main thread
 * and returns a completed observable at once.
 */
using ReactiveUI;
using System;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class EarnBurnDetailPageViewModel : ReactiveUI.ReactiveObject
    {
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> NotificationCommand { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> HelpSupportCommand { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> BackRedirectCommand { get; }
       
        /// <summary>
        /// With internal set, code in the same assembly can replace the tab commands after
        /// construction.
        /// </summary>
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ThePromotionTabClicked { get; internal set; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> TheUpdateTabClicked { get; internal set; }

        #region Bindable_properties
        /// <summary>
        /// Starts true while showEnterCodeTab starts false, so the scan panel is shown first. Each
        /// tab command sets one flag of the pair to true and the other to false.
        /// </summary>
        bool showScanTab = true;
        public bool ShowScanTab
        {
            get { return this.showScanTab; }
            set { this.RaiseAndSetIfChanged(ref this.showScanTab, value); }
        }
        bool showEnterCodeTab;
        public bool ShowEnterCodeTab
        {
            get { return this.showEnterCodeTab; }
            set { this.RaiseAndSetIfChanged(ref this.showEnterCodeTab, value); }
        }
        private string _notificationCount;
        public string NotificationCount
        {
            get => _notificationCount;
            set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
        }
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
        }

        private bool _notificationCountVisible;
        #endregion


        /// <summary>
        /// Only the commands and the badge are set up here; neither argument is read.
        /// </summary>
        public EarnBurnDetailPageViewModel(string programCode, string userName)
        {
            ThePromotionTabClicked = ReactiveUI.ReactiveCommand.Create(() => { ExecuteThePromotionTabClickedCommand(); }); ;
            TheUpdateTabClicked = ReactiveUI.ReactiveCommand.Create(() => { ExecuteTheUpdateTabClickedCommand(); }); ;
            NotificationCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            NotificationCount = AppConstants.NotificationCount.ToString();
            // The badge is hidden unless the count is positive. For example, 3 shows "3", and 0
            // hides the badge.
            NotificationCountVisible = (AppConstants.NotificationCount > 0 ? true : false);
        }
        private System.IObservable<System.Reactive.Unit> ExecuteNotificationCommand()
        {
            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(async () =>
            {
                // Pushes a new NotificationPage onto MainPage's stack.
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }
        private System.IObservable<System.Reactive.Unit> ExecuteHelpSupportCommand()
        {
            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(async () =>
            {
                // Pushes a new ContactUsPage onto MainPage's stack.
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }
        private System.IObservable<System.Reactive.Unit> ExecuteBackRedirectCommand()
        {
            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(async () =>
            {
                // Returns to the previous page on MainPage's stack.
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PopAsync();
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        [Obsolete]
        private System.IObservable<System.Reactive.Unit> ExecuteThePromotionTabClickedCommand()
        {
            // The code panel is hidden before the scan panel is shown, and both changes happen in
            // one main-thread callback.
            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
            {
                ShowEnterCodeTab = false;
                ShowScanTab = true;
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }
        [Obsolete]
        private System.IObservable<System.Reactive.Unit> ExecuteTheUpdateTabClickedCommand()
        {
            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
            {
                // Mirrors the promotion tab: the scan panel is hidden first, then the code panel
                // is shown.
                ShowScanTab = false;
                ShowEnterCodeTab = true;
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }
    }
}
