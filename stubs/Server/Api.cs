// Stand-in for the app's REST backend: the endpoints of AppConstants.ApiUrl (session, account, survey, content,
// dashboard, notifications, lookups). Replies follow the models the app's services and view models read.
using System.Text.Json.Nodes;

namespace DormeDex.Server;

public static partial class Api
{
    public static readonly Dictionary<string, (bool Auth, Func<Ctx, object> Run)> Routes = new()
    {
        ["login"] = (false, Login), ["logout"] = (true, Logout), ["forgotpassword"] = (false, ForgotPassword),
        ["changepassword"] = (false, ChangePassword), ["updatepassword"] = (true, UpdatePassword), ["requestotp"] = (true, RequestOtp),
        ["validateotp"] = (true, ValidateOtp), ["userprofile"] = (true, UserProfile), ["registernotificationdevice"] = (true, RegisterDevice),
        ["updateculture"] = (true, UpdateCulture), ["surveystatus"] = (true, SurveyStatus), ["participantloginterms"] = (true, LoginTerms),
        ["surveymainquestion"] = (true, SurveyMain), ["surveysubquestion"] = (true, SurveySub), ["submitsurvey"] = (true, SubmitSurvey),
        ["termsconditioncontent"] = (true, Content), ["dashboard"] = (true, Dashboard), ["tierbenefit"] = (true, TierBenefit),
        ["contactus"] = (true, c => Ok(c.S.Seed["helplines"])), ["notificationcount"] = (true, NotificationCount),
        ["notifications"] = (true, Notifications), ["setreadnotification"] = (true, SetRead),
        ["accounttype"] = (true, c => Lookup(c, "accounttype")), ["education"] = (true, c => Lookup(c, "education")),
        ["idproof"] = (true, c => Lookup(c, "idproof")), ["maritalstatus"] = (true, c => Lookup(c, "maritalstatus")),
        ["profilestate"] = (true, c => Lookup(c, "states")), ["allstates"] = (true, c => Lookup(c, "states")),
        ["productgroup"] = (true, c => Lookup(c, "productgroups")), ["district"] = (true, District), ["garageids"] = (true, GarageIds),
        ["earnhistory"] = (true, EarnHistory), ["earnburn"] = (true, EarnBurn), ["earnburnsearch"] = (true, EarnBurn), ["pointsummary"] = (true, PointSummary),
        ["accountsummary"] = (true, AccountSummary), ["rewardscategory"] = (true, RewardsCategory), ["searchrewards"] = (true, SearchRewards),
        ["rewardscatalogue"] = (true, Catalogue), ["rewardsitem"] = (true, RewardItem), ["profileforredemption"] = (true, RedemptionProfile),
        ["alternateaddress"] = (true, AlternateAddress), ["redeemitem"] = (true, RedeemItem), ["redemption"] = (true, Redemptions),
        ["claimcoupon"] = (true, ClaimCoupon), ["scratchcard"] = (false, ScratchCard), ["scratchcardwinner"] = (true, ScratchCardWinner),
        ["editprofile"] = (true, Profile), ["reborerprofile"] = (true, Profile),
        ["submitchampionprofile"] = (true, c => Update(c, "TMC")), ["guruupdatesubmission"] = (true, c => Update(c, "TMG")),
        ["reborerupdatesubmission"] = (true, c => Update(c, "TMR")), ["retailerenrollsubmission"] = (true, c => Enrol(c, "TMC")),
        ["guruenrollsubmission"] = (true, c => Enrol(c, "TMG")), ["reborerenrollsubmission"] = (true, c => Enrol(c, "TMR")),
        ["promotions"] = (true, Promotions), ["promotioncontent"] = (true, ContestTerms), ["contestacceptterms"] = (true, AcceptTerms),
        ["contestdetail"] = (true, ContestDetail), ["uploadcontestphotos"] = (true, UploadPhoto), ["submitcontest"] = (true, SubmitContest),
        ["lastvisit"] = (true, LastVisit), ["createvisit"] = (true, CreateVisit),
    };

    /// <summary>The app version the store offers (dashboard playstoreversion), "" for none: --playstoreversion V or a test sets it.</summary>
    public static string PlayStoreVersion = "";

