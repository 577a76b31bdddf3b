// Stand-in for the app's REST backend: the endpoints of AppConstants.ApiUrl that move or show points (history,
// earn/burn, summary, rewards, redemption, coupon claims, scratch card), profiles and enrolment, contests, visits.
using System.Text.Json.Nodes;

namespace DormeDex.Server;

public static partial class Api
{
    // --- Points history ---

    /// <summary>The filter list the app puts in the URL: [{"property":"startdate","value":"MM/dd/yyyy"},...]; null when malformed.</summary>
    static Dictionary<string, string> Filter(Ctx c)
    {
        try
        {
            var f = new Dictionary<string, string>();
            foreach (var x in JsonNode.Parse(c["filter"] ?? "[]").AsArray()) f[(string)x["property"]] = x["value"]?.ToString();
            return f;
        }
        catch (Exception e) when (e is System.Text.Json.JsonException or InvalidOperationException) { return null; }
    }

    static object EarnHistory(Ctx c)
    {
        var p = c.Who(c["username"]);
        var f = Filter(c);
        if (p == null) return NotFound;
        if (f == null) return Fail("The filter is not valid");
        IEnumerable<Txn> list = c.S.Of(p).OrderByDescending(t => t.Date).ThenByDescending(t => t.Id);
        foreach (var (key, keep) in new (string, Func<Txn, DateTime, bool>)[] { ("startdate", (t, d) => t.Date >= d.Date), ("enddate", (t, d) => t.Date < d.Date.AddDays(1)) })
        {
            var text = f.GetValueOrDefault(key);
            if (string.IsNullOrWhiteSpace(text)) continue;
            if (!Store.TryDate(text, out var d)) return Fail($"The {key} '{text}' is not a date (MM/dd/yyyy)");
            list = list.Where(t => keep(t, d));
        }
        var search = f.GetValueOrDefault("search");
        if (!string.IsNullOrWhiteSpace(search))
            list = list.Where(t => $"{t.Description} {t.Code} {t.Type} {t.Group}".Contains(search.Trim(), StringComparison.OrdinalIgnoreCase));
        var all = list.ToList();
        return new
        {
            success = true, total = all.Count,
            values = Page(c, all).Select(t => new { t.Id, transactiondate = t.Date, description = t.Description, points = t.Points, pointslabel = t.Points >= 0 ? "Earned" : "Redeemed" })
        };
    }

    static object EarnBurn(Ctx c)
    {
        var f = Filter(c);
        if (f == null) return Fail("The filter is not valid");
        var list = c.Scope.Where(p =>
            (string.IsNullOrWhiteSpace(f.GetValueOrDefault("region")) || Same(p.region, f["region"]))
            && (string.IsNullOrWhiteSpace(f.GetValueOrDefault("areaoffice")) || Same(p.areaoffice, f["areaoffice"]))
            && (string.IsNullOrWhiteSpace(f.GetValueOrDefault("search"))
                || $"{p.username} {Membership(p)} {Shop(p)} {p.firstname} {p.lastname}".Contains(f["search"].Trim(), StringComparison.OrdinalIgnoreCase))).ToList();
        return new
        {
            success = true, total = list.Count,
            values = Page(c, list).Select(p => new
            {
                p.id, p.username, membershipid = Membership(p), retailershopgaragename = Shop(p),
                pointsawarded = c.S.Earned(p), pointsredeemed = c.S.Redeemed(p), pointbalance = c.S.Balance(p)
            })
        };
    }

