/*
 * Runs a magnet and copper rod scene in which plus boxes unlock one another. At start only plus
 * box 0 is visible. PlusboxClick1 reveals boxes 1 and 2, PlusboxClick2 toggles the rod between
 * opaque and transparent materials, and PlusboxClick3 shows the force objects and toggles boxes 3
 * to 5. A magnet click plays the forward or back animation, and a button shows or hides a hand
 * with a localized label. The timeline starts ten seconds after all boxes report a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class K1L1S4Manager : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Animator")]
    public Animator animator;

    [Header("Plusboxen GO")]
    public GameObject[] plusboxenGo;

    [Header("Hand")]
    public GameObject handGo;
    public Button handButton;

    [Header("Kräfte")]
    public GameObject kraftLorenzkraft;
    public GameObject kraftElektron;
    public GameObject kraftBFeld;

    [Header("Material Kupferdraht")]
    public GameObject kupferStangeGo;
    public Material[] kupferMaterialOpaq;
    public Material[] kupferMaterialTrans;

    [Header("Plusboxen Kontrolle")]
    public GameObject kontrollObjektTimelinePlusboxenStart;

    private bool plusboxClickAlleBool;

    private bool plusbox1Geklickt;
    private bool plusbox2Geklickt;
    private bool plusbox3Geklickt;

    private int magnetPos;

    private bool handAngezeigt;

    private LanguageManager languageManager;

    void Awake()
    {
        DefaultEinstellung();
    }

    void DefaultEinstellung()
    {
        handGo.SetActive(false);
        kraftLorenzkraft.SetActive(false);
        kraftElektron.SetActive(false);
        kraftBFeld.SetActive(false);

        // languageManager is looked up here because HandAus, called below, reads its table name
        // for the button label.
        languageManager = FindFirstObjectByType<LanguageManager>();

        GoAktivierenDeaktivieren(plusboxenGo, false);
        // Only the first plus box starts visible, and the click methods reveal the rest.
        plusboxenGo[0].SetActive(true);

        MaterialImGoAendernOpaq(kupferStangeGo, kupferMaterialOpaq);
        HandAus();
    }

    void Update()
    {
        // All boxes in the array count, hidden ones included, so the timeline waits until every
        // box has been clicked at least once.
        if (CheckAllPlusboxenClicked(plusboxenGo) && plusboxClickAlleBool == false && kontrollObjektTimelinePlusboxenStart.activeInHierarchy == true)
        {
            //Timeline Beginnt
            
            Invoke("AllePlusboxenWurdenAngeklickt", 10f);
            plusboxClickAlleBool = true;
        }
    }

    bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {
        bool valueToReturn = true;
        foreach (GameObject go in gameObjects)
        {
            if (go.GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime == false)
            {
                return false;
            }
        }
        return valueToReturn;
    }

    void AllePlusboxenWurdenAngeklickt()
    {
        gameManagerModuleExtended.V_StartTimeline();
    }

    /// <summary>
    /// Runs once; later clicks leave boxes 1 and 2 as they are.
    /// </summary>
    public void PlusboxClick1()
    {
        if (plusbox1Geklickt == false)
        {
            plusboxenGo[1].SetActive(true);
            plusboxenGo[2].SetActive(true);
            plusbox1Geklickt = true;
        }
    }

    /// <summary>
    /// Each click flips the rod between its opaque materials and its transparent materials at alpha
    /// 0.2.
    /// </summary>
    public void PlusboxClick2()
    {
        if (plusbox2Geklickt == false)
        {
            MaterialImGoAendernTransparent(kupferStangeGo, kupferMaterialTrans, 0.2f);
            plusbox2Geklickt = true;
        }
        else
        {
            MaterialImGoAendernOpaq(kupferStangeGo, kupferMaterialOpaq);
            plusbox2Geklickt = false;
        }
    }

    public void PlusboxClick3()
    {
        // Every click switches the force objects on, while boxes 3 to 5 alternate between shown
        // and hidden.
        kraftLorenzkraft.SetActive(true);
        kraftElektron.SetActive(true);
        kraftBFeld.SetActive(true);

        if (plusbox3Geklickt == false)
        {
            plusboxenGo[3].SetActive(true);
            plusboxenGo[4].SetActive(true);
            plusboxenGo[5].SetActive(true);
            plusbox3Geklickt = true;
        }
        else
        {
            plusboxenGo[3].SetActive(false);
            plusboxenGo[4].SetActive(false);
            plusboxenGo[5].SetActive(false);
            plusbox3Geklickt = false;
        }
    }

    /// <summary>
    /// magnetPos is 0 at rest and 1 after moving forward, and each click plays the opposite
    /// animation.
    /// </summary>
    public void MagnetBewegen()
    {
        if(magnetPos == 0)
        {
            MagnetVor();
        }
        else
        {
            MagnetZuruck();
        }
    }

    void MagnetVor()
    {
        animator.SetTrigger("Magnet_vor");
        magnetPos = 1;
    }

    void MagnetZuruck()
    {
        animator.SetTrigger("Magnet_zuruck");
        magnetPos = 0;
    }

    //Hand Einbzw. Ausblenden Button
    public void HandEinAus()
    {
        if (handAngezeigt == false) { HandEin(); }
        else { HandAus(); }
    }

    void HandEin()
    {
        // The label arrives asynchronously: the hand is shown at once, and the callback writes the
        // text into the first TextMeshProUGUI under the button when loading completes.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameSchaltungen, "hand_ausblenden").Completed += (result =>
        {
            (handButton.GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = result.Result;
        });
        handGo.SetActive(true);
        handAngezeigt = true;
    }

    void HandAus()
    {
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameSchaltungen, "hand_anzeigen").Completed += (result =>
        {
            (handButton.GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = result.Result;
        });
        handGo.SetActive(false);
        handAngezeigt = false;
    }

    /// <summary>
    /// Takes one entry of neueMaterials per material slot on the renderer, so neueMaterials needs
    /// at least that many entries. It writes alphaWert into the colour of those referenced Material
    /// objects. Example: two slots with alphaWert 0.2 use neueMaterials[0] and [1], each given
    /// alpha 0.2.
    /// </summary>
    public void MaterialImGoAendernTransparent(GameObject go, Material[] neueMaterials, float alphaWert = 0f)
    {
        SkinnedMeshRenderer smr = go.GetComponent<SkinnedMeshRenderer>();
        int anzahl = smr.materials.Length;
        Material[] neueMaterial = new Material[anzahl];

        for (int i = 0; i < anzahl; i++)
        {
            neueMaterial[i] = neueMaterials[i];
            Color currentColor = neueMaterial[i].color;
            currentColor.a = alphaWert;
            neueMaterial[i].color = currentColor;
        }

        for (int i = 0; i < smr.materials.Length; i++)
        {
            smr.materials[i] = null;
        }

        smr.materials = neueMaterial;
    }

    /// <summary>
    /// Uses the same slot mapping as the transparent variant but leaves the colours unchanged.
    /// </summary>
    public void MaterialImGoAendernOpaq(GameObject go, Material[] neueMaterials)
    {
        SkinnedMeshRenderer smr = go.GetComponent<SkinnedMeshRenderer>();
        int anzahl = smr.materials.Length;
        Material[] neueMaterial = new Material[anzahl];

        for (int i = 0; i < anzahl; i++)
        {
            neueMaterial[i] = neueMaterials[i];
        }

        for (int i = 0; i < smr.materials.Length; i++)
        {
            smr.materials[i] = null;
        }

        smr.materials = neueMaterial;
    }

    void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {
        foreach (GameObject go in gameObjects)
        {
            go.SetActive(aktivieren);
        }
    }
}