    public static object Ok(object values) => new { success = true, values };
    public static object Fail(string error) => new { success = false, error };
    static readonly object NotFound = Fail("Participant not found");
    static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    static int Int(JsonNode n) => n is JsonValue v && (v.TryGetValue(out int i) || int.TryParse(v.ToString(), out i)) ? i : 0;
    static object Lookup(Ctx c, string list) => Ok(c.S.Seed["lookups"][list]);

    // --- Session and passwords ---

    static object Login(Ctx c)
    {
        var p = c.S.Find(c["username"]);
        if (!Same(c["orgcode"], (string)c.S.Seed["org"])) return Fail("Unknown organisation code");
        if (p == null || p.password != c["password"]) return Fail("Invalid user name or password");
        var token = Guid.NewGuid().ToString("N");
        c.S.Tokens[token] = p.username;
        var prog = c.S.Program(p);
        object Role(string role)
        {
            var (code, r) = c.S.Seed["programs"].AsObject().First(kv => (string)kv.Value["role"] == role);
            return new { name = (string)r["name"], logo = c.Url((string)r["logo"]), programcode = code, menu = c.S.Seed["repmenu"], Src = (string)null };
        }
        var garage = p.P("garagePhoto") ?? p.P("workshopPhoto");
        return Ok(new
        {
            salutation = "Dear", welcomemessage = $"Welcome to {prog["name"]}", p.firstname, middlename = "", p.lastname, mobilenumber = p.Mobile,
            paxtoken = token, logo = c.Url((string)prog["logo"]), menu = prog["menu"], dashboard = (object)null,
            roles = p.IsRep ? new { retailer = Role("retailer"), mechanic = Role("mechanic"), program3 = Role("program3") } : null,
            currentrole = (string)prog["role"], p.programcode, forecolor = "#FFFFFF", backcolor = "#0A3D7A", p.terms, optionaladdress = true,
            iskycsubmitted = p.kyc, summarykey = (object)null, updateprofilepercentage = (object)null, countryid = 1, countryname = "India",
            garagephoto = string.IsNullOrEmpty(garage) ? "" : c.Url($"garage-{p.username}.png"), menuimageurl = c.Url((string)prog["menuimage"]),
            roleforhelp = (object)null, Status = p.status, pancardno = p.P("pancardno") ?? ""
        });
    }

    static object Logout(Ctx c)
    {
        c.S.Tokens.Remove(c["paxtoken"]);
        return new { success = true };
    }

    static object ForgotPassword(Ctx c)
    {
        var p = c.S.Find(c["usernamemobileno"]);
        if (!Same(c["orgcode"], (string)c.S.Seed["org"])) return Fail("Unknown organisation code");
        if (p == null) return Fail("No user with this user name or mobile number");
        var otp = c.S.Otps["f|" + p.username] = c.S.Otp();
        ServerApp.Output($"[sms] to {p.Mobile}: {otp} is your OTP to reset the DormeDex password of {p.username}");
        return new { success = true, error = "", values = $"An OTP has been sent to your registered mobile number ending {p.Mobile[^4..]}" };
    }

    static object ChangePassword(Ctx c)
    {
        var p = c.S.Find(c["usernamemobileno"]);
        if (!Same(c["orgcode"], (string)c.S.Seed["org"])) return Fail("Unknown organisation code");
        if (p == null) return Fail("No user with this user name or mobile number");
        if (!c.S.Otps.TryGetValue("f|" + p.username, out var otp) || otp != c["otp"]?.Trim()) return Fail("The OTP is not valid");
        if (string.IsNullOrEmpty(c["password"]) || c["password"] != c["confirmpassword"]) return Fail("The new password and its confirmation do not match");
        p.password = c["password"];
        c.S.Otps.Remove("f|" + p.username);
        const string done = "Your password has been changed. Please log in with the new password.";
        return new { success = true, error = done, values = done };
    }

