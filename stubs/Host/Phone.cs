// Part of the host stand-in: the phone with its user. Start does what MAUI's Android host does (CreateMauiApp, the
// App's window); the other members act on the screen as a person would (type, tap, pick, check, touch, scan, back,
// answer) and wait until the app has done what follows. The console and the tests both drive the app through it.
using System.Globalization;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using DormeDex.Effects;
using DormeDex.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;

namespace DormeDex.Host;

public sealed class Phone
{
    static readonly MethodInfo sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance);

    static Phone last;
    Window window;

    /// <summary>Sets up the platform (data in dataFolder), starts the app and waits until its first page is shown.</summary>
    public static Phone Start(string dataFolder, bool online = true)
    {
        Platform.Install(dataFolder);
        Platform.Online = online;
        var phone = new Phone();
        Platform.Ui.Invoke(() =>
        {
            foreach (var popup in Popup.OpenPopups.ToList())
                popup.Close();
            if (last?.window is IWindow ended)
                ended.Destroying(); // the app of the phone switched off ends: its pages disappear
            var mauiApp = MauiProgram.CreateMauiApp();
            var context = new MauiContext(mauiApp.Services);
            var app = (Application)mauiApp.Services.GetRequiredService<IApplication>();
            Platform.Attach(app, context);
            phone.window = (Window)((IApplication)app).CreateWindow(new ActivationState(context));
            Platform.Attach(phone.window, context);
        });
        _ = phone.Page;
        phone.Settle();
        return last = phone;
    }

    // The platform makes the page of the Shell's current content (from its template) when it shows it.
    static Page Present(ShellContent content)
    {
        if (content == null)
            return null;
        var page = ((IShellContentController)content).GetOrCreateContent();
        typeof(BaseShellItem).GetMethod("SendAppearing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(content, null);
        return page;
    }

    /// <summary>The page on top: the last modal page, else the Shell's (or navigation page's) current page.</summary>
    public Page Page => Platform.Ui.Invoke(() =>
    {
        var modal = window.Page.Navigation.ModalStack;
        var page = modal.Count > 0 ? modal[^1] : window.Page;
        while (true)
        {
            var inner = page switch
            {
                Shell shell => shell.CurrentPage ?? Present(shell.CurrentItem?.CurrentItem?.CurrentItem),
                NavigationPage navigation => navigation.CurrentPage,
                TabbedPage tabs => tabs.CurrentPage,
                FlyoutPage flyout => flyout.Detail,
                _ => null,
            };
            if (inner == null)
                return page;
            page = inner;
        }
    });

    /// <summary>What the user sees: the top popup, else the page on top.</summary>
    public Element Current => Platform.Ui.Invoke(() => (Element)Popup.OpenPopups.LastOrDefault()) ?? Page;

    /// <summary>The question waiting for the user's answer, or null.</summary>
    public Question Question => Platform.Question;

    /// <summary>Everything the phone has shown (alerts, toasts, loading notes, questions, errors), in order.</summary>
    public IReadOnlyList<string> Log => Platform.Log;

    /// <summary>The screen as text (see Screen.Draw), with the question waiting for an answer, if any.</summary>
    public string Show() => Platform.Ui.Invoke(() => Screen.Draw(Current)) + (Question is { } question ? $"? {question.Text}\n" : "");

    /// <summary>
    /// A control on the screen by its x:Name; "NAME#I" is row I of the list NAME, "NAME#I/CHILD" the control
    /// named CHILD in that row (its x:Name, or else the text it shows).
    /// </summary>
    public Element Find(string name) => Platform.Ui.Invoke(() => Locate(name));

    public T Find<T>(string name) where T : Element => (T)Find(name);

    /// <summary>Types text into an entry or editor (it takes the focus, gets the text and loses the focus).</summary>
    public void Type(string name, string text) => Act(name, target =>
    {
        if (target is not InputView input)
            throw new Refused($"{name} is a {target.GetType().Name}: nothing to type into");
        ((IView)input).IsFocused = true;
        input.Text = text.Length > input.MaxLength ? text[..input.MaxLength] : text;
        ((IView)input).IsFocused = false;
    });

    /// <summary>
    /// Taps a control: a button is clicked, a check box, switch or radio button is checked as by Check; anything
    /// else passes the tap to the nearest tap gesture on it or around it, or to the list row it is in. A row
    /// ("NAME#I") is tapped on the first text it shows.
    /// </summary>
    public void Tap(string name) => Act(name, target =>
    {
        if (name.Contains('#') && !name.Contains('/'))
            target = Spot(target);
        switch (target)
        {
            case Button button:
                button.SendClicked();
                return;
            case ImageButton imageButton:
                imageButton.SendClicked();
                return;
            case CheckBox or Switch or RadioButton:
                Toggle(target);
                return;
        }
        for (var element = target; element != null && element is not Microsoft.Maui.Controls.Page && element is not Popup; element = element.Parent)
        {
            if ((element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
            {
                sendTapped.Invoke(tap, [element, null]);
                return;
            }
            if (element is Cell cell && cell.Parent is ListView list)
            {
                var row = Screen.Rows(list).First(r => r.Cell == cell);
                list.NotifyRowTapped(row.Group, row.Index, cell);
                return;
            }
            if (element.Parent is SelectableItemsView { SelectionMode: not SelectionMode.None } items)
            {
                items.SelectedItem = element.BindingContext;
                return;
            }
        }
        // With nothing around it, the finger lands on what the view shows: the first shown view in it with a tap gesture.
        if (target.GetVisualTreeDescendants().OfType<View>().Where(Screen.Shown)
                .Select(v => (View: v, Tap: v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault())).FirstOrDefault(v => v.Tap != null) is { Tap: not null } inner)
        {
            sendTapped.Invoke(inner.Tap, [inner.View, null]);
            return;
        }
        throw new Refused($"nothing in or around {name} answers a tap");
    });

    /// <summary>Picks an entry: index I of a picker or list row I, or a date (yyyy-MM-dd) or time (hh:mm).</summary>
    public void Pick(string name, string value) => Act(name, target =>
    {
        switch (target)
        {
            case Picker picker:
                picker.SelectedIndex = Index(value, picker.Items.Count);
                break;
            case DatePicker date:
                date.Date = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                break;
            case TimePicker time:
                time.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                break;
            case ListView list:
                var row = Screen.Rows(list)[Index(value, Screen.Rows(list).Count)];
                list.NotifyRowTapped(row.Group, row.Index, row.Cell);
                break;
            case SelectableItemsView { SelectionMode: not SelectionMode.None } items:
                items.SelectedItem = Screen.Rows(items)[Index(value, Screen.Rows(items).Count)].Item;
                break;
            default:
                throw new Refused($"{name} is a {target.GetType().Name}: nothing to pick");
        }
    });

    /// <summary>Ticks or unticks a check box, flips a switch, or checks a radio button.</summary>
    public void Check(string name) => Act(name, target =>
    {
        if (!Toggle(target))
            throw new Refused($"{name} is a {target.GetType().Name}: nothing to check");
    });

    static bool Toggle(Element target)
    {
        switch (target)
        {
            case CheckBox box:
                box.IsChecked = !box.IsChecked;
                return true;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                return true;
            case RadioButton radio:
                radio.IsChecked = true;
                return true;
            default:
                return false;
        }
    }

    /// <summary>A finger stroke across the view's TouchEffect: pressed, moved twice, released.</summary>
    public void Touch(string name) => Act(name, target =>
    {
        var effect = (target as View)?.Effects.OfType<TouchEffect>().FirstOrDefault()
            ?? throw new Refused($"{name} takes no touches");
        var view = (View)target;
        Fit(Current, 360, 640);
        double Size(double laidOut, double requested) => laidOut > 0 ? laidOut : requested > 0 ? requested : 100;
        var (width, height) = (Size(view.Width, view.WidthRequest), Size(view.Height, view.HeightRequest));
        effect.OnTouchAction(view, new TouchActionEventArgs(1, TouchActionType.Pressed, new Point(width / 4, height / 2)));
        effect.OnTouchAction(view, new TouchActionEventArgs(1, TouchActionType.Moved, new Point(width / 2, height / 2)));
        effect.OnTouchAction(view, new TouchActionEventArgs(1, TouchActionType.Moved, new Point(width * 3 / 4, height / 2)));
        effect.OnTouchAction(view, new TouchActionEventArgs(1, TouchActionType.Released, new Point(width * 3 / 4, height / 2)));
    });

    // The platform has laid the screen out before a finger lands on it: a view takes the size it requests, else its parent's.
    static void Fit(Element element, double width, double height)
    {
        if (element is VisualElement view)
        {
            (width, height) = (view.WidthRequest > 0 ? view.WidthRequest : width, view.HeightRequest > 0 ? view.HeightRequest : height);
            view.Layout(new Rect(0, 0, width, height));
        }
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Fit(child, width, height);
    }

    /// <summary>Holds a code in front of the camera on the screen.</summary>
    public void Scan(string code) => Act(null, _ =>
    {
        var camera = Current.GetVisualTreeDescendants().OfType<BarcodeScanning.CameraView>().FirstOrDefault()
            ?? throw new Refused("no camera on the screen");
        camera.See(code);
    });

    /// <summary>The back button: it closes a popup that lets itself be dismissed, else goes to the window as on Android.</summary>
    public void Back() => Act(null, _ =>
    {
        if (Popup.OpenPopups.LastOrDefault() is { } popup)
        {
            if (popup.CanBeDismissedByTappingOutsideOfPopup)
                popup.Close();
        }
        else if (!((IWindow)window).BackButtonClicked())
            Platform.Output("[back] nothing to go back to: the phone leaves the app");
    });

    /// <summary>Answers the question on top: yes, no, or (when it asks for a file) the file's path; null is no.</summary>
    public void Answer(string answer)
    {
        var question = Question ?? throw new Refused("no question to answer");
        if (question.WantsFile && answer is "yes" || !question.WantsFile && answer is not (null or "yes"))
            throw new Refused($"the question is: {question.Text}");
        if (question.WantsFile && answer != null && !File.Exists(answer))
            throw new Refused($"no file {answer}");
        Platform.Answer(question, answer);
        Settle();
    }

    public void Answer(bool yes) => Answer(yes ? "yes" : null);

    public void Offline()
    {
        Platform.Online = false;
        Settle();
    }

    public void Online()
    {
        Platform.Online = true;
        Settle();
    }

    /// <summary>Runs one command line as typed at the console; what goes wrong is shown as "[?] ...".</summary>
    public void Run(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string Word(int i) => words.Length > i ? words[i] : throw new Refused($"{words[0]} needs {(i == 1 ? "a name" : "a value")}");
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "type": Type(Word(1), words.Length > 2 ? words[2] : ""); break;
                case "tap": Tap(Word(1) + (words.Length > 2 ? " " + words[2] : "")); break;
                case "pick": Pick(Word(1), Word(2)); break;
                case "check": Check(Word(1)); break;
                case "touch": Touch(Word(1)); break;
                case "scan": Scan(Word(1)); break;
                case "back": Back(); break;
                case "yes" or "ok": Answer(true); break;
                case "no": Answer(false); break;
                case "file": Answer(line.Trim()[4..].Trim()); break;
                case "offline": Offline(); break;
                case "online": Online(); break;
                case "show": Platform.Output(Show().TrimEnd()); break;
                default: throw new Refused($"no command {words[0]} (type, tap, pick, check, touch, scan, back, yes, no, file, offline, online, show, quit)");
            }
        }
        catch (Refused e)
        {
            Platform.Output("[?] " + e.Message);
        }
    }

    /// <summary>Waits until the app has nothing left to do: no work on the UI thread and no request on its way.</summary>
    public void Settle()
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        var (work, quietSince) = (-1L, 0L);
        while (clock.ElapsedMilliseconds < 30000)
        {
            if (Platform.Ui.Busy || Platform.Requesting || Platform.Ui.Work != work)
                (work, quietSince) = (Platform.Ui.Work, clock.ElapsedMilliseconds);
            else if (clock.ElapsedMilliseconds - quietSince >= 100)
                return;
            Thread.Sleep(5);
        }
    }

    void Act(string name, Action<Element> action)
    {
        if (Question is { } question)
            throw new Refused($"answer first: {question.Text}");
        Platform.Ui.Invoke(() =>
        {
            var target = name == null ? null : Locate(name);
            if (target != null && !Screen.Shown(target))
                throw new Refused($"{name} is not shown");
            if (target is VisualElement { IsEnabled: false })
                throw new Refused($"{name} is disabled");
            try
            {
                action(target);
            }
            catch (Exception e) when (e is not Refused)
            {
                Platform.Output("[error] " + e); // the app's own code failed, as on the UI thread's loop
            }
        });
        Settle();
    }

    Element Locate(string path)
    {
        var current = Current;
        var name = path.Split('#')[0];
        Element found = Screen.Named(current).FirstOrDefault(n => n.Name == name).View
            ?? throw new Refused($"no {name} on {current.GetType().Name}");
        if (name == path)
            return found;
        var (index, child) = (path[(name.Length + 1)..].Split('/')[0], path.Contains('/') ? path[(path.IndexOf('/') + 1)..] : null);
        var rows = Screen.Rows((View)found) ?? throw new Refused($"{name} is not a list");
        var row = rows[Index(index, rows.Count)];
        found = (Element)row.Cell ?? row.View;
        var shown = ((found as ViewCell)?.View ?? found).GetVisualTreeDescendants().OfType<View>().Where(Screen.Shown);
        return child == null ? found : found.FindByName(child) as Element
            ?? shown.FirstOrDefault(v => v is Label or Button && Screen.Text(v) == child)
            ?? throw new Refused($"no {child} in {name}#{index}");
    }

    // A finger on a row lands on the first text it shows (or, with none, on its last shown view).
    static Element Spot(Element row)
    {
        var views = ((row as ViewCell)?.View ?? row).GetVisualTreeDescendants().OfType<View>().Where(Screen.Shown).ToList();
        return views.FirstOrDefault(v => v is Label or Button && Screen.Text(v).Length > 0) ?? views.LastOrDefault() ?? row;
    }

    /// <summary>What the user cannot do on the screen as it is (no such control, a disabled one, a question waiting...).</summary>
    public sealed class Refused(string message) : InvalidOperationException(message);

    static int Index(string text, int count) =>
        int.TryParse(text, out var index) && index >= 0 && index < count ? index
            : throw new Refused($"{text} is not one of 0..{count - 1}");
}
