/*
 * Fetches detail data for the ZENTERIX id stored in PlayerData on a repeating timer and shows it
 * under zenterixParentGO. prefabZenterixErstellt is the shared state: while it is null, each poll
 * first swaps in a loading text. The response then either creates the detail prefab or replaces
 * everything with the no-ZENTERIX prefab. InvokeBuildDashboard starts polling, and
 * InvokeAbbrechenBuildDashboard stops it and empties the parent.
 */
using UnityEngine;

/// <summary>
/// Polls the course dashboard for the current ZENTERIX id every 15 seconds and updates one detail prefab
/// in place.
/// </summary>
public class DashboardManager : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("DozentenManager")]
    public DozentenManager dozentenManager;

    [Header("Ladet Text Prefab")]
    public GameObject ladetTextPrefab;

    [Header("ZENTERIX Prefab Detailseite")]
    public GameObject zenterixPrefab;
    public GameObject zenterixParentGO;
    public GameObject zenterixPrefabKeineZenterix;

    /// <summary>
    /// Holds the detail prefab once created; later polls only refresh its KursDetailansichtManager
    /// instead of rebuilding it.
    /// </summary>
    private GameObject prefabZenterixErstellt;

    void Awake()
    {
        prefabZenterixErstellt = null;
    }


    public void InvokeBuildDashboard()
    {
        // The first run comes after 0.3 seconds, then every 15 seconds; each call adds its own
        // repeating schedule.
        InvokeRepeating("BuildDashboard", 0.3f, 15f);
    }

    public void InvokeAbbrechenBuildDashboard()
    {
        CancelInvoke("BuildDashboard");

        // Resetting the reference makes the next start show the loading text and build a fresh
        // prefab.
        prefabZenterixErstellt = null;
        AlleKindelementeLoeschen();
    }


    public void BuildDashboard()
    {
        if (prefabZenterixErstellt == null)
        {
            AlleKindelementeLoeschen();
            Instantiate(ladetTextPrefab, zenterixParentGO.transform.position, zenterixParentGO.transform.rotation, zenterixParentGO.transform);
        }
               
        string json = JsonUtility.ToJson(new DozentDataUpdateZenterixDetailansichtSend()
        {
            user_id = dozentenManager.playerData.user_id,
            zenterix_id = playerData.dozentAktuelleZenterixId
        });

        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentZenterix, json, ApiSettings.area, (stringResponse) =>
        {
            DozentDataZenterixResponse nachrueck = JsonUtility.FromJson<DozentDataZenterixResponse>(stringResponse);
            // Every entry writes into the same manager, so with several entries the last one's
            // values remain, while the prefab name comes from the first.
            if (nachrueck.dozentZenterix.Length > 0)
            {
                foreach (DozentZenterix dozentZenterix in nachrueck.dozentZenterix)
                {
                    if (prefabZenterixErstellt == null)
                    {
                        // Prefab erstellen
                        AlleKindelementeLoeschen();
                        prefabZenterixErstellt = Instantiate(zenterixPrefab, zenterixParentGO.transform.position, zenterixParentGO.transform.rotation, zenterixParentGO.transform);
                        prefabZenterixErstellt.name = "ZENTERIX-" + dozentZenterix.nameZenterix;
                    }

                    KursDetailansichtManager kursDetailansichtManager = prefabZenterixErstellt.GetComponentInChildren<KursDetailansichtManager>();
                    kursDetailansichtManager.zenterix_id = playerData.dozentAktuelleZenterixId;

                    //Prefab befüllen
                    kursDetailansichtManager.datumText = DateTool.DateConvertEnglishToGerman(dozentZenterix.zenterix_from) + " - " + DateTool.DateConvertEnglishToGerman(dozentZenterix.zenterix_to);
                    kursDetailansichtManager.nameZenterixText = dozentZenterix.nameZenterix;
                    kursDetailansichtManager.codeZenterixText = dozentZenterix.code;
                    kursDetailansichtManager.teilnehmerAnzahl = dozentZenterix.teilnehmerAnzahl;
                    kursDetailansichtManager.punkteAuswertung = dozentZenterix.punkteUserAktuell;
                    kursDetailansichtManager.punkteAuswertungMax = dozentZenterix.punkteUserMax;
                    kursDetailansichtManager.auszeichnungenAuswertung = dozentZenterix.auszeichnungenUserAktuell;
                    kursDetailansichtManager.auszeichnungenAuswertungMax = dozentZenterix.auszeichnungenUserMax;
                    kursDetailansichtManager.fehlerquoteAuswertung = dozentZenterix.fehlerquoteUserAktuell;
                    kursDetailansichtManager.fehlerquoteAuswertungMax = dozentZenterix.fehlerquoteUserMax;
                    kursDetailansichtManager.dozentUserData = dozentZenterix.dozentUserData;
                    kursDetailansichtManager.helpUsers = dozentZenterix.helpUsers;
                    kursDetailansichtManager.falscheFragenData = dozentZenterix.falscheFragenData;

                    if (prefabZenterixErstellt != null)
                    {
                        kursDetailansichtManager.DatenAktualisieren();
                    }
                }
            }
            else
            {
                // keine Ubas vorhanden

                AlleKindelementeLoeschen();
                // This also destroys the detail prefab; a destroyed object compares equal to null
                // in Unity, so the next poll shows the loading text and builds it again.
                Instantiate(zenterixPrefabKeineZenterix, zenterixParentGO.transform.position, zenterixParentGO.transform.rotation, zenterixParentGO.transform);
            }

        }));
    }

    void AlleKindelementeLoeschen()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink inside the
        // loop and the index walk reaches every child.
        if (zenterixParentGO.transform.childCount > 0)
        {
            for (int i = 0; i < zenterixParentGO.transform.childCount; i++)
            {
                Destroy(zenterixParentGO.transform.GetChild(i).gameObject);
            }
        }
    }
}
