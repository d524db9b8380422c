// Stand-in for the app's web API: the instructor endpoints (NetworkDozent posts raw JSON with X-Auth-Token).
// A token that isn't an instructor's (role 200) gets 403, on which the app logs out. The figures of the
// runs are computed from the store: participants, results (points, badges, answers), help requests.
using System.Globalization;
using System.Text.Json.Nodes;

namespace StubServer;

public static partial class ApiServer
{
    static void MapInstructor(WebApplication app, Store s)
    {
        // Maps an instructor endpoint: the body and the instructor (by token) to a reply; 400/403 else.
        void Post(string path, Func<JsonObject, User, object> reply) => app.MapPost("/api/instructor/" + path, async (HttpRequest r) =>
        {
            var b = await Body(r);
            if (b == null) return Results.StatusCode(400);
            lock (s)
            {
                var d = Instructor(s, r);
                return d == null ? Results.StatusCode(403) : Results.Json(reply(b, d));
            }
        });

        // DozentenManager.UpdateDozentInfo: the app's help list (solved marks), marker and mode → the current run and
        // the open help requests of the instructor's runs.
        Post("update", (b, d) =>
        {
            foreach (var h in b["helpUsers"] as JsonArray ?? new JsonArray())
                if ((int?)h["geloest"] == 1 && s.help.Find(x => x.help_id == (string)h["help_id"] && Own(s, d, x.zenterix_id)) is HelpRequest solved)
                    solved.geloest = 1;
            if ((string)b["dozentMarkerPos"] is { Length: > 0 } pos) d.dozentMarkerPos = pos;
            if ((int?)b["dozentModusAr3D"] is int mode && mode != 0) d.dozentModusAr3D = mode;
            var current = Current(s, d);
            return new
            {
                d.user_id, dozentAktuelleZenterixId = current?.zenterix_id ?? "", d.dozentMarkerPos,
                dozentCourseIdPos = current?.course_id ?? "", d.dozentModusAr3D,
                helpUsers = Help(s, h => h.geloest == 0 && Own(s, d, h.zenterix_id))
            };
        });

        // ZenterixManager.LadeUbas: the instructor's runs with their totals.
        Post("ubas", (b, d) => new { d.user_id, dozentZenterix = Runs(s, d).Select(c => Run(s, c, false)) });

        // DashboardManager, ZenterixManager.LadeZenterixDetailansicht: one run with participants, help requests, wrong answers.
        Post("zenterix", (b, d) => new
        {
            d.user_id, dozentZenterix = Runs(s, d).Where(c => c.zenterix_id == (string)b["zenterix_id"]).Select(c => Run(s, c, true))
        });

        // UserManager.LadeUsers: the trainees of the instructor's client whose name or user name holds the search term.
        Post("users", (b, d) =>
        {
            string search = ((string)b["search"] ?? "").ToLowerInvariant();
            return new
            {
                d.user_id,
                dozentUser = Trainees(s, d).Where(u => (u.first_name + " " + u.last_name + " " + u.username).ToLowerInvariant().Contains(search))
                    .Select(u => new
                    {
                        u.user_id, u.client_id, u.section_id, u.first_name, u.last_name,
                        dozentUserZenterix = s.courses.Where(c => u.courses.Contains(c.zenterix_id))
                            .Select(c => new { c.zenterix_id, nameZenterix = c.name, c.course_id, zenterix_from = c.from, zenterix_to = c.to })
                    })
            };
        });

        // UserManager.LadeUserDetailansicht: a trainee (user_id) with the figures of each of their runs.
        Post("user_ubas", (b, d) =>
        {
            var u = Trainees(s, d).Find(x => x.user_id == (string)b["user_id"]);
            if (u == null) return new { error = "Der Teilnehmer wurde nicht gefunden." };
            return new
            {
                u.user_id, u.client_id, u.section_id, u.first_name, u.last_name, u.username, u.company_name, u.company_street,
                u.company_zip, u.company_city, u.private_street, u.private_zip, u.private_city, u.created_at,
                dozentUserUbas = s.courses.Where(c => u.courses.Contains(c.zenterix_id)).Select(c =>
                {
                    var f = Figures(s, u, c);
                    return new
                    {
                        c.zenterix_id, u.user_id, nameZenterix = c.name, c.course_id, zenterix_from = c.from, zenterix_to = c.to,
                        punkteUserAktuell = f.points, punkteUserMax = f.pointsMax, auszeichnungenUserAktuell = f.badges,
                        auszeichnungenUserMax = f.badgesMax, fehlerquoteUserAktuell = f.wrong, fehlerquoteUserMax = f.answered
                    };
                }).ToList()
            };
        });

        // UserManager.LadeUserDetailansichtPopup: a trainee's results in one run.
        Post("user_zenterix", (b, d) =>
        {
            var u = Trainees(s, d).Find(x => x.user_id == (string)b["user_id"]);
            var c = s.courses.Find(x => x.zenterix_id == (string)b["zenterix_id"]);
            if (u == null || c == null) return null;
            var f = Figures(s, u, c);
            return new
            {
                u.user_id, u.client_id, u.section_id, u.first_name, u.last_name, u.username, u.company_name, u.company_street,
                u.company_zip, u.company_city, u.private_street, u.private_zip, u.private_city, u.created_at,
                c.zenterix_id, nameZenterix = c.name, c.course_id, zenterix_from = c.from, zenterix_to = c.to,
                punkteUserAktuell = f.points, punkteUserMax = f.pointsMax, auszeichnungenUserAktuell = f.badges,
                auszeichnungenUserMax = f.badgesMax, fehlerquoteUserAktuell = f.wrong, fehlerquoteUserMax = f.answered,
                helpUsers = Help(s, h => h.zenterix_id == c.zenterix_id && h.user_id == u.user_id),
                falscheFragenData = WrongAnswers(s, c, u)
            };
        });

        // ZenterixManager.ZenterixSpeichern: a new run (zenterix_id "") with a fresh join code, or a change of one that
        // hasn't ended; dates as typed (d.m.Y or Y-m-d).
        Post("create_zenterix", (b, d) =>
        {
            object Error(string e) => new { d.user_id, error = e, dozentZenterix = new object[0] };
            string id = (string)b["zenterix_id"] ?? "";
            var c = id == "" ? new Course() : Runs(s, d).Find(x => x.zenterix_id == id);
            if (c == null) return Error("Die ÜBA wurde nicht gefunden.");
            if (id != "" && Ended(c)) return Error("Die ÜBA ist beendet und kann nicht mehr geändert werden.");
            var module = s.modules.Find(m => m.course_id == (string)b["course_id"]);
            if (module == null) return Error("Die ÜBA ist unbekannt.");
            if (Date((string)b["zenterix_from"]) is not DateTime from || Date((string)b["zenterix_to"]) is not DateTime to)
                return Error("Bitte das Datum im Format TT.MM.JJJJ eintragen.");
            if (to < from) return Error("Das Enddatum liegt vor dem Startdatum.");
            if (to < DateTime.Today) return Error("Das Enddatum liegt in der Vergangenheit.");
            if (id == "")
            {
                c.zenterix_id = (s.courses.Select(x => int.TryParse(x.zenterix_id, out int n) ? n : 0).DefaultIfEmpty().Max() + 1).ToString();
                do c.code = new string(Enumerable.Range(0, 6).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[Random.Shared.Next(32)]).ToArray());
                while (s.courses.Any(x => x.code == c.code));
                s.courses.Add(c);
            }
            c.course_id = module.course_id; c.name = module.name; c.scene = module.scene; c.marker = module.marker;
            c.section_id = d.section_id; c.dozent_user_id = d.user_id;
            c.section_name = s.courses.Find(x => x.section_id == d.section_id && x.section_name != "")?.section_name ?? "";
            c.from = from.ToString("yyyy-MM-dd"); c.to = to.ToString("yyyy-MM-dd");
            return new
            {
                d.user_id, error = "",
                dozentZenterix = new[] { new { c.zenterix_id, d.client_id, d.user_id, c.section_id, c.course_id, c.code, zenterix_from = c.from, zenterix_to = c.to } }
            };
        });

