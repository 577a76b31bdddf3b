/*
 * Fills the home page's current-booking card and a short list of the user's other vehicles from
 * the view model's vehicle appointments. It also wires tap navigation, a small horizontal scroll
 * nudge and background colours that follow the view model. The card is rebuilt when the
 * placeholder view loads and again whenever the view model's spinner and app-load flags ask for a
 * reload. OnAppearing registers its reactive subscriptions in _appearingDisposables, and
 * OnDisappearing clears them, so each appearance starts with one fresh set. Tap and interaction
 * handlers go into Disposables instead, which this page does not clear.
 */
using DormeDex.ViewModels;
using DormeDex.Controls;
using System.Reactive.Disposables;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DormeDex.Services;
using DormeDex.Views.Onboarding;
using System.Linq;
using DormeDex.Utilities;
using Microsoft.Maui.Layouts;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;
using Font = Microsoft.Maui.Font;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Linq;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.SharedComponent;
using Application = Microsoft.Maui.Controls.Application;

namespace DormeDex.Views;
public partial class HomePage : ReactiveContentPage<HomeViewModel>
{

    /// <summary>
    /// Rebuilt on every call to PlaceHolderView_Loaded; it stays null when the view model, its
    /// appointment model or its vehicle list is null.
    /// </summary>
    public List<UserVehicle>? vehiclesList;

    /// <summary>
    /// Clear disposes every subscription it holds and keeps the collection reusable, so the next
    /// OnAppearing can add to it again.
    /// </summary>
    private readonly CompositeDisposable _appearingDisposables = new CompositeDisposable();

    public HomePage()
    {
        InitializeComponent();
        // The card is first filled when the placeholder view loads, not in the constructor, so the
        // named controls and the bound view model exist by then.
        PlaceHolderView.Loaded += PlaceHolderView_Loaded;
    }

