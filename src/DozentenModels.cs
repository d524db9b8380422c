/// <summary>
/// Describes one zenterix as JsonUtility-compatible classes: its course, validity range and code,
/// point, award and error-rate totals, a participant count, and three nested arrays. The arrays
/// hold per-participant data, help users, and wrongly answered questions, where each question
/// carries its own array of answers with counts.
/// </summary>
[System.Serializable]
public class DozentZenterix
{
    public string zenterix_id;
    public string nameZenterix;
    public string course_id;
    public string zenterix_from;
    public string zenterix_to;
    public string code;
    /// <summary>
    /// JsonUtility leaves an int at 0 when its key is missing from the JSON, so a 0 here cannot be
    /// told apart from an absent value.
    /// </summary>
    public int punkteUserAktuell;
    public int punkteUserMax;
    public int auszeichnungenUserAktuell;
    public int auszeichnungenUserMax;
    public int fehlerquoteUserAktuell;
    public int fehlerquoteUserMax;
    public int teilnehmerAnzahl;
    public DozentUserData[] dozentUserData;
    public HelpUsers[] helpUsers;
    public FalscheFragenData[] falscheFragenData;
}

/// <summary>
/// One participant's state; the points and error-rate pairs mirror the totals on DozentZenterix.
/// </summary>
[System.Serializable]
public class DozentUserData
{
    public string user_id;
    public string zenterix_id;
    public string client_id;
    public string section_id;
    public string module_id;
    public string first_name;
    public string last_name;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public int points;
    public string pos_now_scene_name;
    public string pos_now_marker;
    public string maxPosUserMarker;
    public int punkteUserAktuell;
    public int punkteUserMax;
    public int auszeichnungenUserAktuell;
    public int auszeichnungenUserMax;
    public int fehlerquoteUserAktuell;
    public int fehlerquoteUserMax;
}

[System.Serializable]
public class FalscheFragenData
{
    public string question_id;
    public string quiz_id;
    public string section_id;
    public string course_id;
    public string module_id;
    /// <summary>
    /// question_type is numeric, while question_position is kept as a string.
    /// </summary>
    public int question_type;
    public string question_text;
    public string question_position;
    public int anzahl;
    public FalscheAntwortenData[] falscheAntwortenData;
}

[System.Serializable]
public class FalscheAntwortenData
{
    public string answer_id;
    public string question_id;
    /// <summary>
    /// The field keeps the spelling anwser_text because JsonUtility matches JSON keys exactly, and
    /// correcting the name would stop it from being filled.
    /// </summary>
    public string anwser_text;
    public int anzahl;
    /// <summary>
    /// is_correct is an int rather than a bool, so the JSON must carry a number for it.
    /// </summary>
    public int is_correct;
}
