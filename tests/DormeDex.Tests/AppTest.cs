using DormeDex.Host;
using DormeDex.Server;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DormeDex.Tests;

/// <summary>
/// Each test starts a fresh server (seed state) on a free loopback port and the app on a fresh phone, as run.sh does.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected readonly WebApplication Server;
    protected readonly string Data = Directory.CreateTempSubdirectory("dormedex-").FullName;
    protected readonly List<string> Sent = new();
    protected Phone Phone;

    protected AppTest()
    {
        ServerApp.Output = line => { lock (Sent) Sent.Add(line); };
        Server = ServerApp.Start("http://127.0.0.1:0");
        Environment.SetEnvironmentVariable("DORMEDEX_API_URL", Server.Urls.First() + "/api/");
        DormeDex.Host.Platform.Print = null;
        Phone = Phone.Start(Data);
    }

    /// <summary>The phone is switched off and on again: the app starts anew with the same stored data.</summary>
    protected void Restart(bool online = true) => Phone = Phone.Start(Data, online);

    protected void SignIn(string user, string password)
    {
        Phone.Type("txtUsername", user);
        Phone.Type("txtPassword", password);
        Phone.Tap("loginBtn");
    }

    protected string PageName => Phone.Page.GetType().Name;

    protected string Screen => Phone.Show();

    /// <summary>What the app showed (alerts, toasts, ...) since the mark.</summary>
    protected string Shown(int mark = 0) => string.Join("\n", Phone.Log.Skip(mark));

    /// <summary>Whether the control is shown: it and every view around it visible.</summary>
    protected bool Visible(string name) => DormeDex.Host.Platform.Ui.Invoke(() => DormeDex.Host.Screen.Shown(Phone.Find(name)));

    /// <summary>The balance line of the rewards and earn history pages.</summary>
    protected static string Balance(int points) => $"{DormeDex.Resources.String.AppResources.InternalCSPageTextBalancePoints} : {points}";

    protected string Text(string name) => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find(name) switch
    {
        Label label => label.Text,
        InputView input => input.Text,
        Button button => button.Text,
        var other => other?.ToString()
    });

    public void Dispose()
    {
        Server.StopAsync().GetAwaiter().GetResult();
        Server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        Directory.Delete(Data, true);
    }
}
