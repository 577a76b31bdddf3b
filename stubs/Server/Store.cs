// Stand-in for the app's REST backend: its in-memory state, loaded from seed.json at start, and the figures
// computed from it (balances, tiers, expiring points, menus).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DormeDex.Server;

/// <summary>A participant: member of a program (TMC retailer, TMG mechanic, TMR reborer) or a sales rep (MSR).</summary>
public sealed class Pax
{
    public int id, status = 1, surveydue;
    public string username, password, programcode, firstname, lastname = "", region, areaoffice, distributorcode, distributorname, culture = "en-GB", onesignalid;
    public bool kyc = true, terms = true;
    public JsonObject profile = new();
    public JsonObject alt;
    public HashSet<int> read = new();
    public bool scratchPending, scratchWin, scratchDone;

    public bool IsRep => programcode == "MSR";
    public string Mobile => (string)profile["s2mobileno"] ?? username;
    public bool Is(string user) => string.Equals(user?.Trim(), username, StringComparison.OrdinalIgnoreCase) || user?.Trim() == Mobile;
    public bool InProgram(string code) => string.Equals(code, programcode, StringComparison.OrdinalIgnoreCase);
    public string P(string key) => profile[key] is JsonValue v ? v.ToString() : null;
}

public sealed record Txn(int Id, string User, DateTime Date, string Description, int Points, string Type, string Group, string Code);

public sealed class Redemption
{
    public int Id, shippingid, quantity, unititempoints, totalpoints;
    public string User, redemptionconfirmationno, productcode, transactiondescription, status, image;
    public DateTime date;
}

/// <summary>A member's entry in a photo contest: terms, three photo slots (image names) and the final submit.</summary>
public sealed class Entry
{
    public bool terms, submitted;
    public string[] slots = new string[3];
}

public sealed class Store
{
    public static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP4//8/AwAI/AL+eMSysAAAAABJRU5ErkJggg==");
    static readonly JsonSerializerOptions In = new() { IncludeFields = true, PropertyNameCaseInsensitive = true };

    public readonly JsonObject Seed;
    public readonly List<Pax> All = new();
    public readonly List<Txn> Txns = new();
    public readonly List<Redemption> Redemptions = new();
    public readonly List<JsonObject> Visits = new(), Answers = new();
    public readonly Dictionary<string, string> Tokens = new(), Otps = new(), Used = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, byte[]> Images = new();
    public readonly Dictionary<string, Entry> Entries = new();
    readonly HashSet<string> seedImages = new();

    public Store()
    {
        using (var s = typeof(Store).Assembly.GetManifestResourceStream("seed.json")) Seed = JsonNode.Parse(s).AsObject();
        Collect(Seed);
        foreach (var n in Seed["participants"].AsArray()) Add(n.Deserialize<Pax>(In));
        foreach (var c in Seed["coupons"].AsArray().Where(c => c["usedby"] != null))
            Claim(Find((string)c["usedby"]), c, Ago(c));
        foreach (var b in Seed["bonus"].AsArray())
            AddTxn((string)b["user"], Ago(b), (string)b["description"], (int)b["points"], "Bonus", "Bonus", "");
        foreach (var r in Seed["redemptions"].AsArray())
            Redeem(Find((string)r["user"]), [((int)r["itemid"], (int)r["quantity"])], Ago(r), (string)r["status"]);
        foreach (var e in Seed["entries"].AsArray())
            Entries[$"{e["user"]}|{e["contest"]}"] = e.Deserialize<Entry>(In);
    }

    void Collect(JsonNode n)
    {
        if (n is JsonObject o) foreach (var kv in o) Collect(kv.Value);
        else if (n is JsonArray a) foreach (var x in a) Collect(x);
        else if (n is JsonValue v && v.TryGetValue(out string s) && s.EndsWith(".png")) seedImages.Add(s);
    }

