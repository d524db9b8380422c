/*
 * Editor-created asset that holds one user's session state: login token and IDs, personal and
 * company details, score and difficulty, AR and 3D camera transforms, current place in the course,
 * lecturer settings and first-call flags. Because it is a ScriptableObject, every component that
 * references the same asset reads and writes the same field values. The ZweiterDurchgang entries
 * are looked up by name through one getter and three setters. DeleteAllData resets the login,
 * profile and position fields but keeps display, camera and progress settings.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerData", menuName = "Velrenia/Player Data")]
public class PlayerData : ScriptableObject
{
    [Header("Ausgewählte Schaltung")]
    public string schaltungAuswahl;

    [Header("Authentifikation")]
    public string authToken;
    public int hierarchId;

    [Header("Benutzer ID's")]
    public string user_id;
    public string client_id;
    public string section_id;
    public string module_id;
    public string zenterix_id;

    [Header("Benutzer Infos")]
    public string first_name;
    public string last_name;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public string private_street;
    public string private_zip;
    public string private_city;

    [Header("Punkte")]
    public int punkte;

    [Header("Schwierigkeitsstufe (0=leicht; 1=mittel; 2=schwer; 3=präsentation)")]
    public int schwierigkeitsstufe;

    [Header("Letzte Result ID")]
    public string lastResultId;

    [Header("Andere Szene laden als die jetzige")]
    public bool andereSzeneLaden;

    [Header("ARObjects und 3DCamera Position, Rotation, Skalierung")]
    public bool arObjectPosSetzen;
    public Vector3 arObjectPosition;
    public Quaternion arObjectRotation;
    public Vector3 arObjectScale;
    public float arObjectScaleOriginal;
    public bool cameraFoVSetzen;
    public float cameraFieldOfView;
    public float cameraFieldOfViewOriginal;
    public bool DreiDCameraPosSetzen;
    public Vector3 DreiDCameraPosition;
    public Vector3 DreiDCameraRotation;

    [Header("Standort (wo befindet er sich im Moment)")]
    public string standortModulId;
    public int standortMaxPunkte;
    public string standortSzene;
    public double standortZeitInTimeline;
    public string standortMarker;
    public string markerVerlauf;

    [Header("Springe zu über die Navigation")]
    public string springeZuScene;
    public string springeZuMarker;

    [Header("Weiteste Position des Markers, an dem der User war")]
    public string maxPosUserMarker;

    [Header("Bezeichnungen aktiv/inaktiv")]
    public bool bezeichnungenAktiv;

    [Header("Wurde das AR-Objekt gesetzt")]
    public bool arObjektGesetzt;

    [Header("Dozenten-Einstellungen für die Module")]
    public bool dozentDialogboxenDeaktiviert;
    public bool dozentPlusboxenDeaktiviert;

    [Header("Dozenten-Einstellungen für das Springen auf den aktuellen Kurs")]
    public string dozentAktuelleZenterixId;
    public string dozentAktuelleSzene;
    public string dozentMarkerPos;
    public string dozentCourseIdPos;
    public int dozentModusAr3D;

    [Header("Wurde die allgemeinen Informationen durchgemacht")]
    public bool allgemeineInformationenDurchgemacht;

    [Header("Distanz zwischen Kamera und AR-Objekt")]
    public float distanzZwischenKamaraUndArObjekt;

    [Header("Erster Aufruf (Wird nicht in der DB gespeichert)")]
    public bool ersterAufruf;

    [Header("Erster Aufruf des Moduls")]
    public bool ersterAufrufModul1;
    public bool ersterAufrufModul2;
    public bool ersterAufrufModul3;
    public bool ersterAufrufModul4;
    public bool ersterAufrufModul5;

    [Header("2. Durchgang")]
    public ZweiterDurchgang[] zweiteDurchgaenge;

    /// <summary>
    /// Array.Find returns the first entry whose name equals the argument under ordinary string
    /// equality, or null when none matches; with duplicate names only the first can be reached.
    /// Array.Find throws ArgumentNullException if zweiteDurchgaenge itself is null.
    /// </summary>
    public ZweiterDurchgang GetZweiterDurchgang(string name)
    {
        ZweiterDurchgang zweiterDurchgangInhalt = Array.Find(zweiteDurchgaenge, zweiterDurchgang => zweiterDurchgang.name == name);

        if (zweiterDurchgangInhalt == null)
        {
            return null;
        }

        return zweiterDurchgangInhalt;
    }

    /// <summary>
    /// Sets istFertig1 on the first entry with this name and returns true. When no entry matches,
    /// nothing changes and the method returns false, so a caller can tell an unknown name from
    /// success.
    /// </summary>
    public bool SetZweiterDurchgangIstFertig1(string name, bool istFertig1)
    {
        ZweiterDurchgang zweiterDurchgangInhalt = Array.Find(zweiteDurchgaenge, zweiterDurchgang => zweiterDurchgang.name == name);

        if (zweiterDurchgangInhalt != null)
        {
            zweiterDurchgangInhalt.istFertig1 = istFertig1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same lookup as the other setters; only istFertig2 is written, and istFertig1 is left as it
    /// was.
    /// </summary>
    public bool SetZweiterDurchgangIstFertig2(string name, bool istFertig2)
    {
        ZweiterDurchgang zweiterDurchgangInhalt = Array.Find(zweiteDurchgaenge, zweiterDurchgang => zweiterDurchgang.name == name);

        if (zweiterDurchgangInhalt != null)
        {
            zweiterDurchgangInhalt.istFertig2 = istFertig2;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Overwrites zeit on the matched entry rather than adding to it; returns false for an unknown
    /// name.
    /// </summary>
    public bool SetZweiterDurchgangZeit(string name, float zeit)
    {
        ZweiterDurchgang zweiterDurchgangInhalt = Array.Find(zweiteDurchgaenge, zweiterDurchgang => zweiterDurchgang.name == name);

        if (zweiterDurchgangInhalt != null)
        {
            zweiterDurchgangInhalt.zeit = zeit;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the login, identity, profile, score, position, jump-target and lecturer-course fields
    /// to empty, zero or false. It leaves schaltungAuswahl, module_id, lastResultId,
    /// andereSzeneLaden, all AR and 3D camera fields, bezeichnungenAktiv, the two lecturer box
    /// flags, allgemeineInformationenDurchgemacht, the per-module first-call flags and
    /// zweiteDurchgaenge unchanged.
    /// </summary>
    public void DeleteAllData()
    {
        authToken = "";
        hierarchId = 0;
        user_id = "";
        client_id = "";
        section_id = "";
        zenterix_id = "";
        first_name = "";
        last_name = "";
        company_name = "";
        company_street = "";
        company_zip = "";
        company_city = "";
        private_street = "";
        private_zip = "";
        private_city = "";
        punkte = 0;
        // Zero is the first level in the field's header (leicht), so a reset user lands on the
        // easiest difficulty.
        schwierigkeitsstufe = 0;
        standortModulId = "";
        standortMaxPunkte = 0;
        standortSzene = "";
        standortZeitInTimeline = 0;
        standortMarker = "";
        maxPosUserMarker = "";
        markerVerlauf = "";
        springeZuScene = "";
        springeZuMarker = "";
        arObjektGesetzt = false;
        dozentAktuelleZenterixId = "";
        dozentAktuelleSzene = "";
        dozentMarkerPos = "";
        dozentCourseIdPos = "";
        dozentModusAr3D = 0;
        distanzZwischenKamaraUndArObjekt = 0;
        // Cleared to false here, unlike the per-module first-call flags, which keep their values.
        ersterAufruf = false;
    }
}

/// <summary>
/// One named entry with a title, a float time and two independent completion flags. The name is the
/// key that the PlayerData methods search for.
/// </summary>
[Serializable]
public class ZweiterDurchgang
{
    public string name;
    public string titel;
    public float zeit;
    public bool istFertig1;
    public bool istFertig2;
}