    /// <summary>Points earned in the date range (for a rep, by the program's members), by kind (coupon, bonus, ...) and product group, with a total row.</summary>
    static object PointSummary(Ctx c)
    {
        if (!Store.TryDate(c["fromdate"], out var from) || !Store.TryDate(c["todate"], out var to)) return Fail("The date range is not valid");
        var earned = c.Scope.SelectMany(c.S.Of).Where(t => t.Points > 0 && t.Date >= from.Date && t.Date < to.Date.AddDays(1)).ToList();
        static object Row(string group, IEnumerable<Txn> t) =>
            new { ProductGroup = group, UniqueLineItems = t.Select(x => x.Code == "" ? "#" + x.Id : x.Code).Distinct().Count(), Points = t.Sum(x => x.Points) };
        var rows = earned.GroupBy(t => t.Type).Select(g => new { Type = g.Key, Products = g.GroupBy(t => t.Group).Select(pg => Row(pg.Key, pg)).ToList() }).ToList();
        if (rows.Count > 0) rows.Add(new { Type = "Total", Products = new List<object> { Row("All", earned) } });
        return Ok(rows);
    }

    static object AccountSummary(Ctx c)
    {
        var p = c.Who(c["username"], c.Me.IsRep ? c["programcode"] : null);
        return p == null ? NotFound
            : Ok(new { AwardedPoints = c.S.Earned(p).ToString(), BalancePoints = c.S.Balance(p).ToString(), RedeemedPoints = c.S.Redeemed(p).ToString() });
    }

    // --- Rewards and redemption ---

    static IEnumerable<JsonNode> Items(Ctx c) => c.S.Seed["rewards"]["items"].AsArray();

    static object Item(Ctx c, JsonNode i) => new
    {
        id = (int)i["id"], points = (int)i["points"], categoryid = (int)i["categoryid"], productcode = (string)i["productcode"], modelnumber = (string)i["modelnumber"],
        brand = (string)i["brand"], productname = (string)i["productname"], productdescription = (string)i["productdescription"], imageurl = c.Url((string)i["image"]),
        allowredeem = true, redeemmessage = "",
        originalpoints = (string)i["originalpoints"] ?? "", discountedpercetage = (string)i["discountedpercetage"] ?? ""
    };

    static object Categories(Ctx c, Func<JsonNode, bool> keep) => new
    {
        success = true, iskycsubmitted = c.Me.kyc,
        values = c.S.Seed["rewards"]["categories"].AsArray().Select(cat => new
        {
            name = (string)cat["name"], CategoryId = (int)cat["id"],
            items = Items(c).Where(i => (int)i["categoryid"] == (int)cat["id"] && keep(i)).Select(i => new
            {
                CategoryId = (int)cat["id"], name = (string)cat["name"], discountedpercetage = (string)i["discountedpercetage"] ?? "", id = (int)i["id"],
                imageurl = c.Url((string)i["image"]), originalpoints = (string)i["originalpoints"] ?? "", points = i["points"].ToString(), productname = (string)i["productname"]
            }).ToList()
        }).Where(cat => cat.items.Count > 0)
    };

    static object RewardsCategory(Ctx c) => Categories(c, _ => true);

    static object SearchRewards(Ctx c)
    {
        var text = c["searchtext"]?.Trim() ?? "";
        bool Hit(JsonNode i) => new[] { "productname", "brand", "productcode", "modelnumber", "productdescription" }
            .Any(k => ((string)i[k] ?? "").Contains(text, StringComparison.OrdinalIgnoreCase));
        return Items(c).Any(Hit) ? Categories(c, Hit) : Fail($"No rewards match \"{text}\"");
    }

    static object Catalogue(Ctx c) => new
    {
        success = true, iskycsubmitted = c.Me.kyc,
        values = new { countryid = 1, rewarditems = Items(c).Where(i => i["categoryid"].ToString() == c["categoryid"]).Select(i => Item(c, i)) }
    };

    static object RewardItem(Ctx c)
    {
        var i = Items(c).FirstOrDefault(i => i["id"].ToString() == c["itemid"]);
        return i == null ? Fail("Reward not found") : new { values = Item(c, i), iskycsubmitted = c.Me.kyc, success = true };
    }

    static object RedemptionProfile(Ctx c)
    {
        var p = c.Who(c["username"], c.Me.IsRep ? c["programcode"] : null);
        return p == null ? NotFound : Ok(Shipping(c, p));
    }

