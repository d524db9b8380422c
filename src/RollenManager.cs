/*
 * Sets up the scene by role. A playerData.hierarchId above 190 shows the lecturer objects and
 * hides the participant objects; any lower value does the reverse. For lecturers, the dialog-box
 * and plus-box groups are restored from flags in PlayerData, and two buttons toggle them. The
 * buttons write the flags back, so the choice is applied again on the next Awake. Play, pause and
 * back buttons forward to GameManagerModuleExtended, and Update switches play/pause visibility
 * from its timelineInBewegung flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollenManager : MonoBehaviour
{
    [Header("Player Data")]
    public PlayerData playerData;

    [Header("Game Manager Modul Extended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Objekte Teilnehmer aktivieren")]
    public GameObject[] teilnehmerObjekteAktivieren;

    [Header("Objekte Dozent aktivieren")]
    public GameObject[] dozentObjekteAktivieren;

    [Header("Objekte Dozent Dialogboxen aktivieren/deaktivieren")]
    public GameObject[] dozentDialogboxenObjekteAktivieren;

    [Header("Objekte Dozent Plusboxen aktivieren/deaktivieren")]
    public GameObject[] dozentPlusboxenObjekteAktivieren;

    [Header("Aufklpapp-Menu")]
    public GameObject activeDeactiveContainerMenu;

    [Header("Deaktivieren/Aktiveren alle Dialogboxen Button")]
    public Button switchViewDialogboxenButton;
    public ItemActiveDeactive itemActivateDeactivateDialogboxen;

    public Button switchViewPlusboxenButton;
    public ItemActiveDeactive itemActivateDeactivatePlusboxen;

    [Header("Buttons Play, Pause und Zurück")]
    public Button playButton;
    public Button pauseButton;
    public Button zuruckButton;

    private void Awake()
    {
        // Strict comparison: 191 counts as lecturer, 190 as participant.
        if (playerData.hierarchId > 190)
        {
            AktivierenDeaktivierenObjekte(dozentObjekteAktivieren, true);
            AktivierenDeaktivierenObjekte(teilnehmerObjekteAktivieren, false);
            // The fold-out menu starts closed for lecturers; for participants it keeps its scene
            // state.
            activeDeactiveContainerMenu.SetActive(false);

            // The flag stores "deactivated", so false means the group is shown and its item is
            // marked active.
            if (!playerData.dozentDialogboxenDeaktiviert)
            {
                AktivierenDeaktivierenObjekte(dozentDialogboxenObjekteAktivieren, true);
                itemActivateDeactivateDialogboxen.Activate();
            }
            else
            {
                AktivierenDeaktivierenObjekte(dozentDialogboxenObjekteAktivieren, false);
                itemActivateDeactivateDialogboxen.Deactivate();
            }

            if (!playerData.dozentPlusboxenDeaktiviert)
            {
                AktivierenDeaktivierenObjekte(dozentPlusboxenObjekteAktivieren, true);
                itemActivateDeactivatePlusboxen.Activate();
            }
            else
            {
                AktivierenDeaktivierenObjekte(dozentPlusboxenObjekteAktivieren, false);
                itemActivateDeactivatePlusboxen.Deactivate();
            }
        }
        else
        {
            AktivierenDeaktivierenObjekte(teilnehmerObjekteAktivieren, true);
            AktivierenDeaktivierenObjekte(dozentObjekteAktivieren, false);
        }
    }

    void Start()
    {
        // Wired in Start, after Awake has applied the saved state the toggles invert.
        switchViewDialogboxenButton.onClick.AddListener(() => DialogboxenAktivierenDeaktivieren());
        switchViewPlusboxenButton.onClick.AddListener(() => PlusboxenAktivierenDeaktivieren());

        playButton.onClick.AddListener(() => PlayButton());
        pauseButton.onClick.AddListener(() => PauseButton());
        zuruckButton.onClick.AddListener(() => ZuruckButton());
    }
    private void Update()
    {
        // Polled each frame: play shows only while the timeline is stopped, pause only while it
        // moves, and back always.
        if (gameManagerModuleExtended.timelineInBewegung)
        {
            playButton.gameObject.SetActive(false);
            pauseButton.gameObject.SetActive(true);
            zuruckButton.gameObject.SetActive(true);
        }
        else
        {
            playButton.gameObject.SetActive(true);
            pauseButton.gameObject.SetActive(false);
            zuruckButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gives every object in the array the same active state; an empty array changes nothing.
    /// </summary>
    private void AktivierenDeaktivierenObjekte(GameObject[] gameObjects, bool aktivieren)
    {
        foreach (GameObject gameObj in gameObjects)
        {

            gameObj.SetActive(aktivieren);
        }
    }
    public void ActiveateDeactivateContainerMenu()
    {
        // Uses activeInHierarchy, so with an inactive parent this reads false and the menu's own
        // flag is set to active.
        if (activeDeactiveContainerMenu.activeInHierarchy)
        {
            activeDeactiveContainerMenu.SetActive(false);
        }
        else
        {
            activeDeactiveContainerMenu.SetActive(true);
        }
    }
    private void DialogboxenAktivierenDeaktivieren()
    {
        // Inverts the current flag, updates objects and item, and stores the new state for the
        // next scene load.
        if (playerData.dozentDialogboxenDeaktiviert)
        {
            AktivierenDeaktivierenObjekte(dozentDialogboxenObjekteAktivieren, true);
            itemActivateDeactivateDialogboxen.Activate();
            playerData.dozentDialogboxenDeaktiviert = false;
        }
        else
        {
            AktivierenDeaktivierenObjekte(dozentDialogboxenObjekteAktivieren, false);
            itemActivateDeactivateDialogboxen.Deactivate();
            playerData.dozentDialogboxenDeaktiviert = true;
        }
    }
    private void PlusboxenAktivierenDeaktivieren()
    {
        if (playerData.dozentPlusboxenDeaktiviert)
        {
            AktivierenDeaktivierenObjekte(dozentPlusboxenObjekteAktivieren, true);
            itemActivateDeactivatePlusboxen.Activate();
            playerData.dozentPlusboxenDeaktiviert = false;
        }
        else
        {
            AktivierenDeaktivierenObjekte(dozentPlusboxenObjekteAktivieren, false);
            itemActivateDeactivatePlusboxen.Deactivate();
            playerData.dozentPlusboxenDeaktiviert = true;
        }
    }
    private void PlayButton()
    {
        gameManagerModuleExtended.V_StartTimeline();
    }
    private void PauseButton()
    {
        gameManagerModuleExtended.V_PauseTimeline();
    }
    private void ZuruckButton()
    {
        gameManagerModuleExtended.V_SpringEinenMarkerZurueckTimeline(0);
    }
}
