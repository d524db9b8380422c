// Stand-in for the app's web API (ApiSettings' host), which can't be had: an ASP.NET minimal API on
// 127.0.0.1 that answers the endpoints src/ calls, computed from a store seeded from seed.json.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;

namespace StubServer;

static class Program
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--urls");
        ApiServer.Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:5080").WaitForShutdown();
    }
}

public static partial class ApiServer
{
    /// <summary>Starts the server on url (port 0 picks a free one, see app.Urls) and returns it running.</summary>
    public static WebApplication Start(string url)
    {
        var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        var builder = WebApplication.CreateSlimBuilder();
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();
        app.Urls.Add(url);
        Map(app, store, Path.Combine(AppContext.BaseDirectory, "media"));
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static void Map(WebApplication app, Store s, string mediaDir)
    {
        // Login.cs, NetworkLogin.cs: form username, password, area, device (+ section_id, deviceUniqueIdentifier).
        app.MapPost("/api/user/login", async (HttpRequest r) =>
        {
            var f = await Form(r);
            if (!f.ContainsKey("username") || !f.ContainsKey("password"))
                return Login(400, null, "Zugangsdaten fehlerhaft übertragen!");
            lock (s)
            {
                var u = s.users.Find(x => x.username == f["username"] && x.password == f["password"]);
                if (u == null) return Login(401, null, "Zugangsdaten fehlerhaft!");
                if (Get(f, "section_id") != "" && f["section_id"] != u.section_id) return Login(403, null, "Zugang verweigert.");
                if (u.token == "") u.token = Guid.NewGuid().ToString("N");
                return Login(200, u, "");
            }
        });

        // Login.cs, NetworkLogin.cs: GET with X-Auth-Token (and App-Level-Version/App-Quiz-Version) → UserData.
        app.MapGet("/api/user/settings", (HttpRequest r) =>
        {
            lock (s)
            {
                var u = s.ByToken(r.Headers["X-Auth-Token"]);
                if (u == null) return Results.Json(new { error = "Zugangsdaten fehlerhaft!" }, statusCode: 401);
                var current = s.courses.Find(c => c.zenterix_id == u.zenterix_id);
                var courses = s.courses.Where(c => u.role == "200" ? c.dozent_user_id == u.user_id : u.courses.Contains(c.zenterix_id))
                    .Select(c =>
                    {
                        var d = s.users.Find(x => x.user_id == c.dozent_user_id);
                        return new
                        {
                            c.zenterix_id, dozent_name = d == null ? "" : d.first_name + " " + d.last_name, c.dozent_user_id, c.course_id,
                            zenterix_from = c.from, zenterix_to = c.to, course_name = c.name, c.section_name
                        };
                    }).ToList();
                return Results.Json(new
                {
                    u.user_id, u.client_id, u.section_id, module_id = current?.course_id ?? "",
                    u.first_name, u.last_name, u.company_name, u.company_street, u.company_zip, u.company_city,
                    u.private_street, u.private_zip, u.private_city,
                    u.zenterix_id, u.points, u.difficulty_level, u.pos_now_scene_name, u.pos_now_scene_timeline_time, u.pos_now_marker,
                    u.maxPosUserMarker, u.markerVerlauf, u.allgemeineInformationenDurchgemacht,
                    zweiteDurchgaenge = u.zweiteDurchgaenge.DeepClone(), courses,
                    // The store's level and quiz data where newer than the versions the app sent, else those
                    // versions alone (no module or question arrays), so the app keeps its own data.
                    levelData = Newer(s.levelData, "levelVersion", r.Headers["App-Level-Version"]),
                    quizData = Newer(s.quizData, "quizVersion", r.Headers["App-Quiz-Version"])
                });
            }
        });

        // Login.SetCourse: form code, section_id, user_id; with a token the user joins the course.
        app.MapPost("/api/user/set_course", async (HttpRequest r) =>
        {
            var f = await Form(r);
            lock (s)
            {
                var c = s.courses.Find(x => x.code == Get(f, "code") && (Get(f, "section_id") == "" || x.section_id == f["section_id"]));
                if (c == null) return Results.Json(CourseReply(null, "Der Code ist ungültig."));
                string token = r.Headers["X-Auth-Token"];
                if (!string.IsNullOrEmpty(token))
                {
                    var u = s.ByToken(token);
                    if (u == null) return Results.StatusCode(401);
                    s.Join(u, c);
                }
                return Results.Json(CourseReply(c, ""));
            }
        });

        // Login.RegisterUser / RegisterUserSimple: form zenterix_id, client_id, section_id, username, password,
        // names (and address fields) → JsonSetCourseData.
        async Task<IResult> CreateUser(HttpRequest r)
        {
            var f = await Form(r);
            lock (s)
            {
                string zid = Get(f, "zenterix_id");
                var c = s.courses.Find(x => x.zenterix_id == zid);
                if (Get(f, "username") == "" || Get(f, "password") == "")
                    return Results.Json(CourseReply(null, "Bitte Benutzername und Passwort angeben."));
                if (s.users.Exists(x => x.username == f["username"]))
                    return Results.Json(CourseReply(null, "Der Benutzername ist bereits vergeben."));
                if (zid != "" && c == null) return Results.Json(CourseReply(null, "Der Lehrgang wurde nicht gefunden."));
                var u = new User
                {
                    user_id = (s.users.Select(x => int.Parse(x.user_id)).DefaultIfEmpty().Max() + 1).ToString(),
                    username = f["username"], password = f["password"], client_id = Get(f, "client_id"), section_id = Get(f, "section_id"),
                    first_name = Get(f, "first_name"), last_name = Get(f, "last_name"),
                    company_name = Get(f, "company_name"), company_street = Get(f, "company_street"),
                    company_zip = Get(f, "company_zip"), company_city = Get(f, "company_city"),
                    private_street = Get(f, "private_street"), private_zip = Get(f, "private_zip"), private_city = Get(f, "private_city"),
                    created_at = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };
                s.users.Add(u);
                if (c != null) s.Join(u, c);
                return Results.Json(CourseReply(c, ""));
            }
        }
        app.MapPost("/api/user/create_user", CreateUser);
        app.MapPost("/api/user/create_user_simple", CreateUser);

        // Login.RegisterDevice: form client_id, pin, deviceUniqueIdentifier, deviceName, deviceModel.
        app.MapPost("/api/user/register_device", async (HttpRequest r) =>
        {
            var f = await Form(r);
            lock (s)
            {
                var d = s.devices.Find(x => x.client_id == Get(f, "client_id") && x.pin == Get(f, "pin"));
                string id = Get(f, "deviceUniqueIdentifier");
                if (d == null) return Results.Json(new { status = "invalid", error = "Die PIN ist ungültig." });
                if (d.deviceUniqueIdentifier != "" && d.deviceUniqueIdentifier != id)
                    return Results.Json(new { status = "invalid", error = "Die PIN wurde bereits für ein anderes Gerät verwendet." });
                d.deviceUniqueIdentifier = id;
                d.deviceName = Get(f, "deviceName");
                d.deviceModel = Get(f, "deviceModel");
                return Results.Json(new { status = "valid", error = "" });
            }
        });

        // UpdateAndNewsManager.Version: POST, empty form → VersionApp.
        app.MapPost("/api/user/app_version", () => Results.Json(new
        {
            status = "valid", error = false,
            version_ios = s.versions.GetValueOrDefault("ios", ""), version_android = s.versions.GetValueOrDefault("android", ""),
            version_android3d = s.versions.GetValueOrDefault("android3D", ""), version_windows = s.versions.GetValueOrDefault("windows", ""),
            version_mac = s.versions.GetValueOrDefault("mac", "")
        }));

        // For tests: sets the version the store holds for an OS (form os, version).
        app.MapPost("/api/test/app_version", async (HttpRequest r) =>
        {
            var f = await Form(r);
            lock (s) s.versions[Get(f, "os")] = Get(f, "version");
            return Results.Ok();
        });

        // For tests: sets the level or quiz data the store holds, raw JSON shaped as Resources/json's files,
        // {"levelData": {levelVersion, module}} or {"quizData": {quizVersion, quizId, fragen}}; null clears it.
        app.MapPost("/api/test/app_data", async (HttpRequest r) =>
        {
            var b = await Body(r);
            if (b == null) return Results.StatusCode(400);
            lock (s)
            {
                if (b.ContainsKey("levelData")) s.levelData = b["levelData"] as JsonObject;
                if (b.ContainsKey("quizData")) s.quizData = b["quizData"] as JsonObject;
            }
            return Results.Ok();
        });

        // UpdateAndNewsManager.News: POST, empty form → NewsApp; the app filters by lang and OS.
        app.MapPost("/api/user/app_news", (HttpRequest r) => Results.Json(new
        {
            newsId = s.news.Count == 0 ? "" : s.newsId,
            newsGeneral = s.news.GroupBy(n => n.lang).Select(g => new
            {
                lang = g.Key,
                news = g.Select(n => new
                {
                    n.devices, n.neu, imageLink = n.image == "" ? "" : Media(r, n.image),
                    newsTitle = n.title, newsText = n.text, urlLink = n.url
                })
            })
        }));

        // The news images and help-video thumbnails (GET of the URL the reply gave).
        var types = new FileExtensionContentTypeProvider();
        app.MapGet("/media/{file}", (string file) =>
        {
            string path = Path.Combine(mediaDir, Path.GetFileName(file));
            if (!File.Exists(path)) return Results.NotFound();
            return Results.File(path, types.TryGetContentType(path, out var type) ? type : "application/octet-stream");
        });

        // ExceptionManager: form type, area, condition_exception, device and scene fields; the reply is ignored.
        app.MapPost("/api/errors/index", async (HttpRequest r) =>
        {
            var f = await Form(r);
            f["received"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            lock (s) s.errors.Add(f);
            return Results.Json(new { status = "valid" });
        });
        // For tests: the error reports received so far.
        app.MapGet("/api/errors/list", () => { lock (s) return Results.Json(s.errors.ToList()); });

        // Motivation: raw JSON MotivationSend {user_id, section_id} → MotivationResponse (the section's quote of the day).
        app.MapPost("/api/user/motivation", async (HttpRequest r) =>
        {
            var b = await Body(r);
            if (b == null) return Results.StatusCode(400);
            User u;
            lock (s) u = s.ByToken(r.Headers["X-Auth-Token"]);
            if (u == null) return Results.StatusCode(401);
            string section = (string)b["section_id"] is { Length: > 0 } sec ? sec : u.section_id;
            var quotes = s.quotes.Where(q => q.section_id == section).ToList();
            var quote = quotes.Count == 0 ? new Quote() : quotes[DateTime.Today.DayOfYear % quotes.Count];
            return Results.Json(new { motivation_text = quote.text, motivation_author = quote.author });
        });

        // HilfeVideoManager (via NetworkDozent): raw JSON {user_id, section_id}; 403 ends the session there.
        app.MapPost("/api/instructor/help_videos", async (HttpRequest r) =>
        {
            var b = await Body(r);
            if (b == null) return Results.StatusCode(400);
            User u;
            lock (s) u = Instructor(s, r);
            if (u == null) return Results.StatusCode(403);
            string section = (string)b["section_id"] is { Length: > 0 } sec ? sec : u.section_id;
            return Results.Json(new
            {
                section_id = section,
                dozentDataHilfeVideos = s.helpVideos.Where(v => v.section_id == section).Select(v => new
                {
                    v.kategorie, bild_url = v.image == "" ? "" : Media(r, v.image), v.video_url, v.video_funktion,
                    v.video_ueberschrift, v.video_erklaerung
                })
            });
        });

        MapInstructor(app, s);

        // NetworkLicense, ShopManager, ShopManagerAbo: a licence server that always refuses (no code is known).
        IResult Refuse() => Results.Json(new
        {
            status = "invalid", error_db = true, error_license_expired = false, error_license_actived = false,
            error_db_save = false, license_valid_date = "", error_request = false
        });
        app.MapPost("/api/user/license", Refuse);
        app.MapPost("/api/user/license_unlock", Refuse);

        // AboManager.KaufSpeichern (ApiSettings.shopBuy): form productId, transaktionId, receipt, deviceUniqueIdentifier,
        // device; the purchase is recorded, the reply's code alone is read.
        app.MapPost("/shop_buy_369.php", async (HttpRequest r) =>
        {
            var f = await Form(r);
            lock (s) s.purchases.Add(f);
            return Results.Json(new { status = "valid" });
        });
        // For tests: the purchases recorded so far.
        app.MapGet("/api/shop/list", () => { lock (s) return Results.Json(s.purchases.ToList()); });
    }

    static IResult Login(int code, User u, string error) => Results.Json(new
    {
        auth = u?.token ?? "", auth_status = u == null ? "invalid" : "valid", hierarchy = u?.role ?? "", error
    }, statusCode: code);

    static object CourseReply(Course c, string error) => new
    {
        status = error == "" ? "valid" : "invalid", zenterix_id = c?.zenterix_id ?? "", scene = c?.scene ?? "", error
    };

    // The store's data where its version (as 1.2 or 1.2.3) is newer than the one the app sent, else that version alone.
    static JsonObject Newer(JsonObject data, string key, string sent) =>
        data != null && Version.TryParse((string)data[key], out var held) && (!Version.TryParse(sent, out var app) || held > app)
            ? data : new JsonObject { [key] = sent };

    static string Media(HttpRequest r, string file) => $"{r.Scheme}://{r.Host}/media/{file}";

    static string Get(Dictionary<string, string> f, string key) => f.TryGetValue(key, out var v) ? v : "";

    static async Task<Dictionary<string, string>> Form(HttpRequest r) =>
        r.HasFormContentType ? (await r.ReadFormAsync()).ToDictionary(p => p.Key, p => p.Value.ToString()) : new();

    static async Task<JsonObject> Body(HttpRequest r)
    {
        try { return JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()) as JsonObject; }
        catch (JsonException) { return null; }
    }
}