    static object AlternateAddress(Ctx c) =>
        c.Me.alt != null ? Ok(c.Me.alt) : new { success = true, values = (object)null, error = "No alternate address saved yet" };

    /// <summary>Checks the cart against the balance, records a pending order and takes its points.</summary>
    static object RedeemItem(Ctx c)
    {
        string error = null;
        var p = c.Me.IsRep ? ActFor(c, c["username"], c["programcode"], c["otp"], out error) : c.Me;
        if (p == null) return Fail(error);
        if (p.status != 1) return Fail("This account is not authorised to redeem");
        var cart = (c.Body["cart"] as JsonArray ?? []).Select(l => (id: Int(l["itemid"]), qty: Int(l["quantity"]))).ToList();
        if (cart.Count == 0) return Fail("The cart is empty");
        var bad = cart.FindIndex(l => c.S.Item(l.id) == null || l.qty < 1);
        if (bad >= 0) return Fail($"Reward {cart[bad].id} cannot be ordered in quantity {cart[bad].qty}");
        int total = cart.Sum(l => l.qty * Store.Price(c.S.Item(l.id))), balance = c.S.Balance(p);
        if (total > balance) return Fail($"Not enough points: the order needs {total} points and the balance is {balance}");
        var ship = c.Body["shipping"] as JsonObject;
        if ((string)ship?["addresstype"] == "o")
            p.alt = new JsonObject
            {
                ["firstname"] = (string)ship["firstname"], ["lastname"] = (string)ship["lastname"], ["address1"] = (string)ship["address1"],
                ["address2"] = (string)ship["address2"], ["city"] = (string)ship["city"], ["state"] = c.S.StateText((string)ship["state"]),
                ["postalcode"] = (string)ship["postalcode"], ["country"] = "India", ["email"] = (string)ship["email"],
                ["mobilenumber"] = (string)ship["mobilenumber"], ["addresstype"] = "o"
            };
        var order = c.S.Redeem(p, cart, Store.Now, "pending");
        return Ok($"Your order {order} for {total} points has been placed. Balance: {balance - total} points.");
    }

    static object Redemptions(Ctx c)
    {
        var p = c.Who(c["username"], c.Me.IsRep ? c["programcode"] : null);
        if (p == null) return NotFound;
        var list = c.S.Redemptions.Where(r => r.User == p.username).OrderByDescending(r => r.date).ThenByDescending(r => r.Id).ToList();
        return new
        {
            total = list.Count, success = true,
            values = list.Select(r => new
            {
                r.Id, r.shippingid, r.redemptionconfirmationno, r.productcode, r.transactiondescription, r.quantity, r.unititempoints, r.totalpoints, r.status,
                imageurl = c.Url(r.image), r.date, enddate = "", istermsaccepted = false, issubmitted = false
            })
        };
    }

    // --- Coupon claims and the scratch card ---

