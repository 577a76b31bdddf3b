// Stands in for Acr.UserDialogs' UserDialogs (package Acr.UserDialogs, not served here). What a dialog shows
// goes to Output (the host's screen); a confirmation is answered by the user through Ask.
namespace Acr.UserDialogs;

public class UserDialogs
{
    public static UserDialogs Instance { get; } = new UserDialogs();

    public static Action<string> Output = Console.WriteLine;

    public static Func<string, Task<bool>> Ask;

    public void Alert(string message, string title = null, string okText = null)
        => Output(title == null ? $"[alert] {message}" : $"[alert] {title}: {message}");

    public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
    {
        if (Ask == null)
            throw new InvalidOperationException("no user to answer");
        Output($"[confirm] {title}: {message} ({okText}/{cancelText})");
        return Ask(message);
    }

    public void ShowLoading(string title) => Output($"[loading] {title}");

    // The loading notice is a line of output already written, so there is nothing left to take down.
    public void HideLoading()
    {
    }
}