        // ZenterixManager.ZenterixLoeschen: a run that hasn't ended.
        Post("delete_zenterix", (b, d) =>
        {
            var c = Runs(s, d).Find(x => x.zenterix_id == (string)b["zenterix_id"]);
            string error = c == null ? "Die ÜBA wurde nicht gefunden." : Ended(c) ? "Die ÜBA ist beendet und kann nicht mehr gelöscht werden." : "";
            if (error == "")
            {
                s.courses.Remove(c);
                foreach (var u in s.users.Where(x => x.courses.Remove(c.zenterix_id) && x.zenterix_id == c.zenterix_id).ToList()) u.zenterix_id = "";
            }
            return new { d.user_id, error, erfolgreich = error == "" ? "Die ÜBA wurde gelöscht." : "" };
        });

        // UserManager.UserLoeschen: a trainee who is in no run.
        Post("delete_user", (b, d) =>
        {
            var u = Trainees(s, d).Find(x => x.user_id == (string)b["user_id"]);
            string error = u == null ? "Der Teilnehmer wurde nicht gefunden." : u.courses.Count > 0 ? "Der Teilnehmer ist noch einer ÜBA zugeordnet." : "";
            if (error == "") s.users.Remove(u);
            return new { status = error == "" ? "valid" : "invalid", error };
        });