    static object UpdatePassword(Ctx c)
    {
        if (c.Me.password != c["oldpassword"]) return Fail("The current password is not correct");
        if (string.IsNullOrEmpty(c["newpassword"]) || c["newpassword"] != c["confirmpassword"]) return Fail("The new password and its confirmation do not match");
        if (c["newpassword"] == c.Me.password) return Fail("The new password must differ from the current one");
        c.Me.password = c["newpassword"];
        return new { success = true, error = "", values = "Your password has been updated." };
    }

    // --- A sales rep acting for a member: the member's OTP ---

    static object RequestOtp(Ctx c)
    {
        if (!c.Me.IsRep) return Fail("Only a sales representative can request a member OTP");
        var m = c.Who(c["username"], c["programcode"]);
        if (m == null) return Fail($"No member {c["username"]} in program {c["programcode"]}");
        var otp = c.S.Otps[$"m|{c.Me.username}|{m.username}"] = c.S.Otp();
        ServerApp.Output($"[sms] to {m.Mobile}: {otp} is your OTP to let {c.Me.firstname} {c.Me.lastname} act for you in DormeDex");
        return new { success = true, error = "", values = "The OTP has been sent to the member's mobile number" };
    }

    /// <summary>The member a rep acts for after giving the member's OTP (fields username, programcode, otp); null with the reason.</summary>
    static Pax ActFor(Ctx c, string user, string program, string otp, out string error)
    {
        var m = c.Who(user, program);
        error = m == null ? $"No member {user} in program {program}"
            : !c.S.Otps.TryGetValue($"m|{c.Me.username}|{m.username}", out var sent) || sent != otp?.Trim() ? "The OTP is not valid" : null;
        return error == null ? m : null;
    }

    static object ValidateOtp(Ctx c)
    {
        if (!c.Me.IsRep) return Fail("Only a sales representative can validate a member OTP");
        var m = ActFor(c, c["username"], c["programcode"], c["otp"], out var error);
        return m == null ? Fail(error) : Ok(Shipping(c, m));
    }

    static object UserProfile(Ctx c)
    {
        var m = c.Who(c["username"], c["programcode"]);
        return m == null ? NotFound : Ok(Shipping(c, m));
    }

    /// <summary>A participant as the app's RedeemUser (profile address, points balance).</summary>
    static object Shipping(Ctx c, Pax p) => new
    {
        participantid = p.id, p.username, p.firstname, p.lastname, mobilenumber = p.Mobile,
        dob = DateTime.TryParse(p.P("s2dateofbirth"), System.Globalization.CultureInfo.InvariantCulture, default, out var d) ? d : new DateTime(1990, 1, 1),
        email = p.P("email") ?? "", address1 = p.P("s1address1") ?? "", address2 = p.P("s1address2") ?? "", postalcode = p.P("s1pincode") ?? "",
        city = p.P("s1city") ?? "", state = c.S.StateText(p.P("s1state")), country = "India", p.region, organizationname = Shop(p),
        garageownername = p.P("s1garageownername") ?? "", balancepoints = c.S.Balance(p), GarageId = (int?)p.profile["GarageId"], Culture = p.culture, addresstype = "r"
    };

    static string Shop(Pax p) => p.P("s1retailshopname") ?? p.P("GarageName") ?? $"{p.firstname} {p.lastname}";
    static string Membership(Pax p) => p.programcode + p.id.ToString("0000");

    static object RegisterDevice(Ctx c)
    {
        c.Me.onesignalid = c["onesignalid"];
        ServerApp.Output($"[push] {c.Me.username} gets pushes on device {c.Me.onesignalid}");
        return Ok("Device registered");
    }

    static object UpdateCulture(Ctx c)
    {
        var culture = c["culture"];
        if (string.IsNullOrWhiteSpace(culture)) return Fail("Choose a language");
        c.Me.culture = culture;
        c.Me.profile["Culture"] = culture;
        return Ok("Language updated");
    }

    static object LoginTerms(Ctx c)
    {
        c.Me.terms = true;
        return Ok("Terms accepted");
    }

    // --- Survey ---