    /// <summary>Credits each valid unused code and lists the others with their reason; refuses the claim when no code is valid.</summary>
    static object ClaimCoupon(Ctx c)
    {
        string error = null;
        var p = c.Me.IsRep ? ActFor(c, c["username"], c["programcode"], c["otp"], out error) : c.Me;
        if (p == null) return Fail(error);
        var codes = (c.Body["productcode"] as JsonArray ?? []).Select(x => ((string)x?["productcode"])?.Trim()).Where(x => !string.IsNullOrEmpty(x)).ToList();
        if (codes.Count == 0) return Fail("Enter at least one coupon code");
        var products = new List<object>();
        var refused = new List<string>();
        int total = 0;
        foreach (var code in codes)
        {
            var coupon = c.S.Seed["coupons"].AsArray().FirstOrDefault(x => Same((string)x["code"], code));
            var reason = coupon == null ? "not a valid coupon code"
                : c.S.Used.TryGetValue(code, out var by) ? (by == p.username ? "already claimed by you" : "already used")
                : !coupon["programs"].AsArray().Any(x => p.InProgram((string)x)) ? $"not valid in the {p.programcode} program" : null;
            if (reason != null)
            {
                refused.Add($"{code}: {reason}");
                products.Add(new { productcode = code, points = reason });
                continue;
            }
            c.S.Claim(p, coupon, Store.Now);
            total += (int)coupon["points"];
            products.Add(new { productcode = code, points = coupon["points"].ToString() });
        }
        if (total == 0 && refused.Count == codes.Count) return Fail(string.Join("; ", refused));
        var rule = c.S.Seed["scratch"];
        var card = total >= (int)rule["minpoints"];
        if (card) (p.scratchPending, p.scratchWin, p.scratchDone) = (true, total >= (int)rule["winpoints"], false);
        return Ok(new { products, balancepoints = c.S.Balance(p), Eligibility = card, ScratchedStatus = card, Result = card && p.scratchWin });
    }

    /// <summary>Reveals the member's pending scratch card (form: username, programcode); a winning card credits its bonus once.</summary>
    static object ScratchCard(Ctx c)
    {
        var p = c.S.Find(c["username"]);
        if (p == null || !p.scratchPending) return Fail("No scratch card to reveal");
        if (p.scratchDone) return Ok("The scratch card is already revealed");
        p.scratchDone = true;
        var bonus = (int)c.S.Seed["scratch"]["bonus"];
        if (p.scratchWin) c.S.AddTxn(p.username, Store.Now, "Scratch card reward", bonus, "Scratch Card", "Bonus", "");
        return Ok(p.scratchWin ? $"You won {bonus} points" : "Better luck next time");
    }

    static object ScratchCardWinner(Ctx c) => Ok(new
    {
        swipeStatus = c.Me.scratchDone, isWinner = c.Me.scratchPending && c.Me.scratchWin,
        message = !c.Me.scratchPending ? "No scratch card" : !c.Me.scratchDone ? "Scratch your card" : c.Me.scratchWin ? "You are a winner" : "Better luck next time"
    });

    // --- Profiles and enrolment ---

    static object Profile(Ctx c)
    {
        var p = c.Who(c["username"], c["programcode"]);
        if (p == null) return NotFound;
        var values = (JsonObject)p.profile.DeepClone();
        values["participantid"] = p.id;
        values["username"] = p.username;
        values["programcode"] = p.programcode;
        return Ok(values);
    }

    static JsonObject Clean(JsonObject body)
    {
        var profile = (JsonObject)body.DeepClone();
        foreach (var k in new[] { "paxtoken", "uuid", "participantid", "username", "programcode" }) profile.Remove(k);
        return profile;
    }

    static object Update(Ctx c, string program)
    {
        var id = Int(c.Body["participantid"]);
        var p = c.S.All.FirstOrDefault(x => x.id == id) ?? c.S.Find(c["username"]);
        if (p == null || !p.InProgram(program) || (p != c.Me && (!c.Me.IsRep || p.IsRep))) return NotFound;
        if (p.status != 1) return Fail($"The enrolment of {p.firstname} {p.lastname} ({p.username}) is pending for approval");
        p.profile = Clean(c.Body);
        return Ok($"<p>The profile of {p.firstname} {p.lastname} ({p.username}) has been updated.</p>");
    }

