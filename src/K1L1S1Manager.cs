/*
 * Runs a simple-circuit scene. Toggling the switch fires animator triggers and, after a delay,
 * lights the bulb, turns on wire emission and shows the plus boxes; switching off reverses this
 * and restores opaque wires. Update polls the plus boxes, and once each reports firstTime while
 * the timeline control object is active, it starts the timeline ten seconds later, only once. Wire
 * visibility swaps between two material sets per renderer slot. Private flags carry the switch,
 * wire and power-box state between calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class K1L1S1Manager : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Animator")]
    public Animator animator;

    [Header("Hauptmenu")]
    public GameObject einfacheSchaltungUntermenuGo;

    [Header("Licht Glühbirne")]
    public GameObject lichtGluehbirne;

    /// <summary>
    /// Emission is toggled on this material object itself, so every renderer sharing it glows or
    /// goes dark together.
    /// </summary>
    public Material materialDraht;

    [Header("Stromleitungen transparent")]
    public GameObject[] stromleitungenTransparentGo;
    /// <summary>
    /// Entry i replaces material slot i on each wire renderer, so both arrays need at least as many
    /// entries as any wire has slots.
    /// </summary>
    public Material[] stromleitungenOpaq;
    public Material[] stromleitungenTranparent;

    [Header("Plusboxen GO")]
    public GameObject[] plusboxenGo;

    [Header("Plusboxen Kontrolle")]
    public GameObject kontrollObjektTimelinePlusboxenStart;

    public GameObject budgetGo;

    /// <summary>
    /// Set when the timeline call is scheduled; nothing in this class clears it, so the countdown
    /// runs at most once per component.
    /// </summary>
    private bool plusboxClickAlleBool;
    private bool eingeschlatet;

    private bool leitungTransparent;

    private bool leistungsBrechnungPlusboxAktiviert;

    void Awake()
    {
        // Forces the switched-off state at startup, whatever the scene saved: menu and bulb
        // hidden, emission off, opaque wires, plus boxes hidden.
        einfacheSchaltungUntermenuGo.SetActive(false);
        lichtGluehbirne.SetActive(false);
        materialDraht.DisableKeyword("_EMISSION");
        LeitungenOpaq();
        GoAktivierenDeaktivieren(plusboxenGo, false);
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; the flag keeps later frames from queuing another Invoke once the
        // condition holds.
        if (CheckAllPlusboxenClicked(plusboxenGo) && !plusboxClickAlleBool && kontrollObjektTimelinePlusboxenStart.activeInHierarchy)
        {
            // Invoke finds the method by name and waits in scaled time, so renaming
            // AllePlusboxenWurdenAngeklickt stops the call without a compile error.
            Invoke("AllePlusboxenWurdenAngeklickt", 10f);
            plusboxClickAlleBool = true;
        }
    }

    /// <summary>
    /// True only if each object's PlusTextBoxExtendedObenStandardHide has firstTime set; an empty
    /// array gives true, and an object without that component throws.
    /// </summary>
    private bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {
        bool gameObjectWert = true;

        foreach (GameObject go in gameObjects)
        {
            if (go.GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime == false)
            {
                return false;
            }
        }

        return gameObjectWert;
    }

    private void AllePlusboxenWurdenAngeklickt()
    {
        gameManagerModuleExtended.V_StartTimeline();
    }

    public void BudgetSchliessen()
    {
        budgetGo.SetActive(false);
        gameManagerModuleExtended.V_StartTimeline();
    }

    public void LetzteDialogboxSchliessen()
    {

    }

    public void SchaltungenClick()
    {
        if (einfacheSchaltungUntermenuGo.activeInHierarchy)
        {
            einfacheSchaltungUntermenuGo.SetActive(false);
        }
        else
        {
            einfacheSchaltungUntermenuGo.SetActive(true);
        }
    }

    public void MenuClick(int id)
    {
        einfacheSchaltungUntermenuGo.SetActive(false);
        if (id == 0)
        {
        }
        else if (id == 1)
        {
        }
        else if (id == 2)
        {
        }
        else if (id == 3)
        {
        }
    }

    public void KopfEinschaltenDruecken()
    {
        // eingeschlatet flips at once, while the bulb change follows after the Invoke delay: 0.7 s
        // when switching on, 0.4 s when switching off.
        if (!eingeschlatet)
        {
            SchaltungEinschalten();
        }
        else
        {
            SchaltungAusschalten();
        }
    }

    private void SchaltungEinschalten()
    {
        animator.SetTrigger("Schalter_ein");
        animator.SetTrigger("Eletronen_starten");
        Invoke("GluebirneAktivieren", 0.7f);

        eingeschlatet = true;
    }

    private void SchaltungAusschalten()
    {
        animator.SetTrigger("Schalter_aus");
        animator.SetTrigger("Eletronen_stoppen");
        Invoke("GluebirneDeaktivieren", 0.4f);

        eingeschlatet = false;
    }

    private void GluebirneAktivieren()
    {
        materialDraht.EnableKeyword("_EMISSION");
        lichtGluehbirne.SetActive(true);
        // All plus boxes are shown, then box 4 is hidden again unless the power-calculation box
        // was unlocked.
        GoAktivierenDeaktivieren(plusboxenGo, true);
        if (!leistungsBrechnungPlusboxAktiviert)
        {
            plusboxenGo[4].SetActive(false);
        }
    }

    private void GluebirneDeaktivieren()
    {
        materialDraht.DisableKeyword("_EMISSION");
        lichtGluehbirne.SetActive(false);
        GoAktivierenDeaktivieren(plusboxenGo, false);
        LeitungenOpaq();
    }

    public void LeistungsBrechnungPlusboxAktivieren()
    {
        leistungsBrechnungPlusboxAktiviert = true;
        // Shows box 4 immediately, even with the circuit off; the flag keeps it visible on later
        // switch-ons.
        plusboxenGo[4].SetActive(true);
        
    }

    public void LeitungTranparentClick()
    {
        if (!leitungTransparent)
        {
            LeitungenTransprent();
        }
        else
        {
            LeitungenOpaq();
        }
    }

    private void LeitungenTransprent()
    {
        foreach(GameObject go in stromleitungenTransparentGo)
        {
            MaterialImGoAendernTransparent(go, stromleitungenTranparent, 0.2f);
        }
        leitungTransparent = true;
    }

    private void LeitungenOpaq()
    {
        foreach(GameObject go in stromleitungenTransparentGo)
        {
            MaterialImGoAendernOpaq(go, stromleitungenOpaq);
        }
        leitungTransparent = false;
    }

    /// <summary>
    /// go must carry a SkinnedMeshRenderer; the slot count comes from that renderer, and
    /// neueMaterials must cover every slot.
    /// </summary>
    public void MaterialImGoAendernTransparent(GameObject go, Material[] neueMaterials, float alphaWert = 0f)
    {
        // Den Renderer holen
        Renderer kindRenderer = go.GetComponent<SkinnedMeshRenderer>();

        // Arrays für die neuen Materialien erstellen
        int materialCount = kindRenderer.materials.Length;
        Material[] kindMaterials = new Material[materialCount];

        // Neue Materialien zuweisen und Alphaanteil ändern
        for (int i = 0; i < materialCount; i++)
        {
            kindMaterials[i] = neueMaterials[i];
            // Alpha is written into the passed material object itself, so every wire using it
            // shares the value; alphaWert 0.2 turns a colour (1,1,1,1) into (1,1,1,0.2).
            Color farbe = kindMaterials[i].color;
            farbe.a = alphaWert; // Alphaanteil setzen
            kindMaterials[i].color = farbe;
        }

        // Materialien auf null setzen, um die Referenz zu löschen
        for (int i = 0; i < kindRenderer.materials.Length; i++)
        {
            kindRenderer.materials[i] = null;
        }

        //Zuweisen
        kindRenderer.materials = kindMaterials;
    }

    /// <summary>
    /// Uses the same slot mapping as the transparent variant, but leaves colours as the opaque
    /// materials already hold them.
    /// </summary>
    public void MaterialImGoAendernOpaq(GameObject go, Material[] neueMaterials)
    {
        // Den Renderer holen
        Renderer kindRenderer = go.GetComponent<SkinnedMeshRenderer>();

        // Arrays für die neuen Materialien erstellen
        int materialCount = kindRenderer.materials.Length;
        Material[] kindMaterials = new Material[materialCount];

        // Neue Materialien zuweisen
        for (int i = 0; i < materialCount; i++)
        {
            kindMaterials[i] = neueMaterials[i];
        }

        // Materialien auf null setzen, um die Referenz zu löschen
        for (int i = 0; i < kindRenderer.materials.Length; i++)
        {
            kindRenderer.materials[i] = null;
        }

        //Zuweisen
        kindRenderer.materials = kindMaterials;
    }


    private void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {
        foreach(GameObject go in gameObjects)
        {
            go.SetActive(aktivieren);
        }
    }
}
