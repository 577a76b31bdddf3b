/*
 * Drives the home screen of a points-and-tiers app. It loads the signed-in profile's point totals,
 * tier benefits, survey status and unread notification count, and exposes them as bindable
 * ReactiveUI properties alongside commands that push other pages. The constructor settles the
 * program code, prepares the collections and commands, then starts four async void loaders in a
 * fixed order. Each loader runs synchronously up to its first await and then completes on its own.
 * The loaders read the shared static AppConstants profile and write results back to it.
 * SetUIComponents does most of the work: it fetches dashboard data, then benefit data, then maps
 * the tier onto colours, images, labels and visibility flags.
 */
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Services;
using DormeDex.Views;
using Languages = DormeDex.Models.Languages;
using Launcher = Microsoft.Maui.ApplicationModel.Launcher;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// Most properties follow one pattern: a backing field plus a setter that calls
    /// RaiseAndSetIfChanged. That setter assigns the value and raises PropertyChanged only when the
    /// new value differs, so assigning the same value twice does not refresh the view. ProgramCode,
    /// SurveyDetails, DashboardValues and BenefitDataValues are plain auto-properties and raise
    /// nothing when replaced.
    /// </summary>
    public class HomeViewModel : ReactiveObject
    {
        /// <summary>
        /// This backing field is public, but writes should go through IsNewUI. Assigning the field
        /// directly changes the value without raising a change notification, so bound views keep
        /// showing the old state.
        /// </summary>
        public bool _isNewUI;
        private string _earnedPoints;
        private string _redeemedPoints;
        private string _balancePoints;
        private string _homeBanner;
        private string _tierType;
        private string _welComeText;
        private bool _languageDDVisible;
        private Brush _memberSolidBrush;
        private Brush _bronzeSolidBrush;
        private Brush _silverSolidBrush;
        private Brush _goldSolidBrush;
        private Brush _platinumSolidBrush;
        private ImageSource _memberActiveImage;
        private ImageSource _bronzeActiveImage;
        private ImageSource _silverActiveImage;
        private ImageSource _goldActiveImage;
        private ImageSource _platinumActiveImage;
        private string _memberText;
        private string _memberNextTierPoint;
        private string _bronzetext;
        private string _bronzeNextTierPoint;
        private string _silverText;
        private string _silverNextTierPoint;
        private string _goldNextText;
        private string _goldNextTierPoint;
        private string _platinumText;
        private string _platinumNextTierPoint;
        private string _basePoints;
        private string _bonusPoints;
        private string _financialYear;
        private ImageSource _profilePicture;
        private bool _memberPointRequiredVisible;
        private bool _bronzePointRequiredVisible;
        private bool _silverPointRequiredVisible;
        private bool _goldPointRequiredVisible;
        private bool _platinumPointRequiredVisible;
        /// <summary>
        /// Public like _isNewUI; setting it directly instead of through BadgeSource bypasses
        /// RaiseAndSetIfChanged and leaves the badge image in the view unchanged.
        /// </summary>
        public ImageSource _badgeSource;
        private string _expiringText;
        private string _expiringPoint;
        /// <summary>
        /// Holds the dashboard entries shown as a list when the benefit response says the tier
        /// layout is not in use; assigned the same list object that DashboardValues.dashboards
        /// refers to.
        /// </summary>
        private List<DashboardPoints> _pointSummary;
        private bool _pointSummaryVisible;
        private bool _lineProgressVisible;
        private bool _baseBonusPointsVisibile;
        private bool _panCardIsVisible;
        private bool _program3Visible;
        private string _notificationCount;
        private bool _notificationCountVisible;
        /// <summary>
        /// Filled with the fixed set of seven language choices in SetUIComponents, and only when
        /// the role is not "msrdsr"; otherwise it stays an empty collection.
        /// </summary>
        private ObservableCollection<Languages> _language;
        private Languages _selectedLanguageItem;

        /// <summary>
        /// Copied from BenefitDataValues.IsNewUI after a successful benefit call; true switches
        /// SetUIComponents into the tier-ladder branch, false into the plain point-summary list.
        /// </summary>
        public bool IsNewUI
        {
            get => _isNewUI;
            set => this.RaiseAndSetIfChanged(ref _isNewUI, value);
        }

        /// <summary>
        /// Resolved once in the constructor, either from the argument or from the profile. The
        /// dashboard and benefit calls and PointSummaryPage use it, while the notification, survey
        /// and most navigation code read the profile's program code directly.
        /// </summary>
        public string ProgramCode { get; set; }

        /// <summary>
        /// EarnedPoints, RedeemedPoints and BalancePoints come from dashboards[0], [1] and [2] by
        /// position. Each falls back to an empty string when the list is too short or that entry's
        /// value is null or empty.
        /// </summary>
        public string EarnedPoints
        {
            get => _earnedPoints;
            set => this.RaiseAndSetIfChanged(ref _earnedPoints, value);
        }

        public string RedeemedPoints
        {
            get => _redeemedPoints;
            set => this.RaiseAndSetIfChanged(ref _redeemedPoints, value);
        }

        public string BalancePoints
        {
            get => _balancePoints;
            set => this.RaiseAndSetIfChanged(ref _balancePoints, value);
        }

        public string HomeBanner
        {
            get => _homeBanner;
            set => this.RaiseAndSetIfChanged(ref _homeBanner, value);
        }

        public string TierType
        {
            get => _tierType;
            set => this.RaiseAndSetIfChanged(ref _tierType, value);
        }

        public string WelComeText
        {
            get => _welComeText;
            set => this.RaiseAndSetIfChanged(ref _welComeText, value);
        }

        public bool LanguageDDVisible
        {
            get => _languageDDVisible;
            set => this.RaiseAndSetIfChanged(ref _languageDDVisible, value);
        }

        /// <summary>
        /// Each of the five tier slots gets Brush.Green when the member's working tier has reached
        /// that slot and Brush.Gray above it. For example, working tier "Silver" under TMG colours
        /// Member, Bronze and Silver green and leaves Gold and Platinum gray.
        /// </summary>
        public Brush MemberSolidBrush
        {
            get => _memberSolidBrush;
            set => this.RaiseAndSetIfChanged(ref _memberSolidBrush, value);
        }

        public Brush BronzeSolidBrush
        {
            get => _bronzeSolidBrush;
            set => this.RaiseAndSetIfChanged(ref _bronzeSolidBrush, value);
        }

        public Brush SilverSolidBrush
        {
            get => _silverSolidBrush;
            set => this.RaiseAndSetIfChanged(ref _silverSolidBrush, value);
        }

        public Brush GoldSolidBrush
        {
            get => _goldSolidBrush;
            set => this.RaiseAndSetIfChanged(ref _goldSolidBrush, value);
        }

        public Brush PlatinumSolidBrush
        {
            get => _platinumSolidBrush;
            set => this.RaiseAndSetIfChanged(ref _platinumSolidBrush, value);
        }

        /// <summary>
        /// Slot images switch to an "_active" file for reached slots; unreached slots use
        /// badge_tier.svg, or platinum_badge_tier.svg for the last slot. They are only assigned
        /// when the profile's program code is exactly "TMG" or "TMC".
        /// </summary>
        public ImageSource MemberActiveImage
        {
            get => _memberActiveImage;
            set => this.RaiseAndSetIfChanged(ref _memberActiveImage, value);
        }

        public ImageSource BronzeActiveImage
        {
            get => _bronzeActiveImage;
            set => this.RaiseAndSetIfChanged(ref _bronzeActiveImage, value);
        }

        public ImageSource SilverActiveImage
        {
            get => _silverActiveImage;
            set => this.RaiseAndSetIfChanged(ref _silverActiveImage, value);
        }

        public ImageSource GoldActiveImage
        {
            get => _goldActiveImage;
            set => this.RaiseAndSetIfChanged(ref _goldActiveImage, value);
        }

        public ImageSource PlatinumActiveImage
        {
            get => _platinumActiveImage;
            set => this.RaiseAndSetIfChanged(ref _platinumActiveImage, value);
        }

        /// <summary>
        /// Slot labels come from AppResources. Under TMC the five slots are relabelled Bronze,
        /// Silver, Gold, Diamond, Platinum, so MemberText carries the Bronze string and GoldText
        /// the Diamond string.
        /// </summary>
        public string MemberText
        {
            get => _memberText;
            set => this.RaiseAndSetIfChanged(ref _memberText, value);
        }

        /// <summary>
        /// Within one WorkingTier case, at most one of the five NextTierPoint properties receives
        /// PointstoReachNextTier and the rest are cleared to empty. The "Diamond" and default cases
        /// touch none of them.
        /// </summary>
        public string MemberNextTierPoint
        {
            get => _memberNextTierPoint;
            set => this.RaiseAndSetIfChanged(ref _memberNextTierPoint, value);
        }

        public string BronzeText
        {
            get => _bronzetext;
            set => this.RaiseAndSetIfChanged(ref _bronzetext, value);
        }

        public string BronzeNextTierPoint
        {
            get => _bronzeNextTierPoint;
            set => this.RaiseAndSetIfChanged(ref _bronzeNextTierPoint, value);
        }

        public string SilverText
        {
            get => _silverText;
            set => this.RaiseAndSetIfChanged(ref _silverText, value);
        }

        public string SilverNextTierPoint
        {
            get => _silverNextTierPoint;
            set => this.RaiseAndSetIfChanged(ref _silverNextTierPoint, value);
        }

        /// <summary>
        /// Reads and writes _goldNextText, not a field named after GoldText.
        /// </summary>
        public string GoldText
        {
            get => _goldNextText;
            set => this.RaiseAndSetIfChanged(ref _goldNextText, value);
        }

        public string GoldNextTierPoint
        {
            get => _goldNextTierPoint;
            set => this.RaiseAndSetIfChanged(ref _goldNextTierPoint, value);
        }

        public string PlatinumText
        {
            get => _platinumText;
            set => this.RaiseAndSetIfChanged(ref _platinumText, value);
        }

        public string PlatinumNextTierPoint
        {
            get => _platinumNextTierPoint;
            set => this.RaiseAndSetIfChanged(ref _platinumNextTierPoint, value);
        }

        /// <summary>
        /// BasePoints, BonusPoints and FinancialYear are filled from the benefit response only in
        /// the tier-layout branch (IsNewUI true); otherwise they stay null.
        /// </summary>
        public string BasePoints
        {
            get => _basePoints;
            set => this.RaiseAndSetIfChanged(ref _basePoints, value);
        }

        public string BonusPoints
        {
            get => _bonusPoints;
            set => this.RaiseAndSetIfChanged(ref _bonusPoints, value);
        }

        public string FinancialYear
        {
            get => _financialYear;
            set => this.RaiseAndSetIfChanged(ref _financialYear, value);
        }

        /// <summary>
        /// Built from the base64 text in BenefitDataValues.ProfilePic; the decoded bytes are
        /// captured and wrapped in a fresh MemoryStream each time the image source asks for its
        /// stream.
        /// </summary>
        public ImageSource ProfilePicture
        {
            get => _profilePicture;
            set => this.RaiseAndSetIfChanged(ref _profilePicture, value);
        }

        /// <summary>
        /// These five flags mark which slot shows a "points required" hint. SetUIComponents resets
        /// all of them to false before loading, and only the TMG ActualTier switch turns one back
        /// on.
        /// </summary>
        public bool MemberPointRequiredVisible
        {
            get => _memberPointRequiredVisible;
            set => this.RaiseAndSetIfChanged(ref _memberPointRequiredVisible, value);
        }

        public bool BronzePointRequiredVisible
        {
            get => _bronzePointRequiredVisible;
            set => this.RaiseAndSetIfChanged(ref _bronzePointRequiredVisible, value);
        }

        public bool SilverPointRequiredVisible
        {
            get => _silverPointRequiredVisible;
            set => this.RaiseAndSetIfChanged(ref _silverPointRequiredVisible, value);
        }

        public bool GoldPointRequiredVisible
        {
            get => _goldPointRequiredVisible;
            set => this.RaiseAndSetIfChanged(ref _goldPointRequiredVisible, value);
        }

        public bool PlatinumPointRequiredVisible
        {
            get => _platinumPointRequiredVisible;
            set => this.RaiseAndSetIfChanged(ref _platinumPointRequiredVisible, value);
        }

        /// <summary>
        /// Set per WorkingTier to one of the "_champ" or "members" images; the "Diamond" and
        /// default cases leave it unchanged.
        /// </summary>
        public ImageSource BadgeSource
        {
            get => _badgeSource;
            set => this.RaiseAndSetIfChanged(ref _badgeSource, value);
        }

        /// <summary>
        /// ExpiringText and ExpiringPoint both come from dashboards[3], text and value
        /// respectively. Each is empty when there are fewer than four entries or that field is null
        /// or empty.
        /// </summary>
        public string ExpiringText
        {
            get => _expiringText;
            set => this.RaiseAndSetIfChanged(ref _expiringText, value);
        }

        public string ExpiringPoint
        {
            get => _expiringPoint;
            set => this.RaiseAndSetIfChanged(ref _expiringPoint, value);
        }

        /// <summary>
        /// Bound list of dashboard entries; replaced by DashboardValues.dashboards only when the
        /// benefit call succeeds with IsNewUI false.
        /// </summary>
        public List<DashboardPoints> PointSummary
        {
            get => _pointSummary;
            set => this.RaiseAndSetIfChanged(ref _pointSummary, value);
        }

        /// <summary>
        /// Starts true in SetUIComponents and is forced to false when the tier layout is used, so
        /// the list and the tier ladder are not shown together.
        /// </summary>
        public bool PointSummaryVisible
        {
            get => _pointSummaryVisible;
            set => this.RaiseAndSetIfChanged(ref _pointSummaryVisible, value);
        }

        /// <summary>
        /// Taken directly from BenefitDataValues.IsLineProgressVisible on a successful benefit
        /// call, in both layouts.
        /// </summary>
        public bool LineProgressVisible
        {
            get => _lineProgressVisible;
            set => this.RaiseAndSetIfChanged(ref _lineProgressVisible, value);
        }

        /// <summary>
        /// Starts true and, in the tier layout only, is overridden by
        /// BenefitDataValues.IsNewBasePointUI.
        /// </summary>
        public bool BaseBonusPointsVisibile
        {
            get => _baseBonusPointsVisibile;
            set => this.RaiseAndSetIfChanged(ref _baseBonusPointsVisibile, value);
        }

        /// <summary>
        /// True exactly when the profile's pancardno is null or empty; computed once by
        /// GetPanCardStatus.
        /// </summary>
        public bool PanCardIsVisible
        {
            get => _panCardIsVisible;
            set => this.RaiseAndSetIfChanged(ref _panCardIsVisible, value);
        }

        /// <summary>
        /// False only for the "program3" role; every other role, including an unknown or null role,
        /// gets true.
        /// </summary>
        public bool Program3Visible
        {
            get => _program3Visible;
            set => this.RaiseAndSetIfChanged(ref _program3Visible, value);
        }

        /// <summary>
        /// Text form of the unread total returned by the notification service; left null if that
        /// call fails or returns a non-OK status.
        /// </summary>
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }

        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }

        /// <summary>
        /// Source for the language picker; each entry pairs a display name with a culture code such
        /// as "hi-IN".
        /// </summary>
        public ObservableCollection<DormeDex.Models.Languages> Language
        {
            get => _language;
            set => this.RaiseAndSetIfChanged(ref _language, value);
        }

        /// <summary>
        /// Restored from the "SelectedLang" preference; null when the stored culture matches none
        /// of the seven entries or when the picker is hidden.
        /// </summary>
        public Languages SelectedLanguageItem
        {
            get => _selectedLanguageItem;
            set => this.RaiseAndSetIfChanged(ref _selectedLanguageItem, value);
        }

        /// <summary>
        /// Initialised to an empty instance in the constructor; the survey response itself is
        /// stored in AppConstants.SurveyDetails, not here.
        /// </summary>
        public Survey SurveyDetails { get; set; }
        /// <summary>
        /// Each command is built with ReactiveCommand.Create around a synchronous call, so
        /// executing it only queues navigation on the main thread and completes immediately.
        /// </summary>
        public ReactiveCommand<Unit, Unit> RedeemCommand { get; }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> EarnPointsCommand { get; }
        public ReactiveCommand<Unit, Unit> UpdateProfileCommand { get; }
        public ReactiveCommand<Unit, Unit> UpdatePasswordCommand { get; }
        public ReactiveCommand<Unit, Unit> PointSummaryCommand { get; }
        /// <summary>
        /// Starts as an empty instance and is replaced only when the dashboard call returns OK with
        /// success true; later code reads dashboards from whichever instance is current.
        /// </summary>
        public DashboardValues DashboardValues { get; set; } = new DashboardValues();
        /// <summary>
        /// Same rule as DashboardValues: the default instance survives any failed or unsuccessful
        /// benefit call.
        /// </summary>
        public BenefitDataValues BenefitDataValues { get; set; } = new BenefitDataValues();

        /// <summary>
        /// The argument wins when it is non-empty. A null or empty programcode falls back to the
        /// profile's program code, which must therefore already be loaded into
        /// AppConstants.Profile.
        /// </summary>
        public HomeViewModel(string programcode)
        {
            if (!string.IsNullOrEmpty(programcode))
            {
                ProgramCode = programcode;
            }
            else
            {
                ProgramCode = AppConstants.Profile.values.programcode;
            }

            // These must exist before the loaders start: SetUIComponents adds to Language
            // synchronously, before its first await, and a null collection there would throw and
            // be swallowed by its catch, skipping the whole load.
            PointSummary = new List<DashboardPoints>();
            SurveyDetails = new();
            Language = new ObservableCollection<Languages>();
            // The Execute methods return an observable, but these lambdas discard it; the
            // commands' own results are Unit from ReactiveCommand.Create.
            RedeemCommand = ReactiveCommand.Create(() =>
            {
                ExecuteRedeemCommand();
            });
            NotificationCommand = ReactiveCommand.Create(() =>
            {
                ExecuteNotificationCommand();
            });
            HelpSupportCommand = ReactiveCommand.Create(() =>
            {
                ExecuteHelpSupportCommand();
            });
            EarnPointsCommand = ReactiveCommand.Create(() =>
            {
                ExecuteEarnPointsCommand();
            });

            UpdateProfileCommand = ReactiveCommand.Create(() =>
            {
                ExecuteUpdateProfileCommand();
            });
            UpdatePasswordCommand = ReactiveCommand.Create(() =>
            {
                ExecuteUpdatePasswordCommand();
            });
            PointSummaryCommand = ReactiveCommand.Create(() =>
            {
                ExecutePointSummaryCommand();
            });
            // Each call is async void, so the constructor does not wait for them. GetPanCardStatus
            // has no await and finishes here; the other three run up to their first service call
            // and then complete later in whatever order the responses arrive.
            GetServeyStatus();
            GetPanCardStatus();
            SetUIComponents();
            GetNotificationCount();
        }

        /// <summary>
        /// Fetches the unread notification total for the profile's program code and publishes it
        /// both to AppConstants.NotificationCount and to the bound badge properties. A null
        /// response or non-OK status leaves every value unchanged.
        /// </summary>
        private async void GetNotificationCount()
        {
            try
            {
                // Shows the shared UserDialogs loading overlay; SetUIComponents drives the same
                // overlay while it loads.
                UserDialogs.Instance.ShowLoading("Please Wait");
                var Getnotificationresponse = await App.notificationService.NotificationCount(AppConstants.Profile.values.programcode);
                if (Getnotificationresponse != null && Getnotificationresponse.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Assumes the response body deserialises to an object with values.total; a
                    // missing values object throws, and the catch below only logs it and hides the
                    // overlay.
                    var data = JsonSerializer.Deserialize<notificationCount>(Getnotificationresponse.Content);
                    int count = data.values.total;
                    // Stored globally as an int so other screens can read the count without
                    // calling the service again.
                    AppConstants.NotificationCount = count;
                    NotificationCount = count.ToString();
                    // The badge is hidden at zero. For example, total 0 yields NotificationCount
                    // "0" with NotificationCountVisible false, and total 3 yields "3" with the
                    // badge shown.
                    NotificationCountVisible = count > 0;
                }

                // Reached on both the OK and the non-OK path, so the overlay is hidden whenever no
                // exception is thrown.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                // Any failure, including a deserialisation error, is written to the console and
                // otherwise ignored, leaving the previous count in place.
                Console.WriteLine(e);
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Every navigation method follows the same shape: it queues a PushAsync onto the main
        /// thread and returns Observable.Return(Unit.Default) at once, so the page is pushed after
        /// the command has already completed.
        /// </summary>
        private IObservable<Unit> ExecutePointSummaryCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Uses the constructor-resolved ProgramCode, which may differ from the profile's
                // code when one was passed in.
                await Application.Current.MainPage.Navigation.PushAsync(new PointSummaryPage(ProgramCode));
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteEarnPointsCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Passes AppConstants.LoginUserName as it stands; unlike the redeem and profile
                // commands, this one does not reload it from Preferences first.
                await Application.Current.MainPage.Navigation.PushAsync(new EarnHistoryPage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteUpdatePasswordCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new UpdatePasswordPage());
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteUpdateProfileCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Refreshes the global user name from the "loginUserName" preference before
                // navigating; it becomes an empty string when the preference is absent.
                AppConstants.LoginUserName = Preferences.Get("loginUserName", string.Empty);
                // Chooses the profile editor by exact, case-sensitive role string; any role other
                // than "retailer", "mechanic" or "program3" pushes nothing.
                if (AppConstants.Profile.values.currentrole == "retailer")
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new UpdateRetailerProfilePage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
                }
                else if (AppConstants.Profile.values.currentrole == "mechanic")
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new UpdateMechanicProfilePage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
                }
                else if (AppConstants.Profile.values.currentrole == "program3")
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new UpdateReborerProfilePage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
                }
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteRedeemCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                
                // Reloads the user name from Preferences, as the profile command does, so
                // RewardsCategoryPage receives the stored value rather than a possibly stale
                // global.
                AppConstants.LoginUserName = Preferences.Get("loginUserName", string.Empty);
                await Application.Current.MainPage.Navigation.PushAsync(new RewardsCategoryPage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });

            return System.Reactive.Linq.Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Method to check pan card status
        /// </summary>
        private async void GetPanCardStatus()
        {
            try
            {
                // Decides visibility solely from the profile's pancardno: null or empty shows the
                // card, any other text hides it. The method contains no await, so it runs to
                // completion inside the constructor call.
                if (string.IsNullOrEmpty(AppConstants.Profile.values.pancardno))
                {
                    PanCardIsVisible = true;
                }
                else
                {
                    PanCardIsVisible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to check survey status
        /// </summary>
        private async void GetServeyStatus()
        {
            // Runs only for programs "tmg" and "tmc", compared after lower-casing. It fetches
            // survey status, stores it globally, and opens at most one popup. Every exception,
            // such as a null program code throwing on ToLower, is swallowed with no message.
            try
            {
                if (AppConstants.Profile.values.programcode.ToLower() == "tmg" || AppConstants.Profile.values.programcode.ToLower() == "tmc")
                {
                    // This is the first await, so the constructor resumes here and this method
                    // finishes later.
                    var surveyResponse = await App.loginService.GetSurveyStatus();

                    // A non-OK status ends the method silently; only an OK response is parsed, and
                    // an OK response whose body says success is false produces the toast below.
                    if (surveyResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var surveyresult = JsonSerializer.Deserialize<SurveyDetails>(surveyResponse.Content);
                        if (surveyresult.success)
                        {
                            // Survey id, language list and the full values object are stored in
                            // AppConstants so the popups opened next, and other pages, can read
                            // them.
                            AppConstants.SurveyId = surveyresult.values.surveyId;
                            AppConstants.LanguageList = surveyresult.values.languageList;
                            AppConstants.SurveyDetails = surveyresult.values;
                            {
                                // The terms popup takes precedence. The language-selection popup
                                // opens only when terms is not true and surveyRequired is true; if
                                // neither flag is true, no popup opens.
                                if (surveyresult.values.terms == true)
                                {
                                    var poup = new TermsndConditionPopup();
                                    Application.Current.MainPage.ShowPopup(poup);
                                }
                                else if (surveyresult.values.surveyRequired == true)
                                {
                                    var languagePopup = new SelectLanguagePopup();
                                    Application.Current.MainPage.ShowPopup(languagePopup);
                                }
                            }
                        }
                        else
                        {
                            // The error body is expected to carry an error field, which is shown
                            // through the platform IToast dependency service.
                            var error = JsonSerializer.Deserialize<ErrorMessageResponse>(surveyResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(error.error);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to set respective UI conponents
        /// </summary>
        private async void SetUIComponents()
        {
            // Loads and maps everything the home screen displays. It sets defaults synchronously,
            // fetches dashboard data, may prompt for an app update, fetches benefit data, then may
            // open the garage popup. The finally block hides the loading overlay on every exit,
            // including the early return after opening the store.
            try
            {
                // The picker is hidden only for the exact role "msrdsr"; the language list is
                // built only when it is shown.
                LanguageDDVisible = !(AppConstants.Profile.values.currentrole == "msrdsr");
                if (LanguageDDVisible)
                {
                    DormeDex.Models.Languages English = new DormeDex.Models.Languages();
                    English.culture = "en-GB";
                    English.language = "English";
                    Language.Add(English);

                    DormeDex.Models.Languages Hindi = new DormeDex.Models.Languages();
                    Hindi.culture = "hi-IN";
                    Hindi.language = "Hindi";
                    Language.Add(Hindi);
                    DormeDex.Models.Languages Bengali = new DormeDex.Models.Languages();
                    Bengali.culture = "bn-IN";
                    Bengali.language = "Bengali";
                    Language.Add(Bengali);
                    DormeDex.Models.Languages Malayalam = new DormeDex.Models.Languages();
                    Malayalam.culture = "ml-IN";
                    Malayalam.language = "Malayalam";
                    Language.Add(Malayalam);
                    DormeDex.Models.Languages Tamil = new DormeDex.Models.Languages();
                    Tamil.culture = "ta-IN";
                    Tamil.language = "Tamil";
                    Language.Add(Tamil);
                    DormeDex.Models.Languages Telugu = new DormeDex.Models.Languages();
                    Telugu.culture = "te-IN";
                    Telugu.language = "Telugu";
                    Language.Add(Telugu);
                    DormeDex.Models.Languages Kannada = new DormeDex.Models.Languages();
                    Kannada.culture = "kn-IN";
                    Kannada.language = "Kannada";
                    Language.Add(Kannada);

                    // Restores the last choice from the "SelectedLang" preference, defaulting to
                    // "en-GB". FirstOrDefault gives null when the stored culture is not one of the
                    // seven entries added above.
                    var LastChosenCulture = Preferences.Default.Get("SelectedLang", "en-GB");
                    SelectedLanguageItem = Language
                        .Where(c => c.culture == LastChosenCulture)
                        .FirstOrDefault();
                }

                // Defaults applied before any network call. The benefit branch may later override
                // them, so a failed benefit call leaves the point summary and base/bonus section
                // visible and every required-points hint hidden.
                BaseBonusPointsVisibile = true;
                PointSummaryVisible = true;

                MemberPointRequiredVisible =
                BronzePointRequiredVisible =
                SilverPointRequiredVisible =
                GoldPointRequiredVisible =
                PlatinumPointRequiredVisible =
                false;

                // True for every role except the exact string "program3".
                Program3Visible = !(AppConstants.Profile.values.currentrole == "program3");

                UserDialogs.Instance.ShowLoading("loading");

                // First await in this method; the loading overlay shown just above stays up until
                // the finally block runs.
                var GetDashboardResponse = await App.dashboardService.GetDasboardData(ProgramCode);
                // A non-OK status skips the dashboard mapping and the update check without any
                // message, and execution continues on to the benefit call.
                if (GetDashboardResponse.StatusCode == HttpStatusCode.OK)
                {
                    var dashboardResult = JsonSerializer.Deserialize<Dashboard>(GetDashboardResponse.Content);
                    if (dashboardResult.success)
                    {
                        // Replaces the default DashboardValues; every value read below comes from
                        // this response's dashboards list.
                        this.DashboardValues = dashboardResult.values;

                        // The dashboard list is read by position, each index guarded by a Count
                        // check. For example, three entries fill earned, redeemed and balance,
                        // while ExpiringPoint and ExpiringText stay empty.
                        EarnedPoints = DashboardValues.dashboards.Count > 0
                            && !string.IsNullOrEmpty(DashboardValues.dashboards[0].value)
                            ? DashboardValues.dashboards[0].value : string.Empty;

                        RedeemedPoints = DashboardValues.dashboards.Count > 1
                            && !string.IsNullOrEmpty(DashboardValues.dashboards[1].value)
                            ? DashboardValues.dashboards[1].value : string.Empty;

                        BalancePoints = DashboardValues.dashboards.Count > 2
                           && !string.IsNullOrEmpty(DashboardValues.dashboards[2].value)
                           ? DashboardValues.dashboards[2].value : string.Empty;

                        ExpiringPoint = DashboardValues.dashboards.Count > 3
                            && !string.IsNullOrEmpty(DashboardValues.dashboards[3].value)
                            ? DashboardValues.dashboards[3].value : string.Empty;

                        ExpiringText = DashboardValues.dashboards.Count > 3
                            && !string.IsNullOrEmpty(DashboardValues.dashboards[3].text)
                            ? DashboardValues.dashboards[3].text : string.Empty;

                        // An absent or empty banner becomes an empty string rather than null.
                        HomeBanner = !string.IsNullOrEmpty(DashboardValues.banner) ? DashboardValues.banner : string.Empty;

                        //Play store version update validation
                        try
                        {
                            // Compares the running app version with the store version reported by
                            // the dashboard. This inner try keeps a failure here, such as a dialog
                            // or launcher exception, from skipping the benefit load that follows.
                            var appVersion = VersionTracking.Default.CurrentVersion;
                            var playStoreVersion = DashboardValues.playstoreversion;

                            // When both strings parse as System.Version the comparison is numeric:
                            // store "1.10.0" against app "1.9.2" gives true. Otherwise it falls
                            // back to an ordinal, case-insensitive string comparison. A null store
                            // version sorts below any app version there, so it never triggers the
                            // prompt.
                            bool updateAvailable = Version.TryParse(playStoreVersion, out var storeVer) && Version.TryParse(appVersion, out var currentVer)
                                ? storeVer > currentVer
                                : string.Compare(playStoreVersion, appVersion, StringComparison.OrdinalIgnoreCase) > 0;

                            if (updateAvailable)
                            {
                                //Update available
                                var result = await UserDialogs.Instance.ConfirmAsync($"Updated Version of app is available in the {playStoreVersion}", "", "Update App", "Cancel");
                                if (result)
                                {
                                    //yes
                                    var uriAndroid = new Uri("https://play.google.com/store/apps/details?id=com.fendarex.dormedex");

                                    // The return ends SetUIComponents right after the store opens,
                                    // so benefit data is not loaded and the garage check is not
                                    // made; the finally block still hides the overlay.
                                    await Launcher.OpenAsync(uriAndroid);
                                    return;
                                }
                                else
                                {
                                    //No
                                    Application.Current.Quit();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // A dashboard body with success false is read as an error response and its
                        // message is toasted; the method then still goes on to the benefit call.
                        var error = JsonSerializer.Deserialize<ErrorMessageResponse>(GetDashboardResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(error.error);
                    }
                }

                // Runs even when the dashboard call failed, using the same ProgramCode; a non-OK
                // status here also skips silently to the garage check.
                var GetBenefitResponse = await App.dashboardService.GetUserBenefitData(ProgramCode);
                if (GetBenefitResponse.StatusCode == HttpStatusCode.OK)
                {
                    var benifitResult = JsonSerializer.Deserialize<BenefitData>(GetBenefitResponse.Content);
                    if (benifitResult.success)
                    {
                        this.BenefitDataValues = benifitResult.values;
                        // IsNewUI and LineProgressVisible are copied in both branches, before the
                        // layout-specific properties are set.
                        IsNewUI = BenefitDataValues.IsNewUI;
                        LineProgressVisible = BenefitDataValues.IsLineProgressVisible;
                        if (BenefitDataValues.IsNewUI)
                        {
                            PointSummaryVisible = false;
                            BaseBonusPointsVisibile = BenefitDataValues.IsNewBasePointUI;
                            TierType = BenefitDataValues.ActualTier;
                            WelComeText = BenefitDataValues.WelcomeMessage;
                            BasePoints = BenefitDataValues.BasePoints;
                            BonusPoints = BenefitDataValues.BonusPoints;
                            FinancialYear = BenefitDataValues.FY;
                            // Throws on null or malformed base64. The outer catch then abandons
                            // the rest of the method, including the tier mapping and the garage
                            // popup.
                            var Base64Stream = Convert.FromBase64String(BenefitDataValues.ProfilePic);
                            ProfilePicture = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                            // WorkingTier picks how many slots count as reached. Each known case
                            // greens the slots up to and including that tier, hands
                            // PointstoReachNextTier to the following slot, and sets the badge and
                            // labels. The match is exact and case-sensitive, so any other string
                            // falls to the default case.
                            switch (BenefitDataValues.WorkingTier)
                            {
                                // Only the first slot is reached; the points needed go to the
                                // Bronze slot. Active images are assigned only for "TMG", so under
                                // any other code they keep whatever value they had before.
                                case "Member":
                                    BronzeNextTierPoint = BenefitDataValues.PointstoReachNextTier;
                                    SilverNextTierPoint =
                                        PlatinumNextTierPoint =
                                        GoldNextTierPoint =
                                        MemberNextTierPoint = string.Empty;

                                    MemberSolidBrush = Brush.Green;
                                    BronzeSolidBrush =
                                    SilverSolidBrush =
                                    GoldSolidBrush =
                                    PlatinumSolidBrush = Brush.Gray;

                                    BadgeSource = ImageSource.FromFile("members.png");
                                    MemberText = AppResources.HomePageMemberText;
                                    BronzeText = AppResources.HomePageBronzeText;
                                    SilverText = AppResources.HomePageSilverText;
                                    GoldText = AppResources.HomePageGoldText;
                                    PlatinumText = AppResources.HomePagePlatinumText;

                                    if (AppConstants.Profile.values.programcode == "TMG")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("member_active.png");
                                        BronzeActiveImage =
                                        SilverActiveImage =
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                    }
                                    break;

                                // The Bronze slot receives nothing here; the points go to the
                                // Silver slot. Under "TMG" the first two slots are green with
                                // active images.
                                case "Bronze":
                                    SilverNextTierPoint = BenefitDataValues.PointstoReachNextTier;
                                    BronzeNextTierPoint =
                                        PlatinumNextTierPoint =
                                        GoldNextTierPoint =
                                        MemberNextTierPoint = string.Empty;

                                    MemberSolidBrush =
                                    BronzeSolidBrush = Brush.Green;

                                    SilverSolidBrush =
                                    GoldSolidBrush =
                                    PlatinumSolidBrush = Brush.Gray;

                                    BadgeSource = ImageSource.FromFile("bronze_champ.png");
                                    MemberText = AppResources.HomePageMemberText;
                                    BronzeText = AppResources.HomePageBronzeText;
                                    SilverText = AppResources.HomePageSilverText;
                                    GoldText = AppResources.HomePageGoldText;
                                    PlatinumText = AppResources.HomePagePlatinumText;

                                    if (AppConstants.Profile.values.programcode == "TMG")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("member_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        SilverActiveImage =
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                    }

                                    // Under "TMC" the ladder is shifted by one, because its first
                                    // slot is labelled Bronze. This block overrides the generic
                                    // settings above: only the first slot is green and active, and
                                    // the labels read Bronze, Silver, Gold, Diamond, Platinum.
                                    if (AppConstants.Profile.values.programcode == "TMC")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        BronzeActiveImage =
                                        SilverActiveImage =
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                        MemberText = AppResources.HomePageBronzeText;
                                        BronzeText = AppResources.HomePageSilverText;
                                        SilverText = AppResources.HomePageGoldText;
                                        GoldText = AppResources.HomePageDiamondText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                        MemberSolidBrush = Brush.Green;
                                        BronzeSolidBrush = Brush.Gray;
                                        SilverSolidBrush = Brush.Gray;
                                        GoldSolidBrush = Brush.Gray;
                                        PlatinumSolidBrush = Brush.Gray;
                                    }
                                    break;

                                // The points go to the Gold slot. Under "TMG" the first three
                                // slots are green and active; under "TMC" the shifted ladder
                                // greens only the first two.
                                case "Silver":
                                    GoldNextTierPoint = BenefitDataValues.PointstoReachNextTier;
                                    BronzeNextTierPoint =
                                        PlatinumNextTierPoint =
                                        SilverNextTierPoint =
                                        MemberNextTierPoint = string.Empty;

                                    MemberSolidBrush =
                                    BronzeSolidBrush =
                                    SilverSolidBrush = Brush.Green;

                                    GoldSolidBrush =
                                    PlatinumSolidBrush = Brush.Gray;

                                    BadgeSource = ImageSource.FromFile("silver_champ.png");
                                    MemberText = AppResources.HomePageMemberText;
                                    BronzeText = AppResources.HomePageBronzeText;
                                    SilverText = AppResources.HomePageSilverText;
                                    GoldText = AppResources.HomePageGoldText;
                                    PlatinumText = AppResources.HomePagePlatinumText;

                                    if (AppConstants.Profile.values.programcode == "TMG")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("member_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                    }

                                    // A TMC member at Silver fills the first two slots (labelled
                                    // Bronze and Silver) green and active. GoldNextTierPoint,
                                    // under the slot labelled Gold, carries the points to the next
                                    // tier.
                                    if (AppConstants.Profile.values.programcode == "TMC")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                        MemberText = AppResources.HomePageBronzeText;
                                        BronzeText = AppResources.HomePageSilverText;
                                        SilverText = AppResources.HomePageGoldText;
                                        GoldText = AppResources.HomePageDiamondText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                        MemberSolidBrush = Brush.Green;
                                        BronzeSolidBrush = Brush.Green;
                                        SilverSolidBrush = Brush.Gray;
                                        GoldSolidBrush = Brush.Gray;
                                        PlatinumSolidBrush = Brush.Gray;
                                    }
                                    break;

                                // The points go to the Platinum slot. TMG greens the first four
                                // slots; TMC's block below greens three, leaving its Diamond slot
                                // gray.
                                case "Gold":
                                    PlatinumNextTierPoint = BenefitDataValues.PointstoReachNextTier;
                                    BronzeNextTierPoint =
                                        GoldNextTierPoint =
                                        SilverNextTierPoint =
                                        MemberNextTierPoint = string.Empty;

                                    MemberSolidBrush =
                                    BronzeSolidBrush =
                                    SilverSolidBrush =
                                    GoldSolidBrush = Brush.Green;
                                    PlatinumSolidBrush = Brush.Gray;
                                    BadgeSource = ImageSource.FromFile("gold_champ.png");
                                    MemberText = AppResources.HomePageMemberText;
                                    BronzeText = AppResources.HomePageBronzeText;
                                    SilverText = AppResources.HomePageSilverText;
                                    GoldText = AppResources.HomePageGoldText;
                                    PlatinumText = AppResources.HomePagePlatinumText;

                                    if (AppConstants.Profile.values.programcode == "TMG")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("member_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        GoldActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                    }

                                    if (AppConstants.Profile.values.programcode == "TMC")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                        MemberText = AppResources.HomePageBronzeText;
                                        BronzeText = AppResources.HomePageSilverText;
                                        SilverText = AppResources.HomePageGoldText;
                                        GoldText = AppResources.HomePageDiamondText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                        MemberSolidBrush = Brush.Green;
                                        BronzeSolidBrush = Brush.Green;
                                        SilverSolidBrush = Brush.Green;
                                        GoldSolidBrush = Brush.Gray;
                                        PlatinumSolidBrush = Brush.Gray;
                                    }
                                    break;
                                // Handled only for "TMC", where four slots are green and active.
                                // For any other code this case changes no property. It also
                                // assigns neither a badge nor any next-tier points, so the earlier
                                // values stay.
                                case "Diamond":
                                    if (AppConstants.Profile.values.programcode == "TMC")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        GoldActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                        MemberText = AppResources.HomePageBronzeText;
                                        BronzeText = AppResources.HomePageSilverText;
                                        SilverText = AppResources.HomePageGoldText;
                                        GoldText = AppResources.HomePageDiamondText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                        MemberSolidBrush = Brush.Green;
                                        BronzeSolidBrush = Brush.Green;
                                        SilverSolidBrush = Brush.Green;
                                        GoldSolidBrush = Brush.Green;
                                        PlatinumSolidBrush = Brush.Gray;
                                    }
                                    break;

                                // The top tier puts PointstoReachNextTier on its own Platinum slot
                                // rather than clearing it, and greens all five slots.
                                case "Platinum":
                                    PlatinumNextTierPoint = BenefitDataValues.PointstoReachNextTier;
                                    BronzeNextTierPoint =
                                        GoldNextTierPoint =
                                        SilverNextTierPoint =
                                        MemberNextTierPoint = string.Empty;

                                    MemberSolidBrush =
                                    BronzeSolidBrush =
                                    SilverSolidBrush =
                                    GoldSolidBrush =
                                    PlatinumSolidBrush = Brush.Green;
                                    BadgeSource = ImageSource.FromFile("platinum_champ.png");
                                    MemberText = AppResources.HomePageMemberText;
                                    BronzeText = AppResources.HomePageBronzeText;
                                    SilverText = AppResources.HomePageSilverText;
                                    GoldText = AppResources.HomePageGoldText;
                                    PlatinumText = AppResources.HomePagePlatinumText;

                                    if (AppConstants.Profile.values.programcode == "TMG")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("member_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        GoldActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        PlatinumActiveImage = ImageSource.FromFile("badge_platinum_active.png");
                                    }

                                    // The TMC block sets images and labels but not brushes, so all
                                    // five slots stay green from the generic assignments above.
                                    if (AppConstants.Profile.values.programcode == "TMC")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        BronzeActiveImage = ImageSource.FromFile("badge_silver_active.png");
                                        SilverActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        GoldActiveImage = ImageSource.FromFile("badge_gold_active.png");
                                        PlatinumActiveImage = ImageSource.FromFile("badge_platinum_active.png");
                                        MemberText = AppResources.HomePageBronzeText;
                                        BronzeText = AppResources.HomePageSilverText;
                                        SilverText = AppResources.HomePageGoldText;
                                        GoldText = AppResources.HomePageDiamondText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                    }
                                    break;

                                // An unrecognised WorkingTier greens only the first slot and sets
                                // no badge or next-tier points. Images and labels are assigned
                                // only for "TMG" or "TMC", so other program codes keep earlier
                                // values.
                                default:
                                    MemberSolidBrush = Brush.Green;
                                    BronzeSolidBrush =
                                    SilverSolidBrush =
                                    GoldSolidBrush =
                                    PlatinumSolidBrush = Brush.Gray;

                                    if (AppConstants.Profile.values.programcode == "TMG")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("member_active.png");
                                        BronzeActiveImage =
                                        SilverActiveImage =
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                        MemberText = AppResources.HomePageMemberText;
                                        BronzeText = AppResources.HomePageBronzeText;
                                        SilverText = AppResources.HomePageSilverText;
                                        GoldText = AppResources.HomePageGoldText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                    }

                                    if (AppConstants.Profile.values.programcode == "TMC")
                                    {
                                        MemberActiveImage = ImageSource.FromFile("badge_bronze_active.png");
                                        BronzeActiveImage =
                                        SilverActiveImage =
                                        GoldActiveImage = ImageSource.FromFile("badge_tier.svg");
                                        PlatinumActiveImage = ImageSource.FromFile("platinum_badge_tier.svg");
                                        MemberText = AppResources.HomePageBronzeText;
                                        BronzeText = AppResources.HomePageSilverText;
                                        SilverText = AppResources.HomePageGoldText;
                                        GoldText = AppResources.HomePageDiamondText;
                                        PlatinumText = AppResources.HomePagePlatinumText;
                                    }
                                    break;
                            }

                            // The required-points hint is driven by ActualTier, not WorkingTier,
                            // and only for program "tmg" (case-insensitive). It marks the slot
                            // after the actual tier; for example "Silver Tier" shows the hint on
                            // the Gold slot.
                            if (AppConstants.Profile.values.programcode.ToLower() == "tmg")
                            {
                                switch (BenefitDataValues.ActualTier)
                                {
                                    case "Member Tier":
                                        BronzePointRequiredVisible = true;
                                        PlatinumPointRequiredVisible =
                                        GoldPointRequiredVisible =
                                        SilverPointRequiredVisible =
                                        MemberPointRequiredVisible = false;
                                        break;
                                    case "Bronze Tier":
                                        SilverPointRequiredVisible = true;
                                        PlatinumPointRequiredVisible =
                                        GoldPointRequiredVisible =
                                        BronzePointRequiredVisible =
                                        MemberPointRequiredVisible = false;
                                        break;
                                    case "Silver Tier":
                                        GoldPointRequiredVisible = true;
                                        PlatinumPointRequiredVisible =
                                        SilverPointRequiredVisible =
                                        BronzePointRequiredVisible =
                                        MemberPointRequiredVisible = false;
                                        break;
                                    case "Gold Tier":
                                        PlatinumPointRequiredVisible = true;
                                        GoldPointRequiredVisible =
                                        SilverPointRequiredVisible =
                                        BronzePointRequiredVisible =
                                        MemberPointRequiredVisible = false;
                                        break;
                                    // Any other ActualTier, such as a Platinum tier string,
                                    // changes nothing, so all five hints keep the false set at the
                                    // start of the method.
                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // In the list layout the dashboard entries are shown as they are,
                            // using whichever DashboardValues is current, including the default
                            // instance if the dashboard call did not succeed.
                            PointSummaryVisible = true;
                            PointSummary = DashboardValues.dashboards;
                        }
                    }
                    else
                    {
                        // A benefit body with success false is toasted like the dashboard error,
                        // and execution continues to the garage check.
                        var error = JsonSerializer.Deserialize<ErrorMessageResponse>(GetBenefitResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(error.error);
                    }
                }

                // For "program3" and "mechanic" roles whose profile has no garage photo, the
                // garage popup opens after both fetches. It is not reached after an exception or
                // after the early return taken when the user chooses to update.
                if (AppConstants.Profile.values.currentrole == "program3" || AppConstants.Profile.values.currentrole == "mechanic")
                {
                    if (string.IsNullOrEmpty(AppConstants.Profile.values.garagephoto))
                    {
                        var poup = new GaragePopup();
                        Application.Current.MainPage.ShowPopup(poup);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception here, such as a null response, failed deserialisation or a base64
                // error, is swallowed after the overlay is hidden; the properties keep whatever
                // values were assigned before the failure.
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                // Always hides the overlay, including after the early return taken when the store
                // is opened; on the exception path it is hidden a second time.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
