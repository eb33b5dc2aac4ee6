// Stand-in replacement of the GarteBex REST server: every route of the app's IGarteBexApi under /v2, over in-memory state from seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GarteBexServer
{
    /// <summary>An error, answered as the JSON array [{identifier, property, message}] that GarteBexHttpClientHandler reads.</summary>
    public class ApiError : Exception
    {
        public readonly int Status;
        public readonly string Identifier;

        public ApiError(int status, string identifier, string message) : base(message)
        {
            Status = status;
            Identifier = identifier;
        }
    }

    public class Api
    {
        delegate object Handler(HttpContext c, JsonObject me, JsonNode body);

        const string Pending = "pending", Ready = "ready_for_execution", Declarable = "declarable", Archived = "archived";
        static readonly string[] Sections = { "open", Pending, Ready, Declarable, Archived };
        static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly JsonObject db;
        readonly object gate = new object();
        readonly Dictionary<string, int> resetHashes = new Dictionary<string, int>();
        readonly Dictionary<string, List<DateTime>> mailsSent = new Dictionary<string, List<DateTime>>();
        readonly Dictionary<string, (byte[] Data, string Type)> images = new Dictionary<string, (byte[], string)>();
        int nextId = 1000;

        public Api(JsonObject seed)
        {
            db = seed;
            Resolve(db);
            foreach (var j in All("jobs"))
                Complete(j);
        }

        #region Routes
        public void Map(IEndpointRouteBuilder app)
        {
            var g = app.MapGroup("/v2");
            // Global, registration and password: API key, no login
            On(g, "GET", "/global-data", true, (c, me, b) => db["globalData"].DeepClone());
            On(g, "POST", "/contractor/_register", true, Register);
            On(g, "POST", "/password/_forgotten-request", true, ForgottenRequest);
            On(g, "POST", "/password/_reset", true, Reset);
            // Contractor
            On(g, "GET", "/me", false, (c, me, b) => Me(me));
            On(g, "GET", "/me/reviews", false, (c, me, b) => Array(All("reviews").Where(r => Is(r["contractor"], me["id"])).Select(r => Review(r, me))));
            On(g, "POST", "/me/_update", false, Update);
            On(g, "POST", "/me/_delete", false, Delete);
            On(g, "POST", "/me/_update-image", false, UpdateImage);
            On(g, "DELETE", "/me/_delete-image", false, (c, me, b) => { me.Remove("image"); return Me(me); });
            On(g, "POST", "/me/device-tokens", false, (c, me, b) => { List(me, "deviceTokens").Add(Str(b, "token")); return new JsonObject(); });
            On(g, "DELETE", "/me/device-tokens/{token}", false, (c, me, b) => { List(me, "deviceTokens").RemoveAll(t => (string)t == Route(c, "token")); return new JsonObject(); });
            On(g, "GET", "/me/gig-cv", false, (c, me, b) => Mail((string)me["email"], "gig CV", "Your gig CV has been sent to " + me["email"] + "."));
            On(g, "GET", "/me/invoices-link", false, (c, me, b) => new JsonObject { ["invoicesLink"] = Link("invoices", me) });
            On(g, "GET", "/me/svh-link", false, (c, me, b) => new JsonObject { ["svhTrainingLink"] = Link("svh", me) });
            On(g, "POST", "/me/contracts", false, Contract);
            g.MapGet("/contracts/{token}/_sign", (string token) => Sign(token));
            g.MapGet("/images/{name}", (string name) => { lock (gate) return images.TryGetValue(name, out var i) ? Results.File(i.Data, i.Type) : Results.NotFound(); });
            // Jobs
            On(g, "GET", "/jobs", false, GetJobs);
            On(g, "GET", "/job-ids", false, JobIds);
            On(g, "GET", "/jobs/{id:int}", false, GetJob);
            On(g, "GET", "/jobs/{id:int}/recommended-jobs", false, (c, me, b) => Array(Entries(me).Where(o => IsOpen(o) && Similar(o, JobById(Id(c)))).Take(5)));
            On(g, "POST", "/jobs/_apply", false, (c, me, b) => ApplyMany(me, b["jobs"].AsArray().Select(x => ((int)x["id"], x)).ToList(), true));
            On(g, "POST", "/jobs/{id:int}/_apply", false, (c, me, b) => ApplyMany(me, new List<(int, JsonNode)> { (Id(c), b) })[0].DeepClone());
            On(g, "POST", "/jobs/{id:int}/_update-work-intent", false, UpdateWorkIntent);
            On(g, "PUT", "/jobs/{id:int}/_read", false, ReadJob);
            On(g, "POST", "/jobs/{id:int}/_declaration", false, Declare);
            On(g, "POST", "/jobs/{id:int}/_no-show", false, NoShow);
            On(g, "POST", "/jobs/{id:int}/_cancel", false, Cancel);
            On(g, "POST", "/jobs/{id:int}/_claim", false, Claim);
            On(g, "POST", "/jobs/{id:int}/_accept-declaration", false, AcceptDeclaration);
            On(g, "POST", "/jobs/{id:int}/_report", false, Report);
            // Substitutes
            On(g, "POST", "/substitute-requests", false, CreateSubstituteRequest);
            On(g, "DELETE", "/substitute-requests/{id}", false, RevokeSubstituteRequest);
            On(g, "PATCH", "/substitute-requests/{id}/_accept", false, AcceptSubstituteRequest);
            On(g, "PATCH", "/substitute-requests/{id}/_decline", false, DeclineSubstituteRequest);
            On(g, "GET", "/substitute-requests", false, (c, me, b) => new JsonObject { ["items"] = Array(PendingFor(me).Select(r => r.DeepClone())) });
            On(g, "POST", "/jobs/{id:int}/create-substitute-job", false, CreateSubstituteJob);
            On(g, "DELETE", "/substitute-jobs/{id:int}", false, DeleteSubstituteJob);
            On(g, "POST", "/substitute-jobs/{id:int}/_apply", false, ApplySubstituteJob);
            On(g, "GET", "/substitute-jobs/{id:int}/substitute-work-intents", false, WorkIntents);
            On(g, "PUT", "/substitute-work-intents/{id:int}/_accept", false, AcceptWorkIntent);
            On(g, "DELETE", "/substitute-work-intents/{id:int}", false, WithdrawWorkIntent);
            // Address and favourite clients
            On(g, "GET", "/address/lookup/{postalCode}/{houseNumber}", false, (c, me, b) =>
                Lookup(Route(c, "postalCode"), Route(c, "houseNumber"))?.DeepClone() ?? throw new ApiError(404, "address:not_found", "No address found for this postal code and house number."));
            On(g, "GET", "/favorite-clients", false, (c, me, b) => Array(List(me, "favoriteClientIds").Select(id => Client(Find("clients", (int)id), me))));
            On(g, "POST", "/favorite-clients/{id:int}", false, (c, me, b) => Favorite(me, Id(c), true));
            On(g, "DELETE", "/favorite-clients/{id:int}", false, (c, me, b) => Favorite(me, Id(c), false));
        }

        /// <summary>
        /// Maps one route: reads the JSON body (or the form), then under the lock checks maintenance mode, the API key
        /// (apiKey) or the Basic login (otherwise), runs the handler and writes its answer, or the error array.
        /// </summary>
        void On(RouteGroupBuilder g, string verb, string pattern, bool apiKey, Handler handler)
        {
            g.MapMethods(pattern, new[] { verb }, async (HttpContext c) =>
            {
                JsonNode body = null;
                if (c.Request.HasJsonContentType())
                    body = await JsonNode.ParseAsync(c.Request.Body);
                else if (c.Request.HasFormContentType)
                    await c.Request.ReadFormAsync();
                int status = 200;
                string text;
                lock (gate)
                {
                    try
                    {
                        if (pattern != "/global-data" && bool.TryParse(Setting("maintenance_mode_enabled"), out var down) && down)
                            throw new ApiError(503, "service_unavailable", "GarteBex is down for maintenance.");
                        if (apiKey && !Arr("apiKeys").Any(k => (string)k == c.Request.Headers["X-Api-Key"]))
                            throw new ApiError(401, "api_client.not_found", "Unknown API key.");
                        var result = handler(c, apiKey ? null : Login(c), body);
                        text = (result is string s ? JsonValue.Create(s) : (JsonNode)result).ToJsonString(Output);
                    }
                    catch (Exception e)
                    {
                        var error = e as ApiError ?? new ApiError(500, "exception.default", e.Message);
                        status = error.Status;
                        text = new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["identifier"] = error.Identifier, ["property"] = null, ["message"] = error.Message }) }.ToJsonString(Output);
                    }
                    if (db["userAgentStatus"] != null)
                        c.Response.Headers["X-User-Agent-Status"] = (string)db["userAgentStatus"];
                }
                return Results.Content(text, "application/json", Encoding.UTF8, status);
            });
        }

        JsonObject Login(HttpContext c)
        {
            var header = c.Request.Headers.Authorization.ToString();
            if (header.StartsWith("Basic "))
            {
                try
                {
                    var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
                    var colon = credentials.IndexOf(':');
                    var me = ByEmail(credentials.Substring(0, Math.Max(colon, 0)));
                    if (colon > 0 && me != null && (string)me["password"] == credentials.Substring(colon + 1))
                        return me;
                }
                catch (FormatException)
                {
                }
            }
            throw new ApiError(401, "http_unauthorized", "Wrong e-mail address or password.");
        }
        #endregion

        #region Contractor
        object Register(HttpContext c, JsonObject me, JsonNode b)
        {
            var email = Str(b, "email")?.Trim();
            if (string.IsNullOrEmpty(email) || !email.Contains('@') || string.IsNullOrEmpty(Str(b, "password")))
                throw Failed("An e-mail address and a password are required.");
            if (ByEmail(email) != null)
                throw EmailExists();
            var contractor = new JsonObject
            {
                ["id"] = nextId++, ["email"] = email, ["password"] = Str(b, "password"), ["verified"] = false,
                ["notificationPreferences"] = new JsonArray("send_always"), ["favoriteClientIds"] = new JsonArray()
            };
            Arr("contractors").Add(contractor);
            return Me(contractor);
        }

        object ForgottenRequest(HttpContext c, JsonObject me, JsonNode b)
        {
            var contractor = ByEmail(Str(b, "email")) ?? throw new ApiError(404, "contractor:not_found", "No account with this e-mail address.");
            var hash = Guid.NewGuid().ToString("N");
            var answer = Mail((string)contractor["email"], "password reset", "Reset link sent.", $"link data: type=update_password hash={hash}");
            resetHashes[hash] = (int)contractor["id"];
            return answer;
        }

        object Reset(HttpContext c, JsonObject me, JsonNode b)
        {
            var hash = Str(b, "hash") ?? "";
            if (!resetHashes.TryGetValue(hash, out var id) || Find("contractors", id, false) == null)
                throw new ApiError(404, "user_token:not_found", "This reset link is no longer valid.");
            if (string.IsNullOrEmpty(Str(b, "password")))
                throw Failed("A password is required.");
            resetHashes.Remove(hash);
            Find("contractors", id)["password"] = Str(b, "password");
            return "Password changed.";
        }

        /// <summary>Keeps every block of the update on the contractor; GET /me gives them back.</summary>
        object Update(HttpContext c, JsonObject me, JsonNode b)
        {
            foreach (var (name, node) in b.AsObject())
            {
                if (!(node is JsonObject block))
                    continue;
                switch (name)
                {
                    case "password":
                        if (Str(block, "currentPassword") != (string)me["password"])
                            throw new ApiError(422, "contractor:contractor_password_mismatch", "The current password is wrong.");
                        if (string.IsNullOrEmpty(Str(block, "password")))
                            throw Failed("A password is required.");
                        me["password"] = Str(block, "password");
                        break;
                    case "email":
                        var email = Str(block, "email")?.Trim();
                        if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                            throw Failed("A valid e-mail address is required.");
                        if (ByEmail(email) is JsonObject other && other != me)
                            throw EmailExists();
                        me["email"] = email;
                        break;
                    case "notificationPreferences":
                        me["notificationPreferences"] = block["settings"]?.DeepClone() ?? new JsonArray();
                        break;
                    case "addressInformation":
                        var address = block.DeepClone().AsObject();
                        address["location"] = Lookup(Str(block, "postalCode"), Str(block, "houseNumber"))?["location"]?.DeepClone();
                        me["address"] = address;
                        break;
                    default: // preferences, personalInformation, businessInformation, motivationAndWorkExperience
                        if (block["bsn"] != null && All("contractors").Any(o => o != me && (string)o["bsn"] == (string)block["bsn"]))
                            throw new ApiError(422, "contractor:bsn_already_exists", "This BSN is already registered.");
                        foreach (var (key, value) in block)
                            me[key] = key == "birthDate" && (string)value == "" ? null : value?.DeepClone();
                        break;
                }
            }
            return Me(me);
        }

        object Delete(HttpContext c, JsonObject me, JsonNode b)
        {
            Arr("contractors").Remove(me);
            Arr("matches").RemoveAll(m => Is(m["contractor"], me["id"]));
            Console.WriteLine($"[server] account {me["email"]} deleted, reason: {Str(b, "reason")}");
            return "Account deleted.";
        }

        object UpdateImage(HttpContext c, JsonObject me, JsonNode b)
        {
            var file = c.Request.HasFormContentType ? c.Request.Form.Files["file"] : null;
            if (file == null || file.Length == 0)
                throw Failed("An image is required.");
            using var data = new MemoryStream();
            file.CopyTo(data);
            var name = $"{me["id"]}-{nextId++}.jpg";
            images[name] = (data.ToArray(), file.ContentType ?? "image/jpeg");
            me["image"] = $"{c.Request.Scheme}://{c.Request.Host}/v2/images/{name}";
            return Me(me);
        }

        object Contract(HttpContext c, JsonObject me, JsonNode b)
        {
            var token = Guid.NewGuid().ToString("N");
            me["contractToken"] = token;
            return new JsonObject { ["url"] = $"{c.Request.Scheme}://{c.Request.Host}/v2/contracts/{token}/_sign" };
        }

        /// <summary>Opening the factoring link signs the authorisation, as the signing page would.</summary>
        IResult Sign(string token)
        {
            lock (gate)
            {
                var me = All("contractors").FirstOrDefault(o => (string)o["contractToken"] == token);
                if (me == null)
                    return Results.NotFound();
                me["factoringAuthorizationSignature"] = true;
                me.Remove("contractToken");
                return Results.Text("Factoring authorisation signed. You can return to the app.");
            }
        }

        object Favorite(JsonObject me, int clientId, bool add)
        {
            Find("clients", clientId);
            var ids = List(me, "favoriteClientIds");
            ids.RemoveAll(id => (int)id == clientId);
            if (add)
                ids.Add(clientId);
            return add ? "Client added to favourites." : "Client removed from favourites.";
        }

        /// <summary>The contractor as the app reads it: without the password, with counts and flags worked out.</summary>
        JsonObject Me(JsonObject contractor)
        {
            var o = contractor.DeepClone().AsObject();
            foreach (var key in new[] { "password", "deviceTokens", "favoriteClientIds", "contractToken" })
                o.Remove(key);
            var scores = All("reviews").Where(r => Is(r["contractor"], contractor["id"])).Select(r => (double)r["ratingScore"]).ToList();
            o["reviewCount"] = scores.Count;
            o["reviewAverage"] = scores.Count > 0 ? scores.Average() : (double?)null;
            o["onboardingCompleted"] = Onboarded(contractor);
            o["pendingTargetSubstituteRequests"] = PendingFor(contractor).Any();
            o["availableSortOptions"] ??= db["availableSortOptions"].DeepClone();
            return o;
        }

        static bool Onboarded(JsonObject c)
            => new[] { "firstName", "lastName", "birthDate", "phoneNumber", "workExperience", "image" }.All(k => Has(c, k))
               && new[] { "street", "houseNumber", "postalCode", "city" }.All(k => Has(c["address"], k))
               && (Has(c, "payoutNumber") || Has(c, "sortCode") && Has(c, "accountNumber"));

        JsonObject Review(JsonObject r, JsonObject me)
        {
            var o = r.DeepClone().AsObject();
            o["job"] = Job(JobById((int)r["job"]), me, Match(me, (int)r["job"]));
            return o;
        }
        #endregion

        #region Jobs
        object GetJobs(HttpContext c, JsonObject me, JsonNode b)
        {
            var section = Norm(Query(c, "section"));
            var list = Entries(me).Where(o => Norm((string)o["section"]) == section);
            var search = Query(c, "search_query");
            if (!string.IsNullOrWhiteSpace(search))
                list = list.Where(o => string.Join(" ", o["title"], o["description"], o["client"]["companyName"], o["jobTitle"]["title"], o["address"]?["city"])
                    .Contains(search.Trim(), StringComparison.OrdinalIgnoreCase));
            var days = Queries(c, "search_dates").Select(d => DateTime.Parse(d, CultureInfo.InvariantCulture).Date).ToList();
            if (days.Any())
                list = list.Where(o => days.Contains(Date(o["startsAt"]).Date));
            var filters = Queries(c, "quick_filters").Select(Norm).ToList();
            if (filters.Contains("onlyfavorites"))
                list = list.Where(o => (bool)o["client"]["isFavorite"]);
            if (filters.Contains("onlysubstitutejobs"))
                list = list.Where(o => (string)o["type"] == "substitution");
            if (double.TryParse(Query(c, "latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(Query(c, "longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out var lng) && (int?)me["jobRadius"] > 0)
                list = list.Where(o => o["address"]?["location"] == null || Distance(lat, lng, o["address"]["location"]) <= (int)me["jobRadius"]);

            var titles = List(me, "jobTitleIds").Select(t => (int)t).ToList();
            Func<JsonObject, double> key = Norm(Query(c, "sorting_id")) switch
            {
                "hourlyrate" => o => (int)o["hourlyRateInMoney"]["value"],
                "createdat" => o => (int)o["id"],
                "suggested" => o => (titles.Contains((int)o["jobTitle"]["id"]) ? 1e12 : 0) - Date(o["startsAt"]).ToUnixTimeSeconds(),
                _ => o => Date(o["startsAt"]).ToUnixTimeSeconds(),
            };
            var sorted = (Norm(Query(c, "sorting_direction")).StartsWith("desc") ? list.OrderByDescending(key) : list.OrderBy(key)).ThenBy(o => (int)o["id"]).ToList();
            // search_after is the id of the last job of the previous page.
            var start = int.TryParse(Query(c, "search_after"), out var after) ? sorted.FindIndex(o => (int)o["id"] == after) + 1 : 0;
            var excluded = Queries(c, "excluded_job_ids").Select(int.Parse).ToHashSet();
            var take = int.TryParse(Query(c, "take"), out var t) ? t : 30;
            return Array(sorted.Skip(start).Where(o => !excluded.Contains((int)o["id"])).Take(take));
        }

        object JobIds(HttpContext c, JsonObject me, JsonNode b)
        {
            var entries = Entries(me).ToList();
            var result = new JsonObject();
            foreach (var section in Sections)
                result[Camel(section) + "Ids"] = Array(entries.Where(o => (string)o["section"] == section).Select(o => JsonValue.Create((int)o["id"])));
            return result;
        }

        object GetJob(HttpContext c, JsonObject me, JsonNode b)
        {
            var id = Id(c);
            int? substituteJobId = int.TryParse(Query(c, "substituteJobId"), out var s) ? s : null;
            var entry = Entries(me).Where(o => (int)o["id"] == id).OrderBy(o => (int?)o["substituteJobId"] == substituteJobId ? 0 : 1).FirstOrDefault();
            if (entry != null)
                return entry;
            // The target of a substitute request sees the job with the request on it.
            if (PendingFor(me).Any(r => (int)r["job"]["id"] == id))
                return Job(JobById(id), me, null);
            throw new ApiError(404, "job:match_does_not_exist", "This job is not available.");
        }

        /// <summary>
        /// Applies to all given jobs or, when one of them fails its checks, to none. With update, a job already applied
        /// for has its work intent updated instead (as /_update-work-intent does).
        /// </summary>
        JsonArray ApplyMany(JsonObject me, List<(int Id, JsonNode Body)> applications, bool update = false)
        {
            foreach (var (id, body) in applications)
            {
                var job = JobById(id);
                var match = Match(me, id);
                var applied = match != null && (string)match["section"] == Pending;
                if (!(update && applied))
                    CheckApply(me, job, body, applied, match != null || !Has(job, "open", true));
                if (!((int?)body?["hourlyRate"] >= (int)job["hourlyRateInMoney"]["value"]))
                    throw new ApiError(422, "job:work_intent_hourly_rate_below_threshold", "The hourly rate is below the job's rate.");
            }
            var result = new JsonArray();
            foreach (var (id, body) in applications)
            {
                var match = update ? Match(me, id) : null;
                if (match != null)
                    WorkIntent(body, Data(match, "contractorData"));
                else
                    Arr("matches").Add(match = new JsonObject { ["contractor"] = (int)me["id"], ["job"] = id, ["section"] = Pending, ["contractorData"] = WorkIntent(body, null), ["clientData"] = new JsonObject { ["status"] = Pending } });
                result.Add(Job(JobById(id), me, match));
            }
            return result;
        }

        void CheckApply(JsonObject me, JsonObject job, JsonNode body, bool applied, bool notOpen)
        {
            if (Has(me, "banned", true))
                throw new ApiError(403, "contractor:is_banned", "Your account is blocked.");
            if (applied)
                throw new ApiError(409, "job:already_applied_to_job", "You already applied for this job.");
            if (notOpen)
                throw new ApiError(422, "job:job_not_open", "This job is no longer open.");
            if (!Onboarded(me))
                throw Failed("Complete your profile before applying.");
            if (!Has(body, "ignoreOverlappingMatches", true) && Entries(me).Any(o => ((string)o["section"] == Pending || (string)o["section"] == Ready)
                    && (int)o["id"] != (int)job["id"] && Date(o["startsAt"]) < Date(job["endsAt"]) && Date(job["startsAt"]) < Date(o["endsAt"])))
                throw new ApiError(409, "job:work_intent_overlap", "You already have a job at this time.");
        }

        JsonObject WorkIntent(JsonNode b, JsonObject contractorData)
        {
            var o = contractorData ?? new JsonObject { ["appliedOn"] = Iso(DateTimeOffset.Now) };
            o["applyRemark"] = Str(b, "remark");
            o["hourlyRateInMoney"] = Money((int)b["hourlyRate"]);
            o["expirationTime"] = b["expirationTime"]?.DeepClone();
            return o;
        }

        object UpdateWorkIntent(HttpContext c, JsonObject me, JsonNode b)
        {
            var job = JobById(Id(c));
            var match = Mine(me, Id(c), "job:work_intent_not_found", Pending);
            if (!((int?)b?["hourlyRate"] >= (int)job["hourlyRateInMoney"]["value"]))
                throw new ApiError(422, "job:work_intent_hourly_rate_below_threshold", "The hourly rate is below the job's rate.");
            WorkIntent(b, Data(match, "contractorData"));
            return Job(job, me, match);
        }

        /// <summary>Hides an open job, or a pending one the contractor is done with, by moving it to the archive.</summary>
        object ReadJob(HttpContext c, JsonObject me, JsonNode b)
        {
            var id = Id(c);
            var match = Match(me, id);
            if (match == null && Has(JobById(id), "open", true))
                Arr("matches").Add(new JsonObject { ["contractor"] = (int)me["id"], ["job"] = id, ["section"] = Archived });
            else if (match == null || (string)match["section"] == Ready || (string)match["section"] == Declarable)
                throw Failed("This job can't be hidden.");
            else
                match["section"] = Archived;
            return "Job hidden.";
        }

        object Declare(HttpContext c, JsonObject me, JsonNode b)
        {
            var job = JobById(Id(c));
            if (Match(me, Id(c))?["declaration"]?["submittedAt"] != null)
                throw new ApiError(422, "job:match_already_has_a_declaration", "This job has been declared already.");
            var match = Mine(me, Id(c), "job:match_not_declarable", Declarable);
            var (start, end, pause) = (Date(b["startedAt"]), Date(b["endedAt"]), (int?)b["breakDuration"] ?? 0);
            if (end <= start || pause < 0 || pause >= (end - start).TotalMinutes)
                throw Failed("The end must come after the start and the break must fit in between.");
            var amount = (int?)b["additionalExpensesAmount"] ?? 0;
            var guarantee = Norm(Str(b, "payoutPreference")) == "withindaysguarantee";
            match["declaration"] = new JsonObject
            {
                ["startedAt"] = Iso(start), ["endedAt"] = Iso(end), ["breakDuration"] = pause, ["totalMinutes"] = (int)(end - start).TotalMinutes - pause,
                ["submittedAt"] = Iso(DateTimeOffset.Now), ["contractorHoursRemark"] = Str(b, "hoursRemark"),
                ["payoutContract"] = new JsonObject
                {
                    ["preference"] = b["payoutPreference"]?.DeepClone(),
                    ["kickbackPercentage"] = guarantee ? double.Parse(Setting("payout_guarantee_kickback_percentage"), CultureInfo.InvariantCulture) : null,
                    ["withinDays"] = guarantee ? double.Parse(Setting("payout_guarantee_within_value"), CultureInfo.InvariantCulture) : null,
                },
                ["additionalExpenses"] = amount > 0 ? new JsonObject { ["amountInMoney"] = Money(amount), ["remark"] = Str(b, "additionalExpensesRemark") } : null,
            };
            Data(match, "clientData")["declarationStatus"] = Pending;
            match["section"] = Archived;
            // The contractor's review counts towards the client's rating.
            var score = (int?)b["reviewScore"] ?? 0;
            var client = Find("clients", (int)job["clientId"]);
            var count = (int?)client["reviewCount"] ?? 0;
            if (score > 0)
            {
                client["reviewAverage"] = (((double?)client["reviewAverage"] ?? 0) * count + score) / (count + 1);
                client["reviewCount"] = count + 1;
            }
            return "Declaration submitted.";
        }

        object NoShow(HttpContext c, JsonObject me, JsonNode b)
        {
            var match = Mine(me, Id(c), "job:match_not_declarable", Declarable);
            if (match["declaration"]?["submittedAt"] != null)
                throw new ApiError(422, "job:match_already_has_a_declaration", "This job has been declared already.");
            match["noShow"] = new JsonObject { ["by"] = "contractor", ["isValidReason"] = false };
            Data(match, "contractorData")["noShowAt"] = Iso(DateTimeOffset.Now);
            match["section"] = Archived;
            return "No-show registered.";
        }

        object Cancel(HttpContext c, JsonObject me, JsonNode b)
        {
            var match = Match(me, Id(c));
            if (match?["contractorData"]?["cancelledAt"] != null)
                throw new ApiError(422, "job:job_already_cancelled", "This job has been cancelled already.");
            match = Mine(me, Id(c), "job:invalid_job_cancellation", Pending, Ready);
            if ((string)match["section"] == Ready && string.IsNullOrWhiteSpace(Str(b, "remark")))
                throw Failed("Say why you cancel this job.");
            Data(match, "contractorData")["cancelledAt"] = Iso(DateTimeOffset.Now);
            match["cancelRemark"] = Str(b, "remark");
            match["section"] = Archived;
            return "Job cancelled.";
        }

        /// <summary>Claims (or declines to claim) the pay of a job the client revoked or cancelled late.</summary>
        object Claim(HttpContext c, JsonObject me, JsonNode b)
        {
            var match = Mine(me, Id(c), "job:match_not_declarable", Declarable, Archived);
            if ((string)match["contractorData"]?["claimStatus"] != Pending)
                throw Failed("This job can't be claimed.");
            if (Has(b, "claim", true))
            {
                Data(match, "contractorData")["claimStatus"] = "submitted";
                match["payoutPreference"] = b["payoutPreference"]?.DeepClone();
            }
            else
                Data(match, "contractorData").Remove("claimStatus");
            match["section"] = Archived;
            return Job(JobById(Id(c)), me, match);
        }

        object AcceptDeclaration(HttpContext c, JsonObject me, JsonNode b)
        {
            var match = Mine(me, Id(c), "job:match_not_declarable", Declarable);
            if ((string)match["clientData"]?["declarationStatus"] != "declined")
                throw new ApiError(422, "job:match_not_declarable", "There is no counter-declaration to accept.");
            Data(match, "clientData")["declarationStatus"] = "accepted";
            match["section"] = Archived;
            return "Declaration accepted.";
        }

        object Report(HttpContext c, JsonObject me, JsonNode b)
        {
            var job = JobById(Id(c));
            if (!db["globalData"]["reportOptions"].AsArray().Any(r => (string)r["identifier"] == Str(b, "reason")))
                throw Failed("Choose a reason.");
            Arr("reports").Add(new JsonObject { ["contractor"] = (int)me["id"], ["job"] = (int)job["id"], ["clientId"] = (int)job["clientId"], ["reason"] = Str(b, "reason"), ["remark"] = Str(b, "remark") });
            return "Thank you for your report.";
        }
        #endregion

        #region Substitutes
        object CreateSubstituteRequest(HttpContext c, JsonObject me, JsonNode b)
        {
            var id = (int)b["jobId"];
            var email = Str(b, "substituteEmailAddress")?.Trim();
            var match = Match(me, id);
            if (match == null || (string)match["section"] != Ready || match["substituteJobId"] != null || string.IsNullOrEmpty(email) || ByEmail(email) == me)
                throw new ApiError(422, "substitute_request:not_creatable", "A substitute can't be requested for this job.");
            if (All("substituteRequests").Any(r => Is(r["sourceId"], me["id"]) && (int)r["job"]["id"] == id && (string)r["status"] == Pending))
                throw new ApiError(409, "substitute_request:already_exists", "You already asked a substitute for this job.");
            var job = JobById(id);
            var target = ByEmail(email);
            Arr("substituteRequests").Add(new JsonObject
            {
                ["id"] = $"sr-{nextId++}", ["status"] = Pending, ["sourceId"] = (int)me["id"], ["remark"] = Str(b, "remark"), ["phoneNumber"] = Str(b, "substitutePhoneNumber"),
                ["job"] = new JsonObject { ["id"] = id, ["title"] = (string)job["title"], ["client"] = new JsonObject { ["companyName"] = (string)Find("clients", (int)job["clientId"])["companyName"] } },
                ["sourceContractor"] = Person(me),
                ["targetContractor"] = new JsonObject { ["firstName"] = Str(b, "substituteFirstName"), ["lastName"] = Str(b, "substituteLastName"), ["emailAddress"] = email, ["verified"] = Has(target, "verified", true) },
            });
            Mail(email, "substitute request", null, $"{me["firstName"]} {me["lastName"]} asks you to take over '{job["title"]}'");
            return Job(job, me, match);
        }

        object RevokeSubstituteRequest(HttpContext c, JsonObject me, JsonNode b)
        {
            var request = SubstituteRequest(c);
            if (!Is(request["sourceId"], me["id"]) || (string)request["status"] != Pending)
                throw new ApiError(422, "substitute_request:not_revokable", "This request can't be withdrawn.");
            request["status"] = "revoked";
            var id = (int)request["job"]["id"];
            return Job(JobById(id), me, Match(me, id));
        }

        /// <summary>The target takes the job over: it becomes theirs to execute, and leaves the requester's list.</summary>
        object AcceptSubstituteRequest(HttpContext c, JsonObject me, JsonNode b)
        {
            var request = Targeted(c, me);
            var id = (int)request["job"]["id"];
            var source = Match(Find("contractors", (int)request["sourceId"]), id) ?? throw Failed("The job is no longer available.");
            request["status"] = "accepted";
            request["targetContractor"] = Person(me);
            source["section"] = Archived;
            var match = new JsonObject { ["contractor"] = (int)me["id"], ["job"] = id, ["section"] = Ready, ["clientData"] = source["clientData"]?.DeepClone(), ["contractorData"] = new JsonObject { ["appliedOn"] = Iso(DateTimeOffset.Now) } };
            Arr("matches").Add(match);
            return Job(JobById(id), me, match);
        }

        object DeclineSubstituteRequest(HttpContext c, JsonObject me, JsonNode b)
        {
            Targeted(c, me)["status"] = "declined";
            return "Substitute request declined.";
        }

        object CreateSubstituteJob(HttpContext c, JsonObject me, JsonNode b)
        {
            var match = Mine(me, Id(c), "substitute_request:not_creatable", Ready);
            if (match["substituteJobId"] != null)
                throw new ApiError(409, "substitute_job:already_exists", "A substitute is already being searched for.");
            var id = nextId++;
            Arr("substituteJobs").Add(new JsonObject { ["id"] = id, ["job"] = Id(c), ["contractor"] = (int)me["id"] });
            match["substituteJobId"] = id;
            return Job(JobById(Id(c)), me, match);
        }

        object DeleteSubstituteJob(HttpContext c, JsonObject me, JsonNode b)
        {
            var substituteJob = OwnSubstituteJob(me, Id(c));
            var match = Match(me, (int)substituteJob["job"]);
            EndSubstituteJob(substituteJob, null);
            match.Remove("substituteJobId");
            return Job(JobById((int)substituteJob["job"]), me, match);
        }

        object ApplySubstituteJob(HttpContext c, JsonObject me, JsonNode b)
        {
            var substituteJob = All("substituteJobs").FirstOrDefault(s => (int)s["id"] == Id(c));
            var job = substituteJob == null ? null : JobById((int)substituteJob["job"]);
            var match = job == null ? null : Match(me, (int)job["id"]);
            CheckApply(me, job ?? new JsonObject(), b, match?["substituteWorkIntentId"] != null, job == null || match != null || Is(substituteJob["contractor"], me["id"]));
            var intent = new JsonObject { ["id"] = nextId++, ["substituteJobId"] = Id(c), ["jobId"] = (int)job["id"], ["contractor"] = (int)me["id"], ["createdAt"] = Iso(DateTimeOffset.Now) };
            Arr("workIntents").Add(intent);
            match = new JsonObject
            {
                ["contractor"] = (int)me["id"], ["job"] = (int)job["id"], ["section"] = Pending, ["type"] = "substitution", ["substituteJobId"] = Id(c),
                ["substituteWorkIntentId"] = (int)intent["id"], ["contractorData"] = new JsonObject { ["appliedOn"] = Iso(DateTimeOffset.Now) }, ["clientData"] = new JsonObject { ["status"] = Pending },
            };
            Arr("matches").Add(match);
            return Job(job, me, match);
        }

        object WorkIntents(HttpContext c, JsonObject me, JsonNode b)
        {
            OwnSubstituteJob(me, Id(c));
            return Array(All("workIntents").Where(w => (int)w["substituteJobId"] == Id(c)).Select(w =>
            {
                var o = w.DeepClone().AsObject();
                o["substituteContractor"] = Me(Find("contractors", (int)w["contractor"]));
                return o;
            }));
        }

        /// <summary>The chosen applicant gets the job to execute; the requester's job is archived as substituted.</summary>
        object AcceptWorkIntent(HttpContext c, JsonObject me, JsonNode b)
        {
            var intent = All("workIntents").FirstOrDefault(w => (int)w["id"] == Id(c)) ?? throw WorkIntentNotFound();
            var substituteJob = OwnSubstituteJob(me, (int)intent["substituteJobId"]);
            var id = (int)substituteJob["job"];
            var match = Match(me, id);
            var substitute = Find("contractors", (int)intent["contractor"]);
            var chosen = Match(substitute, id);
            EndSubstituteJob(substituteJob, chosen);
            foreach (var key in new[] { "substituteJobId", "substituteWorkIntentId", "type" })
                chosen.Remove(key);
            chosen["section"] = Ready;
            chosen["clientData"] = match["clientData"]?.DeepClone();
            match.Remove("substituteJobId");
            match["section"] = Archived;
            var job = JobById(id);
            Arr("substituteRequests").Add(new JsonObject
            {
                ["id"] = $"sr-{nextId++}", ["status"] = "accepted", ["sourceId"] = (int)me["id"], ["sourceContractor"] = Person(me), ["targetContractor"] = Person(substitute),
                ["job"] = new JsonObject { ["id"] = id, ["title"] = (string)job["title"], ["client"] = new JsonObject { ["companyName"] = (string)Find("clients", (int)job["clientId"])["companyName"] } },
            });
            return "Substitute selected.";
        }

        object WithdrawWorkIntent(HttpContext c, JsonObject me, JsonNode b)
        {
            var intent = All("workIntents").FirstOrDefault(w => (int)w["id"] == Id(c) && Is(w["contractor"], me["id"])) ?? throw WorkIntentNotFound();
            Arr("workIntents").Remove(intent);
            Arr("matches").Remove(Match(me, (int)intent["jobId"]));
            return "Application withdrawn.";
        }

        /// <summary>Removes a substitute job, its applications and the applicants' jobs, except keep's.</summary>
        void EndSubstituteJob(JsonObject substituteJob, JsonObject keep)
        {
            foreach (var w in All("workIntents").Where(w => Is(w["substituteJobId"], substituteJob["id"])).ToList())
            {
                var applicant = Match(Find("contractors", (int)w["contractor"], false), (int)w["jobId"]);
                if (applicant != keep)
                    Arr("matches").Remove(applicant);
                Arr("workIntents").Remove(w);
            }
            Arr("substituteJobs").Remove(substituteJob);
        }

        JsonObject OwnSubstituteJob(JsonObject me, int id)
            => All("substituteJobs").FirstOrDefault(s => (int)s["id"] == id && Is(s["contractor"], me["id"])) ?? throw new ApiError(404, "job:match_does_not_exist", "This substitute job doesn't exist.");

        JsonObject SubstituteRequest(HttpContext c)
            => All("substituteRequests").FirstOrDefault(r => (string)r["id"] == Route(c, "id")) ?? throw new ApiError(404, "exception.default", "This substitute request doesn't exist.");

        JsonObject Targeted(HttpContext c, JsonObject me)
        {
            var request = SubstituteRequest(c);
            if (!PendingFor(me).Contains(request))
                throw Failed("This substitute request is no longer open.");
            return request;
        }

        IEnumerable<JsonObject> PendingFor(JsonObject me)
            => All("substituteRequests").Where(r => (string)r["status"] == Pending && string.Equals((string)r["targetContractor"]["emailAddress"], (string)me["email"], StringComparison.OrdinalIgnoreCase));

        static JsonObject Person(JsonObject c)
            => new JsonObject { ["firstName"] = (string)c["firstName"], ["lastName"] = (string)c["lastName"], ["emailAddress"] = (string)c["email"], ["verified"] = Has(c, "verified", true), ["Image"] = (string)c["image"] };

        static ApiError WorkIntentNotFound() => new ApiError(404, "job:work_intent_not_found", "This application doesn't exist.");
        #endregion

        #region Jobs as one contractor sees them
        /// <summary>
        /// Every job the contractor has in a section: jobs with a match of theirs (its section), open jobs, and the
        /// substitute jobs of others.
        /// </summary>
        IEnumerable<JsonObject> Entries(JsonObject me)
        {
            foreach (var job in All("jobs"))
            {
                var match = Match(me, (int)job["id"]);
                if (match != null || Has(job, "open", true))
                    yield return Job(job, me, match);
            }
            foreach (var s in All("substituteJobs").Where(s => !Is(s["contractor"], me["id"]) && Match(me, (int)s["job"]) == null).ToList())
                yield return Job(JobById((int)s["job"]), me, null, new JsonObject { ["type"] = "substitution", ["substituteJobId"] = (int)s["id"] });
        }

        /// <summary>A job with its client, job title, shifts and the contractor's match (section, contractor and client data).</summary>
        JsonObject Job(JsonObject job, JsonObject me, JsonObject match, JsonObject extra = null)
        {
            var o = job.DeepClone().AsObject();
            var id = (int)job["id"];
            o["client"] = Client(Find("clients", (int)job["clientId"]), me);
            o["address"] ??= o["client"]["address"]?.DeepClone();
            o["jobTitle"] = db["globalData"]["jobTitles"].AsArray().First(t => Is(t["id"], job["jobTitleId"])).DeepClone();
            var shifts = All("jobs").Where(x => x == job || job["group"] != null && (string)x["group"] == (string)job["group"]).OrderBy(x => Date(x["startsAt"]));
            o["shifts"] = Array(shifts.Select(x => new JsonObject { ["id"] = (int)x["id"], ["startsAt"] = (string)x["startsAt"], ["endsAt"] = (string)x["endsAt"] }));
            o["shiftCount"] = o["shifts"].AsArray().Count;
            o["section"] = "open";
            foreach (var source in new[] { match, extra }.Where(s => s != null))
                foreach (var (key, value) in source)
                    if (key != "contractor" && key != "job")
                        o[key] = value?.DeepClone();
            o["sourceSubstituteRequest"] = All("substituteRequests").LastOrDefault(r => Is(r["sourceId"], me["id"]) && (int)r["job"]["id"] == id && (string)r["status"] != "revoked")?.DeepClone();
            o["targetSubstituteRequest"] = PendingFor(me).LastOrDefault(r => (int)r["job"]["id"] == id)?.DeepClone();
            if (o["substituteJobId"] != null)
                o["substituteWorkIntentCount"] = All("workIntents").Count(w => Is(w["substituteJobId"], o["substituteJobId"]));
            return o;
        }

        JsonObject Client(JsonObject client, JsonObject me)
        {
            var o = client.DeepClone().AsObject();
            o["isFavorite"] = List(me, "favoriteClientIds").Any(f => Is(f, client["id"]));
            return o;
        }

        JsonObject Match(JsonObject me, int jobId)
            => me == null ? null : All("matches").FirstOrDefault(m => Is(m["contractor"], me["id"]) && (int)m["job"] == jobId);

        /// <summary>The contractor's match on the job when it is in one of the sections, else the error.</summary>
        JsonObject Mine(JsonObject me, int jobId, string identifier, params string[] sections)
        {
            var match = Match(me, jobId);
            if (match == null || !sections.Contains((string)match["section"]))
                throw new ApiError(422, identifier, "This can't be done with this job now.");
            return match;
        }

        JsonObject JobById(int id) => Find("jobs", id, false) ?? throw new ApiError(404, "job:match_does_not_exist", "This job doesn't exist.");

        static bool IsOpen(JsonObject o) => (string)o["section"] == "open";

        static bool Similar(JsonObject o, JsonObject job)
            => (int)o["id"] != (int)job["id"] && (Is(o["jobTitle"]["id"], job["jobTitleId"]) || Is(o["client"]["id"], job["clientId"]));

        /// <summary>Fills what the seed leaves out of a job: defaults, the free-cancellation moment and the salaries.</summary>
        void Complete(JsonObject j)
        {
            j["breakDuration"] ??= 0;
            j["cancellationTerm"] ??= 48;
            j["numberOfContractors"] ??= 1;
            j["type"] ??= "regular";
            j["payoutPreferencesEnabled"] ??= true;
            j["skills"] ??= new JsonArray();
            j["dressCodes"] ??= new JsonArray();
            j["contact"] ??= new JsonObject();
            j["agreement"] ??= new JsonObject { ["url"] = Setting("app_agreement_url"), ["custom"] = false };
            var (start, end) = (Date(j["startsAt"]), Date(j["endsAt"]));
            j["cancellationWithoutChargeUntil"] ??= Iso(start.AddHours(-(int)j["cancellationTerm"]));
            var minutes = (end - start).TotalMinutes - (int)j["breakDuration"];
            j["totalSalaryInMoney"] ??= Money((int)Math.Round((int)j["hourlyRateInMoney"]["value"] * minutes / 60));
            j["claimableSalaryInMoney"] ??= j["totalSalaryInMoney"].DeepClone();
        }
        #endregion

        #region Helpers
        JsonArray Arr(string name) => db[name].AsArray();

        IEnumerable<JsonObject> All(string name) => Arr(name).Select(n => n.AsObject());

        JsonObject Find(string name, int id, bool required = true)
            => All(name).FirstOrDefault(o => (int)o["id"] == id) ?? (required ? throw new ApiError(404, "exception.default", "Not found.") : null);

        JsonObject ByEmail(string email)
            => All("contractors").FirstOrDefault(o => string.Equals((string)o["email"], email?.Trim(), StringComparison.OrdinalIgnoreCase));

        JsonObject Lookup(string postalCode, string houseNumber)
            => All("addresses").FirstOrDefault(a => Postal((string)a["postalCode"]) == Postal(postalCode) && (string)a["houseNumber"] == houseNumber?.Trim());

        string Setting(string identifier)
            => (string)db["globalData"]["settings"].AsArray().FirstOrDefault(s => (string)s["identifier"] == identifier)?["value"];

        string Link(string name, JsonObject me) => ((string)db["links"][name]).Replace("{id}", me["id"].ToString());

        /// <summary>What the server would mail; refuses a fourth mail to one address within ten minutes.</summary>
        string Mail(string to, string subject, string answer, string text = null)
        {
            var sent = mailsSent.TryGetValue(to.ToLowerInvariant(), out var list) ? list : mailsSent[to.ToLowerInvariant()] = new List<DateTime>();
            sent.RemoveAll(t => t < DateTime.Now.AddMinutes(-10));
            if (sent.Count >= 3)
                throw new ApiError(429, "flooded", "Too many requests, try again later.");
            sent.Add(DateTime.Now);
            Console.WriteLine($"[mail to {to}] {subject}{(text == null ? "" : ": " + text)}");
            return answer ?? "Sent.";
        }

        static JsonArray List(JsonObject o, string name) => (o[name] ??= new JsonArray()).AsArray();

        static JsonObject Data(JsonObject match, string name) => (match[name] ??= new JsonObject()).AsObject();

        static JsonArray Array(IEnumerable<JsonNode> items) => new JsonArray(items.ToArray());

        static JsonObject Money(int value) => new JsonObject { ["value"] = value, ["currencyCode"] = "EUR" };

        static bool Is(JsonNode a, JsonNode b) => a != null && b != null && (int)a == (int)b;

        static bool Has(JsonNode o, string key) => !string.IsNullOrWhiteSpace(o?[key]?.ToString());

        static bool Has(JsonNode o, string key, bool value) => o?[key] is JsonValue v && v.TryGetValue(out bool b) && b == value;

        static string Str(JsonNode o, string key) => o?[key]?.ToString();

        static string Route(HttpContext c, string key) => c.Request.RouteValues[key]?.ToString();

        static int Id(HttpContext c) => int.Parse(Route(c, "id"));

        static string Query(HttpContext c, string key) => c.Request.Query[key].FirstOrDefault() ?? c.Request.Query[key + "[]"].FirstOrDefault();

        /// <summary>A list parameter sent as repeated keys, key[] or comma-separated values.</summary>
        static IEnumerable<string> Queries(HttpContext c, string key)
            => c.Request.Query[key].Concat(c.Request.Query[key + "[]"]).SelectMany(v => v.Split(',')).Select(v => v.Trim()).Where(v => v != "");

        /// <summary>Enum values compare by their JSON value or their member name: "ready_for_execution" = "ReadyForExecution".</summary>
        static string Norm(string value) => (value ?? "").Replace("_", "").ToLowerInvariant();

        static string Camel(string section)
            => string.Concat(section.Split('_').Select((p, i) => i == 0 ? p : char.ToUpperInvariant(p[0]) + p.Substring(1)));

        static string Postal(string postalCode) => (postalCode ?? "").Replace(" ", "").ToUpperInvariant();

        static ApiError Failed(string message) => new ApiError(422, "assertion_failed", message);

        static ApiError EmailExists() => new ApiError(409, "contractor:email_already_exists", "This e-mail address is already registered.");

        static DateTimeOffset Date(JsonNode n) => DateTimeOffset.Parse((string)n, CultureInfo.InvariantCulture);

        static string Iso(DateTimeOffset d) => d.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);

        static double Distance(double lat, double lng, JsonNode to)
        {
            double Rad(double d) => d * Math.PI / 180;
            var (lat2, lng2) = ((double)to["latitude"], (double)to["longitude"]);
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat) / 2), 2) + Math.Cos(Rad(lat)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng) / 2), 2);
            return 12742 * Math.Asin(Math.Sqrt(a));
        }

        /// <summary>Turns the seed's relative times "@D HH:mm" (D days from today, local time) into dates.</summary>
        static void Resolve(JsonNode node)
        {
            if (node is JsonArray array)
                foreach (var item in array)
                    Resolve(item);
            if (!(node is JsonObject o))
                return;
            foreach (var key in o.Select(p => p.Key).ToList())
            {
                if (o[key] is JsonValue v && v.TryGetValue(out string s) && s.StartsWith("@"))
                {
                    var parts = s.Substring(1).Split(' ');
                    o[key] = Iso(new DateTimeOffset(DateTime.Today.AddDays(int.Parse(parts[0])) + TimeSpan.Parse(parts.Length > 1 ? parts[1] : "0:00", CultureInfo.InvariantCulture)));
                }
                else
                    Resolve(o[key]);
            }
        }
        #endregion
    }
}
