// Stand-in for the app's web API: the store it keeps in memory, seeded from seed.json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StubServer;

public class User
{
    public string user_id = "", username = "", password = "", role = "100", token = "", client_id = "", section_id = "",
        first_name = "", last_name = "", company_name = "", company_street = "", company_zip = "", company_city = "",
        private_street = "", private_zip = "", private_city = "", zenterix_id = "",
        pos_now_scene_name = "", pos_now_marker = "", maxPosUserMarker = "", markerVerlauf = "", created_at = "",
        dozentMarkerPos = "0";
    public int dozentModusAr3D;
    public List<string> courses = new();
    public int points, difficulty_level;
    public double pos_now_scene_timeline_time;
    public bool allgemeineInformationenDurchgemacht;
    public JsonArray zweiteDurchgaenge = new();
}

public class Course
{
    public string zenterix_id = "", name = "", code = "", course_id = "", section_id = "", section_name = "",
        dozent_user_id = "", from = "", to = "", scene = "", marker = "";
}

// A course of the catalogue that runs are made of (course_id = the level data's module id), with its maxima.
public class Module { public string course_id = "", name = "", scene = "", marker = ""; public int points_max, badges_max; }
// A quiz question with its answers, for the instructor's wrong-answer lists.
public class Question
{
    public string question_id = "", quiz_id = "", question_text = "", question_position = "";
    public int question_type;
    public List<Answer> answers = new();
}
public class Answer { public string answer_id = "", text = ""; public int is_correct; }
// A trainee's help request (HelpUpdate) and a result row (UserResultsUpdate: type 0 question, 2 badge;
// individual_type_id the question, individual_sonstiges1/2 the right/wrong answer ids clicked, ";id;" each).
public class HelpRequest { public string help_id = "", zenterix_id = "", user_id = "", pos_marker = "", nachricht = "", created = ""; public int geloest, priority; }
public class Result
{
    public string zenterix_id = "", user_id = "", individual_type_id = "", individual_name = "",
        individual_sonstiges1 = "", individual_sonstiges2 = "";
    public int is_correct, type, points;
}

public class Device { public string client_id = "", pin = "", deviceUniqueIdentifier = "", deviceName = "", deviceModel = ""; }
public class News { public string lang = "", devices = "", image = "", title = "", text = "", url = ""; public bool neu; }
public class Quote { public string section_id = "", text = "", author = ""; }
public class HelpVideo
{
    public string section_id = "", kategorie = "", image = "", video_url = "", video_ueberschrift = "", video_erklaerung = "";
    public int video_funktion;
}

public class Store
{
    public List<User> users = new();
    public List<Course> courses = new();
    public List<Device> devices = new();
    public Dictionary<string, string> versions = new();
    // Level and quiz data for /api/user/settings to send where newer than the app's, shaped as Resources/json's (none at first).
    public JsonObject levelData, quizData;
    public string newsId = "";
    public List<News> news = new();
    public List<Quote> quotes = new();
    public List<HelpVideo> helpVideos = new();
    public List<Module> modules = new();
    public List<Question> questions = new();
    public List<HelpRequest> help = new();
    public List<Result> results = new();
    public List<Dictionary<string, string>> errors = new();
    public List<Dictionary<string, string>> purchases = new();

    public static Store Load(string file) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });

    public User ByToken(string token) => string.IsNullOrEmpty(token) ? null : users.Find(u => u.token == token);

    /// <summary>Makes the course the user's current one and puts the user at its start.</summary>
    public void Join(User u, Course c)
    {
        if (!u.courses.Contains(c.zenterix_id)) u.courses.Add(c.zenterix_id);
        u.zenterix_id = c.zenterix_id;
        u.pos_now_scene_name = c.scene;
        u.pos_now_marker = c.marker;
        if (u.maxPosUserMarker == "") u.maxPosUserMarker = c.marker;
    }
}