        // UserManager.UserBearbeitenSpeichern: names and addresses; the password only when one is given.
        Post("edit_user", (b, d) =>
        {
            var u = Trainees(s, d).Find(x => x.user_id == (string)b["user_id"]);
            if (u == null) return new { status = "invalid", user_id = "", error = "Der Teilnehmer wurde nicht gefunden." };
            string Get(string key) => (string)b[key] ?? "";
            u.first_name = Get("first_name"); u.last_name = Get("last_name"); u.company_name = Get("company_name");
            u.company_street = Get("company_street"); u.company_zip = Get("company_zip"); u.company_city = Get("company_city");
            u.private_street = Get("private_street"); u.private_zip = Get("private_zip"); u.private_city = Get("private_city");
            if (Get("password") != "") u.password = Get("password");
            return new { status = "valid", u.user_id, error = "" };
        });

        // For tests: a trainee's help request, as the trainee's app sends one (form zenterix_id, user_id, pos_marker, nachricht).
        app.MapPost("/api/test/help", async (HttpRequest r) =>
        {
            var f = await Form(r);
            var h = new HelpRequest
            {
                zenterix_id = Get(f, "zenterix_id"), user_id = Get(f, "user_id"), pos_marker = Get(f, "pos_marker"),
                nachricht = Get(f, "nachricht"), created = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            lock (s) { h.help_id = (s.help.Count + 1).ToString(); s.help.Add(h); }
            return Results.Json(new { h.help_id });
        });

        // AccountManager.PasswortAendernSpeichern: the old password must be right.
        Post("change_password", (b, d) =>
        {
            string error = (string)b["passwort"] != d.password ? "Das alte Passwort ist nicht richtig."
                : (string)b["passwort_neu"] is not { Length: >= 6 } neu || neu.Contains(' ') ? "Das neue Passwort ist ungültig." : "";
            if (error == "") d.password = (string)b["passwort_neu"];
            return new { status = error == "" ? "valid" : "invalid", d.user_id, error };
        });
    }

    static User Instructor(Store s, HttpRequest r) => s.ByToken(r.Headers["X-Auth-Token"]) is { role: "200" } d ? d : null;

    static List<Course> Runs(Store s, User d) => s.courses.Where(c => c.dozent_user_id == d.user_id).ToList();
    static bool Own(Store s, User d, string zenterixId) => s.courses.Any(c => c.zenterix_id == zenterixId && c.dozent_user_id == d.user_id);
    static List<User> Trainees(Store s, User d) => s.users.Where(u => u.role == "100" && u.client_id == d.client_id).ToList();
    static bool Ended(Course c) => Date(c.to) is DateTime to && to < DateTime.Today;

    // The current run: of the instructor's runs on today, the one that started last.
    static Course Current(Store s, User d) => Runs(s, d)
        .Where(c => Date(c.from) <= DateTime.Today && !Ended(c)).OrderBy(c => c.from).LastOrDefault();

