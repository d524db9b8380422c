/*
 * Fills one participant's detail card in Start from public fields that UserManager sets on the
 * prefab before instantiating it, then adds one course row per entry of dozentUserUbas. Each row
 * is made by writing a course's ids, name, dates and score pairs onto prefabZenterixUser and
 * instantiating it into prefabZenterixContainer, so every row copies the values present at its own
 * Instantiate call.
 */
using TMPro;
using UnityEngine;

public class UserSucheInfoAnsichtManager : MonoBehaviour
{
    [Header("Informationen der ÜBA")]
    public string first_name;
    public string last_name;
    /// <summary>
    /// Arrives preformatted by UserManager with &lt;br&gt; line breaks.
    /// </summary>
    public string adresse_unternehmen;
    public string adresse_privat;
    public string benutzername;
    public string angemeldet_am;
    private float speedFaktor = 0.05f;
    /// <summary>
    /// Course entries from the detail response; each becomes one row in Start.
    /// </summary>
    public DozentUserUbas[] dozentUserUbas;

    [Header("Text GO")]
    public TextMeshProUGUI textName;
    public TextMeshProUGUI textAdresseUnternehmen;
    public TextMeshProUGUI textAdressePrivat;
    public TextMeshProUGUI textBenutzername;
    public TextMeshProUGUI textAngemeldetAm;

    [Header("Prefabs User")]
    public GameObject prefabZenterixUser;

    public GameObject prefabZenterixContainer;

    private UserManager userManager;

    // Start is called before the first frame update
    void Start()
    {
        userManager = FindObjectOfType<UserManager>();

        textName.text = first_name + " " + last_name;
        textAdresseUnternehmen.text = adresse_unternehmen;
        textAdressePrivat.text = adresse_privat;
        textBenutzername.text = benutzername;
        textAngemeldetAm.text = angemeldet_am;



        //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
        if (prefabZenterixContainer.transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so every child already in the container
            // is visited and removed before the new rows appear.
            for (int i = 0; i < prefabZenterixContainer.transform.childCount; i++)
            {
                Destroy(prefabZenterixContainer.transform.GetChild(i).gameObject);
            }
        }

        foreach (DozentUserUbas dozentUserZenterix in dozentUserUbas)
        {
            // Template pattern: the prefab is changed in place and then copied, so it ends up
            // holding the last course's values.
            prefabZenterixUser.name = "Zenterix-" + dozentUserZenterix.zenterix_id;
            ZenterixUserSucheEinfach zenterixUser = prefabZenterixUser.GetComponentInChildren<ZenterixUserSucheEinfach>();
            zenterixUser.zenterix_id = dozentUserZenterix.zenterix_id;
            zenterixUser.user_id = dozentUserZenterix.user_id;
            zenterixUser.zenterix_name = dozentUserZenterix.nameZenterix;
            zenterixUser.zenterix_from = dozentUserZenterix.zenterix_from;
            zenterixUser.zenterix_to = dozentUserZenterix.zenterix_to;
            zenterixUser.punkteAuswertung = dozentUserZenterix.punkteUserAktuell;
            zenterixUser.punkteAuswertungMax = dozentUserZenterix.punkteUserMax;
            zenterixUser.auszeichnungenAuswertung = dozentUserZenterix.auszeichnungenUserAktuell;
            zenterixUser.auszeichnungenAuswertungMax = dozentUserZenterix.auszeichnungenUserMax;
            zenterixUser.fehlerquoteAuswertung = dozentUserZenterix.fehlerquoteUserAktuell;
            zenterixUser.fehlerquoteAuswertungMax = dozentUserZenterix.fehlerquoteUserMax;
            Instantiate(prefabZenterixUser, prefabZenterixContainer.transform.position, prefabZenterixContainer.transform.rotation, prefabZenterixContainer.transform);
        }
    }
}