    private void PlaceHolderView_Loaded(object? sender, EventArgs e)
    {
        // All the work is dispatched to the UI thread, because this method is also called from
        // reactive subscriptions that may run on other threads.
        this.Dispatcher.Dispatch(() =>
        {
            // Each appointment vehicle becomes a UserVehicle. ImageUrl takes the service base URL
            // with every "/dsfauto" and "/api" segment removed and appends ImageString with no
            // separator, so "base/dsfauto/api" plus "x.png" gives "basex.png".
            vehiclesList = ViewModel?.MyVehicleAppointmentModel?.Vehicle?.Select(a => new UserVehicle
            {
                BookingId = a.BookingId,
                Brand = a.Brand,
                Model = a.Model,
                DealerName = a.DealerName,
                DealerCode = a.DealerCode,
                Variant = a.Variant,
                ImageString = a.ImageString,
                PickupStatus = a.PickupStatus,
                FromTime = a.FromTime,
                ToTime = a.ToTime,
                EstimatedCost = a.EstimatedCost,
                FinalDealerName = a.FinalLocation?.DealerName ?? string.Empty,
                FinalLocation = a.FinalLocationString,
                DropLocation = a.DropLocationString,
                Cost = a.Cost,
                BookingDate = a.BookingDate,
                RegistrationNumber = a.RegistrationNumber,
                ImageUrl = BaseURLHandler.GetBaseURL().ServiceBaseURL.Replace("/dsfauto", "").Replace("/api", "") + a.ImageString,
            }
            ).ToList();


            // Finds the first registration whose UserId equals the current user's phone number,
            // then the first vehicle with that registration's BookingId; the result is null when
            // either lookup finds nothing.
            var responseVehicle = vehiclesList?.Where(a=>a.BookingId == ViewModel?.RegisterAndVerificationModelList?.Where(a=>a.UserId == ViewModel?.CurrentUser?.PhoneNumber)?.FirstOrDefault()?.BookingId).FirstOrDefault();
            var vehicleId = VehicleDetails.SelectedVehicleId;

            // With no selected vehicle the card keeps whatever it already shows, including any
            // earlier booking details.
            if (vehicleId is null)
            {
                return;
            }

            // The card shows booking details only when the selected vehicle is the current user's
            // registered booking; any other selection gets the placeholder text below.
            if (vehicleId == responseVehicle?.BookingId)
            {
                // The track-visit button is shown only for an "aftersales" car type, compared
                // case-insensitively through ToLower, when the booking status equals the Completed
                // status id.
                Login.ShowTrackVisitBtn = ViewModel?.MyVehicleAppointmentModel?.CarType.ToLower() == "aftersales" && Login.BookingStatus == Infrastructure.BookingStatus.Completed.Id();

                // A final location equal to the AddVisitCaps text is shown with the AddVisit
                // wording instead.
                preferredDealership.Text = responseVehicle?.FinalLocation == Resource.AddVisitCaps ? Resource.AddVisit : responseVehicle?.FinalLocation;
                pickupDealership.Text = responseVehicle?.FinalDealerName is null ? responseVehicle?.DealerName : responseVehicle?.FinalDealerName;
                bookingStatus.Text = VehicleDetails.PickUpAddressrType;
                this.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(0.5), () =>
                {
                    // Shows the booking date in AppConstants.DateFormat0 for the current culture,
                    // then a comma and the formatted start time.
                    bookingDate.Text = $"{ViewModel?.MyVehicleAppointmentModel?.BookingDate?.ToString(AppConstants.DateFormat0, CultureHelper.GetCurrentCultureInfo())}, {ViewModel?.MyVehicleAppointmentModel?.FromTimeFormatted}";
                });

                vehicleImage.Source = ImageSource.FromUri(new Uri(Login.ImageBaseUrl + responseVehicle?.ImageString));
                bookingCost.Text = responseVehicle?.EstimatedCost;
                if (ViewModel?.MyVehicleAppointmentModel?.Vehicle != null)
                {
                    // The list leaves out the registered booking and keeps at most three vehicles;
                    // for example, five vehicles including the registered one leave four, and the
                    // first three are shown.
                    myVehiclesView.ItemsSource = vehiclesList?.Where(v => v.BookingId != ViewModel?.RegisterAndVerificationModelList?.Where(a => a.UserId == ViewModel?.CurrentUser?.PhoneNumber)?.FirstOrDefault()?.BookingId)?.Take(3).ToList();
                    Login.IsBookingClosed = true;
                }
            }
            else
            {
                // Placeholder state: every text field shows the AddVisit wording except the
                // status, and a bundled placeholder image is used.
                preferredDealership.Text = Resource.AddVisit;
                pickupDealership.Text = Resource.AddVisit;
                bookingStatus.Text = Resource.BookingStatus1;
                bookingDate.Text = Resource.AddVisit;
                vehicleImage.Source = ImageSource.FromFile("client_images_coming_soon.svg");
            }

        });
    }

    protected override void OnAppearing()
    {

        base.OnAppearing();

        // Only RefreshView changes colour with IsBackGroundImage; adObjectsCV gets the PrimaryT
        // resource in both branches.
        ViewModel?.WhenAnyValue(x => x.IsBackGroundImage).Subscribe(a =>
           {
               if (a)
               {
                   Dispatcher.Dispatch(() =>
                  {
                      RefreshView.BackgroundColor = (Color?)Application.Current?.Resources["PrimaryT"];
                      adObjectsCV.BackgroundColor = (Color?)Application.Current?.Resources["PrimaryT"];
                  });
               }
               else
               {
                   Dispatcher.Dispatch(() =>
                   {
                       RefreshView.BackgroundColor = (Color?)Application.Current?.Resources["PrimaryLightestGray"];
                       adObjectsCV.BackgroundColor = (Color?)Application.Current?.Resources["PrimaryT"];
                   });
               }
           }).DisposeWith(_appearingDisposables);

        // WhenAnyValue emits the current pair as soon as it subscribes, so a pending app load
        // reloads the card on appearing. When both flags are true, DataContext is also rebound
        // first. When the spinner is off and a load is required, the card is only reloaded. When
        // no load is required, nothing happens.
        ViewModel?.WhenAnyValue(vm => vm.IsPageSpinnerActive, X => X.IsAppLoadRequired).Subscribe(a =>
        {
            if(a.Item1 && a.Item2)
            {
                this.DataContext = ViewModel;
                PlaceHolderView_Loaded(this, EventArgs.Empty);
            }
            else if(!a.Item1 && a.Item2)
            {
                PlaceHolderView_Loaded(this, EventArgs.Empty);
            }
           
        }).DisposeWith(_appearingDisposables);

        // The header shows FullName after every emission, whatever the value; a true value also
        // rebinds DataContext to the view model.
        ViewModel?.WhenAnyValue(vm => vm.IsAppLoadRequired).Subscribe(a =>
        {
           if(a == true)
            {
                Dispatcher.Dispatch(() =>
                {
                    headerLabel.Text = ViewModel?.FullName;
                });
                this.DataContext = ViewModel;
            }
            Dispatcher.Dispatch(() =>
            {
                headerLabel.Text = ViewModel?.FullName;
            });
        }).DisposeWith(_appearingDisposables);
        adObjectsCV.EmptyView = new NoAdEmptyView();
        // RemoveBannerIfExpired must run before SetwidgetBackGround because it can change
        // AdGroups; for example, 7 groups become 6, and the count check then applies the widget
        // colours.
        RemoveBannerIfExpired();
        SetwidgetBackGround();
        HandleClickEvent();
        HandleNotificationEvent();
        // Each of these views gets the delayed scroll nudge when it loads; a null view is skipped.
        RegisterScrollHandlers(registersScrollView);
        RegisterScrollHandlers(TestDriveCarsCV);
        RegisterScrollHandlers(myVehiclesView);
        RegisterScrollHandlers(adObjectsCV);
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Hides the navigation bar each time the page is navigated to.
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
    {
        base.OnNavigatedFrom(args);
        // Stops any running pull-to-refresh spinner when the user leaves the page.
        RefreshView.IsRefreshing = false;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Disposing the OnAppearing subscriptions here keeps them from being added again on the
        // next appearance.
        _appearingDisposables.Clear();
    }

    private void RemoveBannerIfExpired()
    {
        if (ViewModel?.CustomerDetails is not null && !string.IsNullOrEmpty(ViewModel.CustomerDetails.RoDetails))
        {
            // DateTime.Parse reads RoDetails with the current culture and throws FormatException
            // if the text is not a date.
            var roDetail = DateTime.Parse(ViewModel.CustomerDetails.RoDetails);
            if (roDetail > DateTime.Now)
            {
                // Only while that date is in the future: 8 ad groups hide both ad collections, 7
                // lose the group at index 5, and any other count is left alone.
                if (ViewModel.AdGroups.Count is 8)
                {
                    TestDriveCarsCV.IsVisible = false;
                    adObjectsCV.IsVisible = false;
                }
                else if (ViewModel.AdGroups.Count is 7)
                {
                    ViewModel.AdGroups.RemoveAt(5);
                }
            }
        }
    }

    private void SetwidgetBackGround()
    {
        // The count falls back to 0 when there is no view model.
        var count = ViewModel?.AdGroups.Count() ?? 0;
        // Exactly one of the two name labels is visible: customerName when FullName is null or
        // empty, and nameLable otherwise.
        customerName.IsVisible = string.IsNullOrEmpty(ViewModel?.FullName);
        nameLable.IsVisible = !customerName.IsVisible;

        // Only a count of exactly 6 sets these widget colours and shows the ad collection; other
        // counts keep the colours set in XAML.
        if (count is 6)
        {
            testDrive.BackgroundColor = AppResources.Secondary100;
            adObjectsCV.IsVisible = true;
            ashoka.BackgroundColor = AppResources.Secondary100;
            accessories.BackgroundColor = AppResources.Secondary100;
            Discover.BackgroundColor = AppResources.Secondary100;
            offerss.BackgroundColor = AppResources.Secondary100;
            testDrive.BackgroundColor = AppResources.Secondary100;
        }
    }

    private void HandleClickEvent()
    {
        // Each tap handler plays the tap animation on the tapped container first, then pauses
        // briefly before pushing the next page.
        Disposables.Add(myVehiclesView.Events().ItemTapped.Subscribe(async obj =>
        {
                await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)obj.ItemContainer);
                var selectedVehicle = (UserVehicle)obj.Data;
            if (selectedVehicle is not null)
            {
                // The selected vehicle is stored on the shared view model before
                // MyPastAppointments is created with that same view model.
                this.ViewModel.SelectedVehicle = selectedVehicle;
                await Task.Delay(10);
                Shell.Current.Navigation.PushAsync(new MyPastAppointments(ViewModel));
            }
        }));

        Disposables.Add(customerDetailsView.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            await Task.Delay(10);
            Shell.Current.Navigation.PushAsync(new MyCustomerDetails(ViewModel));
        }));

        Disposables.Add(timerView.Events().Tap.Subscribe(async (x) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)x);
            await Task.Delay(10);
            Shell.Current.Navigation.PushAsync(new MyPastAppointments(ViewModel));

        }));

        // These handlers answer the view model's AnalyzeScroll and StopScrollTimer interactions
        // with the page methods of the same names; AnalyzeScroll receives the interaction's input.
        Disposables.Add(this.ViewModel.AnalyzeScroll.RegisterHandler(async (obj) =>
        {
            AnalyzeScroll(obj.Input);
        }));

        Disposables.Add(this.ViewModel.StopScrollTimer.RegisterHandler(async (obj) =>
        {
            StopScrollTimer();
        }));
    }

    private void AnalyzeScroll(ItemInfo info)
    {
    }

    private void StopScrollTimer()
    {
    }

    private void HandleNotificationEvent()
    {
        // Test drive and self service both open MyServiceAppointmentsPage, privilege opens
        // MyPastAppointments, and delight opens accessory vehicle selection for a new visit.
        Disposables.Add(bookTestDrive.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            await Task.Delay(10);
            Shell.Current.Navigation.PushAsync(new MyServiceAppointmentsPage(ViewModel));
        }));

        Disposables.Add(bookSelfService.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            await Task.Delay(10);
            Shell.Current.Navigation.PushAsync(new MyServiceAppointmentsPage(ViewModel));
        }));

        Disposables.Add(bookAshoka.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            await Task.Delay(10);
        }));

        Disposables.Add(bookPrivilege.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            await Task.Delay(10);
            Shell.Current.Navigation.PushAsync(new MyPastAppointments(ViewModel));
        }));

        Disposables.Add(bookDelight.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            // The null-coalescing fallback lets the await finish at once when there is no current
            // Shell.
            await (Shell.Current?.Navigation.PushAsync(new ChooseVehicleForAccessories(ViewModel, NavigationType.NewVisit, canBack: true)) ?? Task.CompletedTask);
        }));

        Disposables.Add(bookDiscounts.Events().Tap.Subscribe(async (uiView) =>
        {
            await TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView);
            await Task.Delay(10);
            var obj = new MapDealerPage(ViewModel);
        }));

        // SelectMany waits for the animation task to finish, so the invite onboarding page is
        // pushed only after the animation ends.
        Disposables.Add(leadCard.Events().Tap.SelectMany(uiView => TapAnimationHelper.ApplyTapAnimation(this, (Controls.Base.NPressable)uiView)).Subscribe(a =>
        {
            Shell.Current.Navigation.PushAsync(new InviteNFriendOnboardingPage(ViewModel));
        }));
    }

    private void RegisterScrollHandlers(RefreshingScrollView? scrollView)
    {
        if (scrollView == null) return;

        scrollView.Loaded += (s, e) =>
        {
            // Each time the view loads, a continuation runs about 20 ms later on a pool thread and
            // dispatches back to the UI thread. That dispatch scrolls 22 units right of the
            // current position with animation; for example, ScrollX 0 becomes 22.
            _ = Task.Delay(20).ContinueWith(_ =>
            {
                Dispatcher.Dispatch(async () => await scrollView.ScrollToAsync(scrollView.Content, new Point(scrollView.ScrollX + 22, scrollView.ScrollY), true));
            });
        };
    }
}