    public static DateTime Now { get { var n = DateTime.Now; return new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second); } }
    static DateTime Ago(JsonNode n) => Now.Date.AddHours(10).AddDays(-(int)n["daysago"]);

    public Pax Add(Pax p)
    {
        p.id = All.Count + 1;
        foreach (var kv in p.profile.ToList())
            if (kv.Value is JsonValue v && v.ToString() == "blank") p.profile[kv.Key] = Convert.ToBase64String(Blank);
        All.Add(p);
        return p;
    }

    public Pax Find(string user) => string.IsNullOrWhiteSpace(user) ? null : All.FirstOrDefault(p => p.Is(user));
    public Pax ByToken(string token) => token != null && Tokens.TryGetValue(token, out var u) ? Find(u) : null;
    public JsonObject Program(string code) => Seed["programs"][code?.ToUpperInvariant() ?? ""] as JsonObject;
    public JsonObject Program(Pax p) => Program(p.programcode);
    public string Role(Pax p) => (string)Program(p)["role"];
    public string Otp() => Random.Shared.Next(100000, 1000000).ToString();
    public IEnumerable<Pax> Members(string program) =>
        All.Where(p => !p.IsRep && (Program(program) == null || program.Equals("MSR", StringComparison.OrdinalIgnoreCase) || p.InProgram(program)));

    public Txn AddTxn(string user, DateTime date, string description, int points, string type, string group, string code)
    {
        var t = new Txn(Txns.Count + 1, user, date, description, points, type, group, code);
        Txns.Add(t);
        return t;
    }

    public void Claim(Pax p, JsonNode coupon, DateTime date)
    {
        var code = ((string)coupon["code"]).ToUpperInvariant();
        Used[code] = p.username;
        AddTxn(p.username, date, $"Coupon {code} claimed ({coupon["group"]})", (int)coupon["points"], "Coupon", (string)coupon["group"], code);
    }

    public JsonNode Item(int id) => Seed["rewards"]["items"].AsArray().FirstOrDefault(i => (int)i["id"] == id);

    /// <summary>What one unit costs: the app charges originalpoints when an item has them (points is then the price before the discount).</summary>
    public static int Price(JsonNode i) => int.TryParse((string)i["originalpoints"], out var p) ? p : (int)i["points"];

    /// <summary>Records a pending (or seeded) order of the cart lines and the points it takes; the caller checks the balance.</summary>
    public string Redeem(Pax p, List<(int id, int qty)> cart, DateTime date, string status)
    {
        var conf = "RD" + (1000 + Redemptions.Count + 1);
        var ship = Redemptions.Count + 1;
        foreach (var (id, qty) in cart)
        {
            var i = Item(id);
            var r = new Redemption
            {
                Id = Redemptions.Count + 1, shippingid = ship, quantity = qty, unititempoints = Price(i), totalpoints = qty * Price(i), User = p.username,
                redemptionconfirmationno = conf, productcode = (string)i["productcode"], transactiondescription = (string)i["productname"], status = status,
                image = (string)i["image"], date = date
            };
            Redemptions.Add(r);
            AddTxn(p.username, date, $"Redeemed {qty} x {r.transactiondescription} (order {conf})", -r.totalpoints, "Redemption", "Redemption", r.productcode);
        }
        return conf;
    }

    public IEnumerable<Txn> Of(Pax p) => Txns.Where(t => t.User == p.username);
    public int Balance(Pax p) => Of(p).Sum(t => t.Points);
    public int Earned(Pax p) => Of(p).Where(t => t.Points > 0).Sum(t => t.Points);
    public int Redeemed(Pax p) => -Of(p).Where(t => t.Points < 0).Sum(t => t.Points);

    /// <summary>Earned points expire a year after they were earned, redemptions spend the oldest first: the unspent points falling due within the warning window.</summary>
    public int Expiring(Pax p)
    {
        int days = (int)Seed["expiry"]["days"], warn = (int)Seed["expiry"]["warndays"], spent = Redeemed(p), due = 0;
        foreach (var t in Of(p).Where(t => t.Points > 0).OrderBy(t => t.Date))
        {
            var left = Math.Max(0, t.Points - spent);
            spent = Math.Max(0, spent - t.Points);
            if (t.Date.AddDays(days) > Now && t.Date.AddDays(days - warn) <= Now) due += left;
        }
        return due;
    }

    /// <summary>The Indian financial year (April to March) holding today, e.g. "2025-26", and its start.</summary>
    public static (string name, DateTime start) FY()
    {
        var y = Now.Month >= 4 ? Now.Year : Now.Year - 1;
        return ($"{y}-{(y + 1) % 100:00}", new DateTime(y, 4, 1));
    }

    public string StateText(string value) =>
        (string)Seed["lookups"]["states"].AsArray().FirstOrDefault(s => (string)s["value"] == value)?["text"] ?? value;

    public static bool TryDate(string s, out DateTime d) =>
        DateTime.TryParseExact(s?.Trim(), ["MM/dd/yyyy", "M/d/yyyy", "MM-dd-yyyy", "MM.dd.yyyy"], CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
        || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) || DateTime.TryParse(s, out d);

    public IResult Image(string name)
    {
        lock (this)
        {
            if (Images.TryGetValue(name, out var bytes)) return Results.Bytes(bytes, bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? "image/jpeg" : "image/png");
            var garage = name.StartsWith("garage-") ? Find(name[7..^4]) : null;
            var photo = garage?.P("garagePhoto") ?? garage?.P("workshopPhoto");
            if (!string.IsNullOrEmpty(photo)) try { return Results.Bytes(Convert.FromBase64String(photo), "image/png"); } catch (FormatException) { }
        }
        return seedImages.Contains(name) ? Results.Bytes(Blank, "image/png") : Results.NotFound();
    }
}
