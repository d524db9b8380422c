/*
 * Runs a generator scene. Clicking the Windrad starts or stops the generator animation, a lamp
 * fades in and out with its phases, and clicking the housing switches it between opaque and
 * transparent while showing or hiding inner plus boxes. Update maps the animator's current state
 * on layer 0 to windradBewegungStatus and reacts once per change: it lights the lamp on start,
 * re-enables the hand collider in constant motion or idle, and dims the lamp on braking. Start and
 * stop are accepted only when idle or in constant motion. As in the other scenes, the timeline
 * starts ten seconds after every plus box has been clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class K1L1S5Manager : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Animator")]
    public Animator animator;

    [Header("Lampe")]
    public GameObject lampeGo;
    public Light lampeLight;
    public Material lampeMaterial;
    /// <summary>
    /// Records whether the emission keyword is on, so each fade switches it only once per threshold
    /// crossing.
    /// </summary>
    private bool lampeEmissionAktiv;
    /// <summary>
    /// Handles of the running fades, kept so that starting one fade can stop the other.
    /// </summary>
    private Coroutine lampeAnCoroutine;
    private Coroutine lampeAusCoroutine;

    [Header("Plusboxen GO")]
    public GameObject[] plusboxenGo;

    [Header("Hand")]
    public GameObject handWindradGo;
    public GameObject handGehaeuseGo;

    [Header("Material Gehaeuse")]
    public GameObject gehaeuseGo;
    public Material[] gehaeuseMaterialOpaq;
    public Material[] gehaeuseMaterialTrans;

    [Header("Collider und Hände")]
    public GameObject colliderHaendeWindrad;

    [Header("Plusboxen Kontrolle")]
    public GameObject kontrollObjektTimelinePlusboxenStart;

    private bool plusboxClickAlleBool;

    private bool plusbox1Geklickt;

    private bool gehaeusetranparent;

    /// <summary>
    /// Holds the last accepted request, start or stop, while windradBewegungStatus follows the
    /// animator.
    /// </summary>
    private bool windRadInBewegung;

    private bool handAngezeigt;

    public int windradBewegungStatus = 0; //0 = Aus, 1 = Startet, 2 = Konstant, 3 = Stoppt

    void Awake()
    {
        DefaultEinstellung();
    }

    void DefaultEinstellung()
    {
        GoAktivierenDeaktivieren(plusboxenGo, false);
        // Runs before GehaeuseOpaq, which hides boxes 2, 3 and 5, so box 0 stays the only visible
        // box at start.
        plusboxenGo[0].SetActive(true);

        GehaeuseOpaq();

        handWindradGo.SetActive(true);
        handGehaeuseGo.SetActive(false);

        LampeDefault();
    }

    void Update()
    {
        if (CheckAllPlusboxenClicked(plusboxenGo) && plusboxClickAlleBool == false && kontrollObjektTimelinePlusboxenStart.activeInHierarchy == true)
        {
            //Timeline Beginnt
            
            Invoke("AllePlusboxenWurdenAngeklickt", 10f);
            plusboxClickAlleBool = true;
        }


        //Wenn Objekt animator aktiv
        if(animator.gameObject.activeInHierarchy == true) {

            // Each check fires only when the state differs from the stored status, and the return
            // ends the frame after a change. Example: entering K1_05_Generator_startet with status
            // 0 sets it to 1 and starts the lamp once, and later frames in that state skip this
            // branch.
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("K1_05_Generator_startet") == true && windradBewegungStatus != 1) {
                windradBewegungStatus = 1;
                LampeAn();
                return;
            }
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("K1_05_Generator_Bewegung_konstant") == true && windradBewegungStatus != 2) {
                windradBewegungStatus = 2;
                colliderHaendeWindrad.SetActive(true);
                return;
            }
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("K1_05_Generator_bremst") == true && windradBewegungStatus != 3) {
                windradBewegungStatus = 3;
                LampeAus();
                return;
            }
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") == true && windradBewegungStatus != 0) {
                windradBewegungStatus = 0;
                colliderHaendeWindrad.SetActive(true);
            }
            
            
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
    /// Runs once and reveals boxes 1, 4 and 6 and the housing hand on the first click only.
    /// </summary>
    public void PlusboxClick1()
    {
        if (plusbox1Geklickt == false)
        {
            plusboxenGo[1].SetActive(true);
            plusboxenGo[4].SetActive(true);
            plusboxenGo[6].SetActive(true);

            handGehaeuseGo.SetActive(true);

            plusbox1Geklickt = true;
        }
    }

    void LampeAn()
    {
        lampeGo.SetActive(true);
        // Stopping a running fade-out keeps two coroutines from changing the intensity at the same
        // time.
        if (lampeAusCoroutine != null) { StopCoroutine(lampeAusCoroutine); lampeAusCoroutine = null; }
        lampeAnCoroutine = StartCoroutine(CoroutineLampeAn());
    }

    public IEnumerator CoroutineLampeAn()
    {
        // After a 2 s wait, intensity grows by 0.0075 per second until it reaches 0.05, which
        // takes about 6.7 s from zero; emission turns on once it passes 0.01.
        yield return new WaitForSeconds(2f);

        while(lampeLight.intensity < 0.05f) {
            lampeLight.intensity += Time.deltaTime * 0.0075f;
            if(lampeLight.intensity > 0.01f && lampeEmissionAktiv == false) {
                lampeMaterial.EnableKeyword("_EMISSION");
                lampeEmissionAktiv = true;
            }
            yield return null;
        }
        
        yield return new WaitForSeconds(0.02f);
    }

    void LampeAus()
    {
        if (lampeAnCoroutine != null) { StopCoroutine(lampeAnCoroutine); lampeAnCoroutine = null; }
        lampeAusCoroutine = StartCoroutine(CoroutineLampeAus());
    }

    public IEnumerator CoroutineLampeAus()
    {
        // Intensity falls by 0.017 per second, so from 0.05 it takes about 2.9 s. Emission goes
        // off below 0.02, and the lamp object is hidden only after the loop ends.
        while(lampeLight.intensity > 0f) {
            lampeLight.intensity -= Time.deltaTime * 0.017f;
            if(lampeLight.intensity < 0.02f && lampeEmissionAktiv == true) {
                lampeMaterial.DisableKeyword("_EMISSION");
                lampeEmissionAktiv = false;
            }
            yield return null;
        }
        
        yield return new WaitForSeconds(0.02f);

        lampeGo.SetActive(false);
    }

    void LampeDefault()
    {
        lampeGo.SetActive(false);
        lampeLight.intensity = 0f;
    }


    public void WindradBewegen()
    {
        if (windRadInBewegung == false) { WindradStarten(); }
        else { WindradStoppen(); }
    }

    void WindradStarten()
    {
        // Start is accepted only while idle (status 0). The hand collider stays hidden until
        // Update sees constant motion or idle again.
        if (windradBewegungStatus == 0) 
        {
            animator.SetTrigger("Generator_start");
            windRadInBewegung = true;
            colliderHaendeWindrad.SetActive(false);
        }
    }

    void WindradStoppen()
    {
        // Stop is accepted only in constant motion (status 2); during start-up or braking the
        // click is ignored and windRadInBewegung keeps its value.
        if (windradBewegungStatus == 2) 
        {
            animator.SetTrigger("Generator_stop");
            windRadInBewegung = false;
            colliderHaendeWindrad.SetActive(false);
        }
    }

    public void GehaeuseClick()
    {
        // The flag is reversed relative to its name: the opaque housing sets it true, so the next
        // click makes the housing transparent.
        if (gehaeusetranparent == false) { GehaeuseOpaq(); }
        else { GehaeuseTranparent(); }
    }

    void GehaeuseOpaq()
    {
        MaterialImGoAendernOpaq(gehaeuseGo, gehaeuseMaterialOpaq);

        plusboxenGo[2].SetActive(false);
        plusboxenGo[3].SetActive(false);
        plusboxenGo[5].SetActive(false);

        gehaeusetranparent = true;
    }

    void GehaeuseTranparent()
    {
        MaterialImGoAendernTransparent(gehaeuseGo, gehaeuseMaterialTrans, 0.2f);
        
        plusboxenGo[2].SetActive(true);
        plusboxenGo[3].SetActive(true);
        plusboxenGo[5].SetActive(true);
        
        gehaeusetranparent = false;
    }


    /// <summary>
    /// Takes one material per renderer slot from neueMaterials, which needs at least that many
    /// entries, and writes alphaWert into the colour of those referenced materials. Example:
    /// alphaWert 0.2 on two slots gives both colours alpha 0.2.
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
    /// Uses the same slot mapping as the transparent variant without changing colours.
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