    static DateTime? Date(string text) =>
        DateTime.TryParseExact(text?.Trim(), new[] { "yyyy-MM-dd", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;

    static object[] Help(Store s, Func<HelpRequest, bool> which) => s.help.Where(which).Select(h =>
    {
        var u = s.users.Find(x => x.user_id == h.user_id);
        return (object)new
        {
            h.help_id, h.zenterix_id, h.user_id, h.pos_marker, first_name = u?.first_name ?? "", last_name = u?.last_name ?? "",
            h.nachricht, h.geloest, h.priority, h.created
        };
    }).ToArray();

    // A participant's figures in a run: points and badges against the course's maxima, wrong of the answered questions.
    static (int points, int pointsMax, int badges, int badgesMax, int wrong, int answered) Figures(Store s, User u, Course c)
    {
        var module = s.modules.Find(m => m.course_id == c.course_id) ?? new Module();
        var rows = s.results.Where(x => x.user_id == u.user_id && x.zenterix_id == c.zenterix_id).ToList();
        var answers = rows.Where(x => x.type == 0).ToList();
        return (answers.Sum(x => x.points), module.points_max, rows.Count(x => x.type == 2), module.badges_max,
            answers.Count(x => x.is_correct == 0), answers.Count);
    }

    static object Run(Store s, Course c, bool detail)
    {
        var people = s.users.Where(u => u.role == "100" && u.courses.Contains(c.zenterix_id)).ToList();
        var f = people.Select(u => Figures(s, u, c)).ToList();
        return new
        {
            c.zenterix_id, nameZenterix = c.name, c.course_id, zenterix_from = c.from, zenterix_to = c.to, c.code,
            punkteUserAktuell = f.Sum(x => x.points), punkteUserMax = f.Sum(x => x.pointsMax),
            auszeichnungenUserAktuell = f.Sum(x => x.badges), auszeichnungenUserMax = f.Sum(x => x.badgesMax),
            fehlerquoteUserAktuell = f.Sum(x => x.wrong), fehlerquoteUserMax = f.Sum(x => x.answered), teilnehmerAnzahl = people.Count,
            dozentUserData = people.Zip(f).Where(_ => detail).Select(p =>
            {
                var (u, g) = p;
                return new
                {
                    u.user_id, c.zenterix_id, u.client_id, u.section_id, module_id = c.course_id, u.first_name, u.last_name,
                    u.company_name, u.company_street, u.company_zip, u.company_city, u.points, u.pos_now_scene_name, u.pos_now_marker,
                    u.maxPosUserMarker, punkteUserAktuell = g.points, punkteUserMax = g.pointsMax, auszeichnungenUserAktuell = g.badges,
                    auszeichnungenUserMax = g.badgesMax, fehlerquoteUserAktuell = g.wrong, fehlerquoteUserMax = g.answered
                };
            }),
            helpUsers = detail ? Help(s, h => h.zenterix_id == c.zenterix_id) : new object[0],
            falscheFragenData = detail ? WrongAnswers(s, c, null) : new object[0]
        };
    }

    // The questions answered wrongly in a run (by one trainee, or all), each answer with how often it was clicked.
    static object[] WrongAnswers(Store s, Course c, User u) => s.results
        .Where(x => x.type == 0 && x.zenterix_id == c.zenterix_id && (u == null || x.user_id == u.user_id))
        .GroupBy(x => x.individual_type_id).Where(g => g.Any(x => x.is_correct == 0)).Select(g =>
        {
            var q = s.questions.Find(x => x.question_id == g.Key) ?? new Question { question_id = g.Key, question_text = g.First().individual_name };
            return (object)new
            {
                q.question_id, q.quiz_id, c.section_id, c.course_id, module_id = c.course_id, q.question_type, q.question_text,
                q.question_position, anzahl = g.Count(x => x.is_correct == 0),
                falscheAntwortenData = q.answers.Select(a => new
                {
                    a.answer_id, q.question_id, anwser_text = a.text, a.is_correct,
                    anzahl = g.Count(x => (x.individual_sonstiges1 + x.individual_sonstiges2).Contains(";" + a.answer_id + ";"))
                })
            };
        }).ToArray();
}