    static JsonNode Survey(Ctx c) => c.Me.surveydue == (int)c.S.Seed["survey"]["id"] ? c.S.Seed["survey"] : null;
    static string Text(JsonNode text, string lang) => (string)(text[lang ?? "1"] ?? text["1"]);
    static object Choices(JsonNode q, string lang) => q["choices"].AsArray().Select(ch => new
    {
        questionId = (int)q["questionId"], questionValue = Text(q["text"], lang), choiceId = (int)ch["choiceId"], choiceValue = Text(ch["text"], lang)
    });

    static object SurveyStatus(Ctx c)
    {
        var s = Survey(c);
        var due = s != null && s["programs"].AsArray().Any(p => c.Me.InProgram((string)p));
        return Ok(new { surveyRequired = due, terms = !c.Me.terms, surveyId = due ? (int)s["id"] : 0, languageList = due ? s["languages"] : new JsonArray() });
    }

    static object SurveyMain(Ctx c)
    {
        var s = Survey(c);
        if (s == null || c["surveyid"] != s["id"].ToString()) return Fail("No survey is due");
        var q = s["question"];
        return Ok(new { questionId = (int)q["questionId"], questionValue = Text(q["text"], c["languageid"]), choiceList = Choices(q, c["languageid"]) });
    }

    static object SurveySub(Ctx c)
    {
        var s = Survey(c);
        var choice = s?["question"]["choices"].AsArray().FirstOrDefault(ch => ch["choiceId"].ToString() == c["choiceid"]);
        if (choice == null) return Fail("No survey is due for this choice");
        var lang = c["languageid"];
        return Ok(new
        {
            questionList = choice["sub"].AsArray().Select(q => new { questionId = (int)q["questionId"], questionValue = Text(q["text"], lang), choiceList = Choices(q, lang) })
        });
    }

    static object SubmitSurvey(Ctx c)
    {
        var s = Survey(c);
        if (s == null || c["surveyId"] != s["id"].ToString()) return Fail("No survey is due");
        var answers = c.Body["questionChoiceList"] as JsonArray;
        if (answers == null || answers.Count == 0) return Fail("Please answer the survey questions");
        var questions = s["question"]["choices"].AsArray().SelectMany(ch => ch["sub"].AsArray()).Append(s["question"]).ToList();
        foreach (var a in answers)
            if (!questions.Any(q => (int)q["questionId"] == Int(a["questionId"]) && q["choices"].AsArray().Any(ch => (int)ch["choiceId"] == Int(a["choiceId"]))))
                return Fail($"Choice {a["choiceId"]} does not answer question {a["questionId"]}");
        c.S.Answers.Add(new JsonObject { ["user"] = c.Me.username, ["surveyId"] = (int)s["id"], ["languageId"] = c["languageId"], ["answers"] = answers.DeepClone() });
        c.Me.surveydue = 0;
        return Ok((string)s["thanks"]);
    }

    // --- Program content, dashboard, tiers ---

    static object Content(Ctx c)
    {
        var content = (c.S.Seed["content"][$"{c["identifier"]}.{c["programcode"]?.ToUpperInvariant()}"] ?? c.S.Seed["content"][c["identifier"] ?? ""]) as JsonObject;
        var prog = c.S.Program(c["programcode"]) ?? c.S.Program(c.Me);
        if (content == null) return Fail("No content for " + c["identifier"]);
        var values = new JsonObject();
        foreach (var (k, v) in content) values[k] = ((string)v).Replace("{name}", (string)prog["name"]);
        return Ok(values);
    }

    static object Dashboard(Ctx c)
    {
        var prog = c.S.Program(c["programcode"]) ?? c.S.Program(c.Me);
        var who = c.Scope.ToList();
        string Sum(Func<Pax, int> f) => who.Sum(f).ToString();
        return Ok(new
        {
            dashboards = new[]
            {
                new { text = "Earned Points", value = Sum(c.S.Earned) }, new { text = "Redeemed Points", value = Sum(c.S.Redeemed) },
                new { text = "Balance Points", value = Sum(c.S.Balance) },
                new { text = $"Expiring in {c.S.Seed["expiry"]["warndays"]} days", value = Sum(c.S.Expiring) }
            },
            coupondashboards = (object)null, banner = c.Url((string)prog["banner"]), banner2 = (object)null, iskycsubmitted = c.Me.kyc,
            profilecompletionpercentage = (object)null, Garagephoto = (object)null, quizlink = "", playstoreversion = PlayStoreVersion, applestoreversion = "",
            Eligibility = false, ScratchedStatus = false, Result = false
        });
    }

