/*
 * Backs the landing screen. The constructor loads the logo from the signed-in profile, wires two
 * navigation commands, fills the language picker and requests the notification total. It reads
 * `AppConstants.Profile`, so a profile with `values` must already be stored before this class is
 * built. It writes the fetched total to `AppConstants.NotificationCount` and to the bound badge
 * properties. The picker's starting selection comes from the "SelectedLang" preference.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;
using System.Linq;
using Microsoft.Maui.Storage;
using System.Text.Json;
using System.Net;
using Microsoft.Maui.Graphics;

namespace DormeDex.ViewModels;

public class LandingViewModel : ReactiveObject
{
    ImageSource _mainlogosrc;
    string _notificationCount;
    bool _notificationCountVisible;
    ObservableCollection<Languages> _language;
    Languages _selectedLanguageItem;

  public LandingViewModel ()
    {
        // `new Uri` throws on a null or relative value. The constructor has no catch, so
        // `values.logo` must hold an absolute URI.
        MainlogoSrc = ImageSource.FromUri(new Uri(AppConstants.Profile.values.logo));

        // Each execute method returns an already completed observable. The command therefore
        // finishes at once, and the page push runs later on the main thread.
        NotificationCommand = ReactiveCommand.CreateFromObservable(() => ExecuteNotificationCommand());
        HelpSupportCommand = ReactiveCommand.CreateFromObservable(() => ExecuteHelpSupportCommand());

        // This must come before `SetLanguage`, which appends into this collection. A null
        // collection would throw inside that method's try and leave the picker empty.
        Language = new ObservableCollection<Models.Languages>();
        // This is async void, so the constructor does not wait. `NotificationCount` stays null and
        // the badge hidden until the service replies.
        GetNotificationCount();
        SetLanguage();
    }

    #region -- Private helpers --

    /// <summary>
    /// Appends seven fixed entries, then selects the one whose culture matches the stored
    /// preference. It appends without clearing, so a second call would add all seven again and
    /// produce duplicates.
    /// </summary>
    public void SetLanguage()
	{
		try
		{
            Models.Languages englishLang = new();
            englishLang.culture = "en-GB";
            englishLang.language = "English";
            Language.Add(englishLang);

            Models.Languages hindiLang = new Languages();
            hindiLang.culture = "hi-IN";
            hindiLang.language = "Hindi";
            Language.Add(hindiLang);

            Models.Languages bengaliLang = new Languages();
            bengaliLang.culture = "bn-IN";
            bengaliLang.language = "Bengali";
            Language.Add(bengaliLang);

            Models.Languages malayalamLang = new Languages();
            malayalamLang.culture = "ml-IN";
            malayalamLang.language = "Malayalam";
            Language.Add(malayalamLang);

            Models.Languages tamilLang = new Languages();
            tamilLang.culture = "ta-IN";
            tamilLang.language = "Tamil";
            Language.Add(tamilLang);

            Models.Languages teluguLang = new Languages();
            teluguLang.culture = "te-IN";
            teluguLang.language = "Telugu";
            Language.Add(teluguLang);

            Models.Languages KannadaLang = new Languages();
            KannadaLang.culture = "kn-IN";
            KannadaLang.language = "Kannada";
            Language.Add(KannadaLang);

            // The default applies only when the key is absent. For example, a stored "ta-IN"
            // selects the Tamil entry. A culture outside the seven makes `FirstOrDefault` return
            // null, leaving nothing selected.
            string LastChosenCulture = Preferences.Default.Get<string>("SelectedLang", "en-GB");
            SelectedLanguageItem = Language.Where(c => c.culture == LastChosenCulture).FirstOrDefault();
        }
		catch(Exception e)
		{ 

		}
    }

    /// <summary>
    /// Fetches the total for the profile's program code. Only a non-null 200 response changes
    /// state: the total goes to the shared `AppConstants` value and to both bound properties. Any
    /// other status leaves them as they were.
    /// </summary>
    private async void GetNotificationCount()
    {
        try
        {
            UserDialogs.Instance.ShowLoading("Please Wait");
            ServiceResponse response = await App.notificationService.NotificationCount(AppConstants.Profile.values.programcode);
            if (response != null)
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    notificationCount notificationCount = JsonSerializer.Deserialize<Models.notificationCount>(response.Content);
                    int notifications = notificationCount.values.total;

                    AppConstants.NotificationCount = notifications;

                    NotificationCount = notifications.ToString();
                    // Example: a total of 0 sets the text to "0" and hides the badge. A total of 5
                    // shows "5".
                    NotificationCountVisible = notifications > 0 ? true : false;
                }
            }

            // Reached only when nothing above throws; the catch hides it otherwise.
            UserDialogs.Instance.HideLoading();
        }
        catch (Exception ex)
        {
            // Service, deserialization and null-member failures all land here. They are logged,
            // and the loading indicator is closed so it does not stay on screen.
            Console.WriteLine(ex);
            UserDialogs.Instance.HideLoading();
        }
    }

    #endregion

    #region -- Public properties --

    public ImageSource MainlogoSrc
    {
        get => _mainlogosrc;
        // `RaiseAndSetIfChanged` stores the value and raises a property change only when the new
        // value differs.
        set => this.RaiseAndSetIfChanged(ref _mainlogosrc, value);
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

    public ObservableCollection<Languages> Language
    {
        get { return _language; }
        set { this.RaiseAndSetIfChanged(ref _language, value); }
    }
    /// <summary>
    /// The setter only stores the value and raises the change. Nothing in this class writes the
    /// choice back to the "SelectedLang" preference.
    /// </summary>
    public Languages SelectedLanguageItem
    {
        get
        {
            return _selectedLanguageItem;
        }
        set
        {
            this.RaiseAndSetIfChanged(ref _selectedLanguageItem, value);
        }
    }

    #endregion

    #region -- Public Commands --

    public ReactiveCommand<Unit, Unit> NotificationCommand { get; }

    public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }

    #endregion

    #region -- Public Commands Methods --

    /// <summary>
    /// Pushes `ContactUsPage` onto the current main page's navigation stack. The push is dispatched
    /// to the main thread and is not awaited by the command.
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
    /// Same pattern as the help command, pushing `NotificationPage` instead.
    /// </summary>
    IObservable<Unit> ExecuteNotificationCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            
            await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
        });
        return Observable.Return(Unit.Default);
    }

 #endregion
}