    /// <summary>Creates a member whose user name is the mobile number (the form's username is the enrolling rep's), pending for approval (status 0).</summary>
    static object Enrol(Ctx c, string program)
    {
        if (!c.Me.IsRep) return Fail("Only a sales representative can enrol members");
        var mobile = c["s2mobileno"]?.Trim();
        if (mobile == null || mobile.Length != 10 || !mobile.All(char.IsDigit)) return Fail("Enter a valid 10 digit mobile number");
        if (c.S.Find(mobile) != null) return Fail($"The mobile number {mobile} is already registered");
        var name = new[] { c["s1shopownersname"], c["s1garageownername"], c["GarageName"], mobile }.First(n => !string.IsNullOrWhiteSpace(n)).Trim().Split(' ', 2);
        var p = c.S.Add(new Pax
        {
            username = mobile, password = "Dx@" + c.S.Otp(), programcode = program, firstname = name[0], lastname = name.Length > 1 ? name[1] : "",
            region = c.Me.region, areaoffice = c.Me.areaoffice, profile = Clean(c.Body), status = 0
        });
        p.profile["s2mobileno"] = mobile;
        ServerApp.Output($"[sms] to {mobile}: welcome to {c.S.Program(program)["name"]}; user name {p.username}, password {p.password}");
        return Ok($"<p>{p.firstname} {p.lastname} is enrolled in {c.S.Program(program)["name"]}. Membership ID {Membership(p)}.</p>");
    }

    // --- Photo contests ---

    static (DateTime start, DateTime end, bool open) When(JsonNode k)
    {
        var start = Store.Now.Date.AddDays(-(int)k["startdaysago"]);
        var end = Store.Now.Date.AddDays((int)k["enddays"] + 1).AddSeconds(-1);
        return (start, end, Store.Now >= start && Store.Now <= end);
    }

    static JsonNode Contest(Ctx c) => c.S.Seed["contests"].AsArray()
        .FirstOrDefault(k => k["id"].ToString() == c["contestid"] && k["programs"].AsArray().Any(x => c.Me.InProgram((string)x)));

    static Entry EntryOf(Ctx c, JsonNode k)
    {
        var key = $"{c.Me.username}|{k["id"]}";
        return c.S.Entries.TryGetValue(key, out var e) ? e : c.S.Entries[key] = new Entry();
    }

    static object Promotions(Ctx c)
    {
        var list = c.S.Seed["contests"].AsArray().Where(k => k["programs"].AsArray().Any(x => c.Me.InProgram((string)x))).ToList();
        return new
        {
            total = list.Count, success = true,
            values = list.Select(k =>
            {
                var (start, end, open) = When(k);
                var e = EntryOf(c, k);
                return new
                {
                    id = (string)k["id"], contestname = (string)k["contestname"], contestdescription = (string)k["contestdescription"],
                    conteststatus = open ? "open" : "closed", startdate = start.ToString("dd/MM/yyyy"), enddate = end,
                    imagemaxcount = k["labels"].AsArray().Count.ToString(), istermsaccepted = e.terms, issubmitted = e.submitted, isparticipated = e.slots.Any(s => s != null)
                };
            })
        };
    }

    static object ContestTerms(Ctx c)
    {
        var k = Contest(c);
        return k == null ? Fail("Contest not found") : Ok(new { terms = (string)k["terms"] });
    }

    static object AcceptTerms(Ctx c)
    {
        var k = Contest(c);
        if (k == null) return Fail("Contest not found");
        if (!When(k).open) return Fail("This contest is closed");
        EntryOf(c, k).terms = true;
        return new { success = true };
    }

    static object ContestDetail(Ctx c)
    {
        var k = Contest(c);
        if (k == null) return Fail("Contest not found");
        var e = EntryOf(c, k);
        var labels = k["labels"].AsArray();
        var v = new JsonObject
        {
            ["paxtoken"] = c["paxtoken"], ["programcode"] = c["programcode"], ["contestid"] = Int(k["id"]), ["issubmitted"] = e.submitted,
            ["message"] = e.submitted ? (string)k["message"] : ""
        };
        for (var n = 1; n <= 3; n++)
        {
            v["imageid" + n] = e.slots[n - 1] ?? "";
            v["image" + n] = c.Url(e.slots[n - 1]);
            v["imagelabelid" + n] = n <= labels.Count ? (string)labels[n - 1]["id"] : "";
            v["imagelabelname" + n] = n <= labels.Count ? (string)labels[n - 1]["name"] : "";
        }
        return Ok(v);
    }