    /// <summary>Base (coupon) and bonus points earned this financial year and the tier they reach.</summary>
    static object TierBenefit(Ctx c)
    {
        var (fy, start) = Store.FY();
        var year = c.S.Of(c.Me).Where(t => t.Points > 0 && t.Date >= start).ToList();
        int basePoints = year.Where(t => t.Type == "Coupon").Sum(t => t.Points), bonus = year.Sum(t => t.Points) - basePoints, total = basePoints + bonus;
        var tiers = c.S.Seed["tiers"].AsArray();
        var tier = (string)tiers.Last(t => (int)t["min"] <= total)["name"];
        var next = tiers.FirstOrDefault(t => (int)t["min"] > total);
        var pic = c.Me.P("photo");
        return Ok(new
        {
            IsNewUI = !c.Me.IsRep, IsNewBasePointUI = !c.Me.IsRep, IsLineProgressVisible = !c.Me.IsRep, WelcomeMessage = $"Welcome {c.Me.firstname}",
            BasePoints = basePoints.ToString(), BonusPoints = bonus.ToString(), PointstoReachNextTier = next == null ? "0" : ((int)next["min"] - total).ToString(),
            ActualTier = tier + " Tier", WorkingTier = tier,
            ProfilePic = string.IsNullOrEmpty(pic) || pic == "No Image Data" ? Convert.ToBase64String(Store.Blank) : pic, FY = fy
        });
    }

    // --- Notifications ---

    static IEnumerable<JsonNode> Notes(Ctx c, string type = null) => c.S.Seed["notifications"].AsArray()
        .Where(n => (type == null || (string)n["type"] == type) && n["programs"].AsArray().Any(p => Same((string)p, c["programcode"] ?? c.Me.programcode)))
        .OrderBy(n => (int)n["daysago"]);

    static object NotificationCount(Ctx c)
    {
        int Unread(string type) => Notes(c, type).Count(n => !c.Me.read.Contains((int)n["id"]));
        return Ok(new { total = Unread(null), updates = Notes(c, "update").Count(), promotions = Notes(c, "promotion").Count() });
    }

    static object Notifications(Ctx c)
    {
        var all = Notes(c, c["type"]).ToList();
        var page = Page(c, all).Select(n => new
        {
            title = (string)n["title"], subtitle = (string)n["subtitle"], message = (string)n["message"], smallicon = "", largeicon = "",
            bigpicture = c.Url((string)n["bigpicture"]), launchurl = (string)n["launchurl"],
            creationdate = Store.Now.Date.AddDays(-(int)n["daysago"]).ToString("dd MMM yyyy"),
            viewed = c.Me.read.Contains((int)n["id"]) ? "true" : "false", notificationid = (int)n["id"]
        });
        return new { total = all.Count, type = c["type"], success = true, values = page };
    }

    static IEnumerable<T> Page<T>(Ctx c, IEnumerable<T> list) =>
        int.TryParse(c["pagenumber"], out var n) && int.TryParse(c["itemperpage"], out var size) && n > 0 && size > 0 ? list.Skip((n - 1) * size).Take(size) : list;

    static object SetRead(Ctx c)
    {
        var note = Notes(c).FirstOrDefault(n => n["id"].ToString() == c["notificationid"]);
        if (note == null) return Fail("Notification not found");
        c.Me.read.Add((int)note["id"]);
        return Ok("Notification marked as read");
    }

    // --- Lookups ---

    static object District(Ctx c)
    {
        var list = c.S.Seed["lookups"]["districts"][c["stateid"] ?? ""];
        return list == null ? Fail("Unknown state") : Ok(list);
    }

    static object GarageIds(Ctx c) => Ok(c.S.Seed["lookups"]["garageids"][c["programcode"]?.ToUpperInvariant() ?? ""] ?? new JsonArray());
}
