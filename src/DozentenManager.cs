/*
 * Runs the instructor dashboard scene. It switches between content layers and their navigation
 * buttons, polls the server every five seconds with the instructor's state and help requests, and
 * maps marker and course ids from the level data to display names, scene names and marker ids.
 * SwitchNavigation decides which sub-manager loads data and which ones clear theirs. The name it
 * records in aktuellerNavigation lets the poll rebuild the help list only while that layer is
 * shown. Jumping into a course stores the target in playerData and sets aktuellModuleId on the
 * persistent DozentNavigationManager before the loader scene is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class DozentenManager : MonoBehaviour
{
    [Header("Network = Kommunikation zum Server")]
    public NetworkDozent network;

    [Header("Player Data")]
    public PlayerData playerData;

    [Header("Help Data")]
    public HelpData helpData;

    [Header("Level Data")]
    public LevelData levelData;

    [Header("Dashboard Manager")]
    public DashboardManager dashboardManager;

    [Header("Help Manager")]
    public HelpManager helpManager;

    [Header("Zenterix Manager")]
    public ZenterixManager zenterixManager;

    [Header("User Manager")]
    public UserManager userManager;

    [Header("Hilfe Video Manager")]
    public HilfeVideoManager hilfeVideoManager;

    [Header("Message Popup")]
    public GameObject messagePopupMain;
    public GameObject messagePopupSuccess;
    public GameObject messagePopupError;
    /// <summary>
    /// Holds the running hide timer so that a newer popup, or a manual close, can stop it.
    /// </summary>
    IEnumerator coroutineMessagePopup;

    [Header("Help Roter Punkt")]
    public GameObject helpRoterPunktGo;

    [Header("Profil Angaben")]
    public GameObject profilAngabenGO;

    [Header("Navigation Buttons Farbe")]
    public Color buttonAktivColor;
    public Color buttonInAktivColor;

    [Header("Navigation Buttons")]
    public Button dashboarButton;
    public Button nachrichtenButton;
    public Button kurseButton;
    public Button benutzerButton;
    public Button hilfeButton;

    [Header("Navigation AR-Button zum aktuellen Kurs")]
    public GameObject arAktuellerKursButtonGo;

    [Header("Navigation Layer")]
    public GameObject dashboarLayerGO;
    public GameObject nachrichtenLayerGO;
    public GameObject kurseLayerGO;
    public GameObject benutzerLayerGO;
    public GameObject accountLayerGO;
    public GameObject hilfeLayerGO;

    [Header("Name textfeld")]
    public TextMeshProUGUI nameTextfeld;

    /// <summary>
    /// Read by the poll callback; only the value "nachrichten" triggers a rebuild of the help list
    /// there.
    /// </summary>
    public string aktuellerNavigation = "dashboard";

    /// <summary>
    /// A DozentNavigationManager must already exist in the loaded scenes, or the FindObjectOfType
    /// result is null and the assignment throws. Clearing aktuellModuleId means the panel shows all
    /// courses until a course jump sets one.
    /// </summary>
    void Awake()
    {
        profilAngabenGO.SetActive(false);
        messagePopupMain.SetActive(false);
        SwitchNavigation("dashboard");
        helpRoterPunktGo.SetActive(false);

        nameTextfeld.text = playerData.first_name + " " + playerData.last_name;

        DozentNavigationManager dozentNavigationManager = FindObjectOfType<DozentNavigationManager>();
        dozentNavigationManager.aktuellModuleId = "";

        arAktuellerKursButtonGo.SetActive(false);
        aktuellerNavigation = "dashboard";

        // Polls immediately and then every five seconds for as long as this object lives.
        InvokeRepeating("UpdateDozentInfo", 0f, 5f);
    }

    /// <summary>
    /// Each branch shows one layer, tints its button, loads that layer's data and clears the data
    /// of the others. NavigationReset runs first, so an unknown name leaves every layer hidden and
    /// every button inactive.
    /// </summary>
    public void SwitchNavigation(string navName)
    {
        NavigationReset();

        if (navName == "dashboard")
        {
            dashboarLayerGO.SetActive(true);
            dashboarButton.GetComponent<Image>().color = buttonAktivColor;

            dashboardManager.InvokeBuildDashboard();
            zenterixManager.AlleDatenLeeren();
            userManager.AlleDatenLeeren();
            helpManager.AlleDatenLeeren();
            hilfeVideoManager.HilfeVideosKindelementeLoeschen();

            aktuellerNavigation = "dashboard";
        }

        if (navName == "nachrichten")
        {
            nachrichtenLayerGO.SetActive(true);
            nachrichtenButton.GetComponent<Image>().color = buttonAktivColor;

            helpManager.HilfeMessagesAufbauen();
            zenterixManager.AlleDatenLeeren();
            userManager.AlleDatenLeeren();
            hilfeVideoManager.HilfeVideosKindelementeLoeschen();

            aktuellerNavigation = "nachrichten";
        }

        if (navName == "kurse")
        {
            kurseLayerGO.SetActive(true);
            kurseButton.GetComponent<Image>().color = buttonAktivColor;

            zenterixManager.LadeUbas();
            userManager.AlleDatenLeeren();
            helpManager.AlleDatenLeeren();
            hilfeVideoManager.HilfeVideosKindelementeLoeschen();

            aktuellerNavigation = "kurse";
        }

        if (navName == "benutzer")
        {
            benutzerLayerGO.SetActive(true);
            benutzerButton.GetComponent<Image>().color = buttonAktivColor;

            userManager.StartUserLayer();
            zenterixManager.AlleDatenLeeren();
            helpManager.AlleDatenLeeren();
            hilfeVideoManager.HilfeVideosKindelementeLoeschen();

            aktuellerNavigation = "benutzer";
        }

        // The account layer has no navigation button, so no button is tinted, and all buttons stay
        // inactive after the reset.
        if (navName == "account")
        {
            accountLayerGO.SetActive(true);

            zenterixManager.AlleDatenLeeren();
            userManager.AlleDatenLeeren();
            helpManager.AlleDatenLeeren();
            hilfeVideoManager.HilfeVideosKindelementeLoeschen();

            aktuellerNavigation = "account";
        }

        if (navName == "hilfe")
        {
            hilfeLayerGO.SetActive(true);
            hilfeButton.GetComponent<Image>().color = buttonAktivColor;

            hilfeVideoManager.LadeVideos();
            zenterixManager.AlleDatenLeeren();
            userManager.AlleDatenLeeren();
            helpManager.AlleDatenLeeren();

            aktuellerNavigation = "hilfe";
        }
    }

    /// <summary>
    /// Hides every layer and the profile box, tints all buttons inactive and cancels any pending
    /// dashboard build, so only the branch chosen afterwards is visible.
    /// </summary>
    void NavigationReset()
    {
        profilAngabenGO.SetActive(false);

        dashboarLayerGO.SetActive(false);
        nachrichtenLayerGO.SetActive(false);
        kurseLayerGO.SetActive(false);
        benutzerLayerGO.SetActive(false);
        accountLayerGO.SetActive(false);
        hilfeLayerGO.SetActive(false);

        dashboarButton.GetComponent<Image>().color = buttonInAktivColor;
        nachrichtenButton.GetComponent<Image>().color = buttonInAktivColor;
        kurseButton.GetComponent<Image>().color = buttonInAktivColor;
        benutzerButton.GetComponent<Image>().color = buttonInAktivColor;
        hilfeButton.GetComponent<Image>().color = buttonInAktivColor;

        dashboardManager.InvokeAbbrechenBuildDashboard();
    }

    public void SwitchProfilAngaben()
    {
        profilAngabenGO.SetActive(!profilAngabenGO.activeInHierarchy);
    }

    /// <summary>
    /// Sends the instructor's marker position, AR/3D mode and the full local help list. The local
    /// help list carries any geloest flags that HelpManager.HilfeErledigt has set since the last
    /// poll. The server reply then overwrites the instructor fields and the help list.
    /// </summary>
    public void UpdateDozentInfo()
    {
        DozentDataUpdate dozentDataUpdate = new DozentDataUpdate();
        dozentDataUpdate.user_id = playerData.user_id;
        dozentDataUpdate.dozentMarkerPos = playerData.dozentMarkerPos;
        dozentDataUpdate.dozentModusAr3D = playerData.dozentModusAr3D;

        List<HelpUsers> dozentDataUpdatesHelpArray = new List<HelpUsers>();
        // Copies each Help into the HelpUsers shape that is serialized into the request.
        foreach (Help help in helpData.help)
        {
            HelpUsers helpUsers = new HelpUsers();
            helpUsers.help_id = help.help_id;
            helpUsers.zenterix_id = help.zenterix_id;
            helpUsers.user_id = help.user_id;
            helpUsers.pos_marker = help.pos_marker;
            helpUsers.first_name = help.first_name;
            helpUsers.last_name = help.last_name;
            helpUsers.nachricht = help.nachricht;
            helpUsers.geloest = help.geloest;
            helpUsers.priority = help.priority;
            helpUsers.created = help.created;

            dozentDataUpdatesHelpArray.Add(helpUsers);
        }
        dozentDataUpdate.helpUsers = dozentDataUpdatesHelpArray;


        string jsonDozentDataUpdate = JsonUtility.ToJson(dozentDataUpdate);

        StartCoroutine(network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUpdate, jsonDozentDataUpdate, ApiSettings.area, (stringResponse) =>
        {
            DozentDataUpdateResponse response = JsonUtility.FromJson<DozentDataUpdateResponse>(stringResponse);
            HelpUsers[] helpUsersAll = response.helpUsers;

            // The current scene is not in the reply. It is derived from the course id through the
            // level data and is empty when the course is unknown.
            playerData.dozentAktuelleZenterixId = response.dozentAktuelleZenterixId;
            playerData.dozentMarkerPos = response.dozentMarkerPos;
            playerData.dozentCourseIdPos = response.dozentCourseIdPos;
            playerData.dozentModusAr3D = response.dozentModusAr3D;
            playerData.dozentAktuelleSzene = GetSzeneNameByCourseId(playerData.dozentCourseIdPos);

            // The AR shortcut to the instructor's current course is shown only while the server
            // reports a current zenterix id.
            if (response.dozentAktuelleZenterixId != "")
            {
                arAktuellerKursButtonGo.SetActive(true);
            }
            else
            {
                arAktuellerKursButtonGo.SetActive(false);
            }
            
            // A reply without a helpUsers array keeps the previous local list. A present array,
            // even an empty one, replaces it completely.
            if (helpUsersAll != null)
            {
                helpData.help.Clear();
                foreach (HelpUsers helpUsers in helpUsersAll)
                {
                    Help help = new Help();
                    help.help_id = helpUsers.help_id;
                    help.zenterix_id = helpUsers.zenterix_id;
                    help.user_id = helpUsers.user_id;
                    help.pos_marker = helpUsers.pos_marker;
                    help.first_name = helpUsers.first_name;
                    help.last_name = helpUsers.last_name;
                    help.nachricht = helpUsers.nachricht;
                    help.geloest = helpUsers.geloest;
                    help.priority = helpUsers.priority;
                    help.created = helpUsers.created;

                    helpData.help.Add(help);
                }
            }

            // The badge here shows the count of all entries, solved ones included.
            // HelpManager.HilfeMessagesAufbauen later sets it to the number of unsolved entries.
            if (helpData.help.Count > 0)
            {
                helpRoterPunktGo.SetActive(true);
                helpRoterPunktGo.GetComponentInChildren<TextMeshProUGUI>().text = helpData.help.Count.ToString();
            }
            else
            {
                helpRoterPunktGo.SetActive(false);
                // The true argument also finds the text when the object is inactive, which it is
                // after the line above.
                helpRoterPunktGo.GetComponentInChildren<TextMeshProUGUI>(true).text = "0";
            }

            if (aktuellerNavigation == "nachrichten")
            {
                helpManager.HilfeMessagesAufbauen();
            }
        }));
    }

    public string AktuellenStandortNamen()
    {
        return AktuellenStandort(playerData.standortMarker);
    }

    /// <summary>
    /// Assumes markers are walked in ascending markerIdent order. Returns the marker with an equal
    /// id, otherwise the last marker before the first larger one. Example: markers 3, 7, 12 and a
    /// search for 9 give marker 7's name with its module name.
    /// Non-numeric ids throw FormatException.
    /// </summary>
    public string AktuellenStandort(string gesuchteMarker)
    {
        // Returned when the first marker compared is already larger than the search, or when there
        // are no markers at all.
        string markerName = "Unbekannt";
        foreach (LevelModule module in levelData.module)
        {
            foreach (LevelLernmodule lernmodule in module.lernmodule)
            {
                foreach (LevelMarker marker in lernmodule.marker)
                {
                    if (Convert.ToInt32(gesuchteMarker) == Convert.ToInt32(marker.markerIdent))
                    {
                        return lernmodule.lernmoduleName + " - <b><cspace=-1.5px>" + marker.markerName + "</cspace></b>";
                    }
                    if (Convert.ToInt32(marker.markerIdent) > Convert.ToInt32(gesuchteMarker))
                    {
                        return markerName;
                    }
                    else
                    {
                        markerName = lernmodule.lernmoduleName + " - <b><cspace=-1.5px>" + marker.markerName + "</cspace></b>";
                    }
                }
            }
        }
        return markerName;
    }

    /// <summary>
    /// Stores the jump target in playerData and loads the intermediate scene, which presumably
    /// reads springeZuScene and springeZuMarker. The markerName argument is not used.
    /// </summary>
    public void LoadNewScene(string markerId, string markerName, string markerScene)
    {
        playerData.springeZuScene = markerScene;
        playerData.standortSzene = markerScene;
        playerData.springeZuMarker = markerId;
        SceneManager.LoadScene("DozentLoadSzene");
    }

    public void ClickArButtonAktuellerKurs()
    {
        string markerId = playerData.dozentMarkerPos;
        // A position of "0" means there is no marker position. In that case the third marker of
        // the course is used instead.
        if(playerData.dozentMarkerPos == "0")
        {
            markerId = GetMarkerIdByCourseIdZieleUeberspringen(playerData.dozentCourseIdPos);
        }

        DozentNavigationManager dozentNavigationManager = FindObjectOfType<DozentNavigationManager>();
        // Set before the scene change so that the persistent navigation panel shows only this
        // course afterwards.
        dozentNavigationManager.aktuellModuleId = playerData.dozentCourseIdPos;

        // Nothing happens when the course id did not resolve to a scene.
        if (playerData.dozentAktuelleSzene != "")
        {
            LoadNewScene(markerId, "", playerData.dozentAktuelleSzene);
        }
    }

    /// <summary>
    /// Wipes stored preferences and player data. It also destroys the persistent navigation
    /// manager, so a later login starts with a fresh one.
    /// </summary>
    public void Logout()
    {
        PlayerPrefs.DeleteAll();
        playerData.DeleteAllData();
        Destroy(FindObjectOfType<DozentNavigationManager>().gameObject);
        SceneManager.LoadScene("Login");
    }

    /// <summary>
    /// Any type other than "error" or "success" leaves the child popups as they were but still
    /// shows the main popup. A new call stops the old timer, so an earlier message cannot hide a
    /// newer one too soon.
    /// </summary>
    public void MessagePopup(string type, string message, float zeitDeaktivieren = 5)
    {
        if (type == "error")
        {
            messagePopupError.SetActive(true);
            messagePopupSuccess.SetActive(false);
            messagePopupError.GetComponentInChildren<TextMeshProUGUI>().text = message;
        }
        else if (type == "success")
        {
            messagePopupSuccess.SetActive(true);
            messagePopupError.SetActive(false);
            messagePopupSuccess.GetComponentInChildren<TextMeshProUGUI>().text = message;
        }

        messagePopupMain.SetActive(true);

        if (coroutineMessagePopup != null) { StopCoroutine(coroutineMessagePopup); }
        coroutineMessagePopup = CoroutineMessagePopupAusblenden(zeitDeaktivieren);
        StartCoroutine(coroutineMessagePopup);
    }

    public IEnumerator CoroutineMessagePopupAusblenden(float zeitDeaktivieren)
    {
        yield return new WaitForSeconds(zeitDeaktivieren);

        messagePopupMain.SetActive(false);
        yield return null;
    }

    public void MessagePopupAusblenden()
    {
        messagePopupMain.SetActive(false);

        if (coroutineMessagePopup != null) { StopCoroutine(coroutineMessagePopup); }
    }

    /// <summary>
    /// Looks for an exact markerIdent match first. If none is found, it retries with the id lowered
    /// by 5, up to five times, while the id stays above 0. For example, 23 gives 18, 13, 8, 3, then
    /// stops because -2 is not above 0, and returns " ". Starting from 100, it tries 95 through 75
    /// and then stops. Int32.Parse throws on a non-numeric id once the first lookup misses.
    /// </summary>
    public string GetNameMarkerByMarkerId(string markerId, int schleifenDurchgaenge = 0)
    {
        string markerName = " ";
        foreach (LevelModule module in levelData.module)
        {
            foreach (LevelLernmodule lernmodule in module.lernmodule)
            {
                foreach (LevelMarker marker in lernmodule.marker)
                {
                    if (marker.markerIdent == markerId)
                    {
                        return lernmodule.lernmoduleName + " - <b><cspace=-1.5px>" + marker.markerName + "</cspace></b>";
                    }
                }
            }
        }

        if (schleifenDurchgaenge < 5)
        {
            int tempZiel = Int32.Parse(markerId) - 5;
            if (tempZiel > 0)
            {
                schleifenDurchgaenge = schleifenDurchgaenge + 1;
                return markerName = GetNameMarkerByMarkerId(tempZiel.ToString(), schleifenDurchgaenge);
            }
        }
        return markerName;
    }

    
    /// <summary>
    /// Returns the scene of the first lernmodule in the matching module. It returns "" when no
    /// module matches or the module has no lernmodule.
    /// </summary>
    public string GetSzeneNameByCourseId(string course_id)
    {
        string szeneName = "";
        foreach (LevelModule module in levelData.module)
        {
            if (module.moduleId == course_id)
            {
                foreach (LevelLernmodule lernmodule in module.lernmodule)
                {
                    return lernmodule.szeneName;
                }
            }
        }
        return szeneName;
    }

    /// <summary>
    /// Returns the third marker (index 2) of the first lernmodule in the course that has at least
    /// three markers. The counter restarts for each lernmodule. It returns "" if no lernmodule has
    /// three markers.
    /// </summary>
    public string GetMarkerIdByCourseIdZieleUeberspringen (string course_id)
    {
        string markerId = "";
        foreach (LevelModule module in levelData.module)
        {
            if (module.moduleId == course_id)
            {
                foreach (LevelLernmodule lernmodule in module.lernmodule)
                {
                    int i = 0;
                    foreach (LevelMarker marker in lernmodule.marker)
                    {
                        if (i == 2)
                        {
                            return marker.markerIdent;
                        }
                        i = i + 1;
                    }
                }
            }
        }
        return markerId;
    }

    /// <summary>
    /// Returns the name of the first module with that id, or the fixed "not found" text.
    /// </summary>
    public string GetNameCourseByCourseId(string courseId)
    {
        string name = "Keine ÜBA gefunden";
        foreach (LevelModule module in levelData.module)
        {
            if (module.moduleId == courseId)
            {
                return module.moduleName;
            }
        }
        return name;
    }

}