    /// <summary>Stores (imageN, base64) or deletes (imageNdelete) the photo of slot N; the slot is the N the body's keys carry.</summary>
    static object UploadPhoto(Ctx c)
    {
        var k = Contest(c);
        var n = Enumerable.Range(1, 3).FirstOrDefault(i => c.Body.ContainsKey($"image{i}delete"));
        if (k == null) return Fail("Contest not found");
        var e = EntryOf(c, k);
        if (!When(k).open) return Fail("This contest is closed");
        if (e.submitted) return Fail("Your entry is already submitted");
        if (!e.terms) return Fail("Accept the contest terms first");
        if (n == 0 || n > k["labels"].AsArray().Count) return Fail("No such photo slot");
        if (c[$"image{n}delete"] == "true")
        {
            if (e.slots[n - 1] == null) return Fail("There is no photo to delete");
            c.S.Images.Remove(e.slots[n - 1]);
            e.slots[n - 1] = null;
            return new { success = true };
        }
        byte[] bytes;
        try { bytes = Convert.FromBase64String(c[$"image{n}"] ?? ""); } catch (FormatException) { bytes = []; }
        if (bytes.Length == 0) return Fail("The photo is not valid image data");
        if (e.slots[n - 1] != null) c.S.Images.Remove(e.slots[n - 1]);
        var name = $"contest{k["id"]}-{c.Me.username}-{n}-{Guid.NewGuid():N}.{(bytes[0] == 0xFF ? "jpg" : "png")}";
        c.S.Images[name] = bytes;
        e.slots[n - 1] = name;
        return new { success = true };
    }

    static object SubmitContest(Ctx c)
    {
        var k = Contest(c);
        if (k == null) return Fail("Contest not found");
        var e = EntryOf(c, k);
        if (!When(k).open) return Fail("This contest is closed");
        if (e.submitted) return Fail("Your entry is already submitted");
        if (e.slots.All(s => s == null)) return Fail("Upload at least one photo before submitting");
        e.submitted = true;
        return new { success = true };
    }

    // --- Daily visits (sales rep) ---

    static object LastVisit(Ctx c)
    {
        var m = c.Who(c["username"], c["programcode"]);
        if (m == null) return Fail($"No member {c["username"]} in program {c["programcode"]}");
        var last = c.S.Visits.LastOrDefault(v => (string)v["username"] == m.username);
        return Ok(new
        {
            membername = $"{m.firstname} {m.lastname}".Trim(), shopname = Shop(m), distributorcode = m.distributorcode ?? "", distributorname = m.distributorname ?? "",
            areaoffice = m.areaoffice ?? "", previousfeedback = (string)last?["memberfeedback"] ?? "", previousvisitdate = (string)last?["date"] ?? "",
            memberidmobilenumber = $"{Membership(m)} / {m.Mobile}", feedbackcategory = c.S.Seed["lookups"]["feedbackcategory"]
        });
    }

    static object CreateVisit(Ctx c)
    {
        if (!c.Me.IsRep) return Fail("Only a sales representative can record visits");
        var m = c.Who(c["username"], c["programcode"]);
        if (m == null) return Fail($"No member {c["username"]} in program {c["programcode"]}");
        if (!Store.TryDate(c["visitdate"], out var date)) return Fail("The visit date is not valid (MM/dd/yyyy)");
        var visit = (JsonObject)c.Body.DeepClone();
        visit.Remove("paxtoken");
        visit["username"] = m.username;
        visit["rep"] = c.Me.username;
        visit["date"] = date.ToString("yyyy-MM-dd");
        c.S.Visits.Add(visit);
        return Ok($"<p>The visit to {m.firstname} {m.lastname} on {date:dd MMM yyyy} is saved.</p><p>Do you want to fill another visit form?</p>");
    }
}
