/*
 * Shows the instructor's open help requests from the shared help data as a list of message items,
 * opens a detail popup for one request and marks a request as solved. Each rebuild clears the
 * container and instantiates one item per unsolved entry, or a placeholder when none is open. It
 * also sets the red badge on DozentenManager to the number of open items. Marking a request solved
 * here changes only the local entry; DozentenManager sends it with its next periodic update,
 * because it copies geloest into the request.
 */
using UnityEngine;
using TMPro;

public class HelpManager : MonoBehaviour
{
    [Header("Help Data")]
    public HelpData helpData;

    [Header("DozentManager")]
    public DozentenManager dozentenManager;

    [Header("Hilfe-Nachrichten Prefab")]
    public GameObject hilfeNachrichtenPrefab;
    public GameObject hilfeNachrichtenContainerGO;

    [Header("Hilfe Prefab - Keine Hilfe vorhanaden.")]
    public GameObject keineHilfePrefab;

    [Header("Popup GameObject")]
    public GameObject popupGO;

    private void Awake()
    {
        popupGO.SetActive(false);
    }

    public void HilfeMessagesAufbauen()
    {
        if (hilfeNachrichtenContainerGO.transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every old item is removed.
            for (int i = 0; i < hilfeNachrichtenContainerGO.transform.childCount; i++)
            {
                Destroy(hilfeNachrichtenContainerGO.transform.GetChild(i).gameObject);
            }
        }

        int hilfeIds = 0;
        foreach (Help help in helpData.help)
        {
            // Only entries with geloest 0 are listed; solved ones stay in the data but are not
            // drawn.
            if(help.geloest == 0)
            {
                // The prefab's HilfeNachricht is filled in before Instantiate so that the new copy
                // carries this entry's values.
                hilfeNachrichtenPrefab.name = help.last_name;

                HilfeNachricht hilfeNachricht = hilfeNachrichtenPrefab.GetComponentInChildren<HilfeNachricht>();

                hilfeNachricht.help_id = help.help_id;
                hilfeNachricht.priority = help.priority;
                hilfeNachricht.nameUser = help.first_name + " " + help.last_name;
                hilfeNachricht.markerPosition = dozentenManager.AktuellenStandort(help.pos_marker);
                hilfeNachricht.help_datum = DateTool.DateConvertEnglishToGerman(help.created) + " Uhr";
                if (help.nachricht != "")
                {
                    hilfeNachricht.help_nachricht = help.nachricht;
                }
                else
                {
                    hilfeNachricht.help_nachricht = "Keine Nachricht";
                }

                Instantiate(hilfeNachrichtenPrefab, hilfeNachrichtenContainerGO.transform.position, hilfeNachrichtenContainerGO.transform.rotation, hilfeNachrichtenContainerGO.transform);

                hilfeIds = hilfeIds + 1;
            }
        }

        // The placeholder appears only when no unsolved entry was drawn, including when the help
        // list is empty.
        if(hilfeIds == 0)
        {
            Instantiate(keineHilfePrefab, hilfeNachrichtenContainerGO.transform.position, hilfeNachrichtenContainerGO.transform.rotation, hilfeNachrichtenContainerGO.transform);
        }

        if (hilfeIds > 0)
        {
            dozentenManager.helpRoterPunktGo.GetComponentInChildren<TextMeshProUGUI>().text = hilfeIds.ToString();
        }
        else
        {
            // The true argument finds the text even if the badge is already inactive; the badge is
            // then hidden.
            dozentenManager.helpRoterPunktGo.GetComponentInChildren<TextMeshProUGUI>(true).text = "0";
            dozentenManager.helpRoterPunktGo.SetActive(false);
        }


        
    }

    public void PopupOeffnen(string help_id)
    {
        // An unknown id leaves the popup closed and unchanged.
        Help help = helpData.help.Find(eintrag => eintrag.help_id == help_id);

        if (help == null)
        {
            return;
        }

        PopupHilfe popupHilfe = popupGO.GetComponent<PopupHilfe>();

        popupHilfe.help_id = help.help_id;
        popupHilfe.priority = help.priority;

        popupHilfe.textNameUser.text = help.first_name + " " + help.last_name + " braucht Ihre Hilfe";
        popupHilfe.textMarkerPosition.text = dozentenManager.AktuellenStandort(help.pos_marker);
        popupHilfe.textHelpDatum.text = DateTool.DateConvertEnglishToGerman(help.created) + " Uhr";

        if (help.nachricht != "")
        {
            popupHilfe.textHelpNachricht.text = help.nachricht;
        }
        else
        {
            popupHilfe.textHelpNachricht.text = "Keine Nachricht";
        }

        popupGO.SetActive(true);
    }

    public void HilfeErledigt(string help_id)
    {
        Help help = helpData.help.Find(eintrag => eintrag.help_id == help_id);

        if(help == null)
        {
            return;
        }
        // Changes only the local entry; the next UpdateDozentInfo poll sends the flag to the
        // server.
        help.geloest = 1;

        HilfeMessagesAufbauen();

        popupGO.SetActive(false);
    }
    
    public void AlleDatenLeeren()
    {
        if (hilfeNachrichtenContainerGO.transform.childCount > 0)
        {
            for (int i = 0; i < hilfeNachrichtenContainerGO.transform.childCount; i++)
            {
                Destroy(hilfeNachrichtenContainerGO.transform.GetChild(i).gameObject);
            }
        }
    }
}
