// Stand-in for the app's REST backend (the loyalty server behind AppConstants.ApiUrl): a small ASP.NET Core
// minimal API on a loopback address, serving every endpoint under /api/ from in-memory state seeded by seed.json.
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DormeDex.Server;

public static class ServerApp
{
    /// <summary>Where the server writes what it would send by SMS (OTPs, new passwords) and the devices it would push to; tests may capture it.</summary>
    public static Action<string> Output = Console.WriteLine;

    public static void Main(string[] args) => Build(args).Run();

    /// <summary>Starts a fresh server (fresh seed state) on the loopback url, e.g. "http://127.0.0.1:0"; app.Urls has the bound address.</summary>
    public static WebApplication Start(string url)
    {
        var app = Build(["--urls", url, "--hostBuilder:reloadConfigOnChange=false"]); // no file watcher a stopped server would keep
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var urls = builder.Configuration["urls"] ?? "http://127.0.0.1:5080";
        foreach (var u in urls.Split(';'))
        {
            var host = new Uri(u.Replace("*", "any").Replace("+", "any")).Host;
            if (host != "localhost" && !(IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip)))
                throw new ArgumentException("The server listens only on a loopback address: " + u);
        }
        builder.WebHost.UseUrls(urls);
        var app = builder.Build();
        var store = new Store();
        Api.PlayStoreVersion = builder.Configuration["playstoreversion"] ?? "";
        app.MapGet("/api/images/{name}", (string name) => store.Image(name));
        app.Map("/api/{name}", (HttpContext http, string name) => Handle(store, http, name));
        app.Lifetime.ApplicationStarted.Register(() => Output("DormeDex server listening on " + string.Join(", ", app.Urls)));
        return app;
    }

    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static async Task<IResult> Handle(Store store, HttpContext http, string name)
    {
        if (!Api.Routes.TryGetValue(name.ToLowerInvariant(), out var route)) return Results.NotFound();
        var r = http.Request;
        var c = new Ctx { Req = r, S = store, Img = $"{r.Scheme}://{r.Host}/api/images/" };
        if (r.HasFormContentType) c.Form = await r.ReadFormAsync();
        else
        {
            var text = await new StreamReader(r.Body).ReadToEndAsync();
            if (!string.IsNullOrWhiteSpace(text)) c.Body = JsonNode.Parse(text) as JsonObject;
        }
        lock (store)
        {
            if (route.Auth && (c.Me = store.ByToken(c["paxtoken"])) == null)
                return Results.Text(JsonSerializer.Serialize(Api.Fail("Session expired, please log in again")), "application/json", statusCode: 401);
            return Results.Text(JsonSerializer.Serialize(route.Run(c), Out), "application/json");
        }
    }
}

/// <summary>One request: its fields (query, form or JSON body), the caller behind the paxtoken and the image base URL.</summary>
public sealed class Ctx
{
    public HttpRequest Req;
    public IFormCollection Form;
    public JsonObject Body;
    public Store S;
    public Pax Me;
    public string Img;

    public string this[string key] =>
        Req.Query.TryGetValue(key, out var q) ? q.ToString()
        : Form != null && Form.TryGetValue(key, out var f) ? f.ToString()
        : Body?[key] is JsonValue v ? v.ToString() : null;

    public string Url(string image) => string.IsNullOrEmpty(image) ? "" : Img + image;

    /// <summary>The members a call covers: for a sales rep the given program's members, for anyone else the member.</summary>
    public IEnumerable<Pax> Scope => Me.IsRep ? S.Members(this["programcode"]) : [Me];

    /// <summary>The member a call is about: a sales rep names one (in the given program, any in his own), anyone else is the member.</summary>
    public Pax Who(string user, string program = null)
    {
        if (!Me.IsRep) return string.IsNullOrEmpty(user) || Me.Is(user) ? Me : null;
        var p = S.Find(user);
        return p == null || p.IsRep || (!string.IsNullOrEmpty(program) && !p.InProgram(program) && !Me.InProgram(program)) ? null : p;
    }
}
