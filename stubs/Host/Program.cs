// Part of the host stand-in: the console. Starts the app on a phone whose data lives in the folder named by the
// first argument (default .phone) and reads commands, one a line, from the console or a file piped in.
using DormeDex.Host;
using Platform = DormeDex.Host.Platform;

var phone = Phone.Start(args.Length > 0 ? args[0] : ".phone", Environment.GetEnvironmentVariable("DORMEDEX_OFFLINE") != "1");
var shown = phone.Current;
Platform.Output(phone.Show().TrimEnd());
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    phone.Run(line);
    if (phone.Current != shown)
    {
        shown = phone.Current;
        Platform.Output(phone.Show().TrimEnd());
    }
}
