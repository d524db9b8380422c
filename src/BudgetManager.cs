/*
 * Shows an award with a localized title and a date. On start it looks up a stored result for uuid
 * through MainCanvasManager. If there is none, it saves one and shows the current date and time.
 * If there is one, it either hides the first child, when nichtMehrAnzeigen is set, or shows the
 * stored creation date. The title arrives later from the localization table named by
 * LanguageManager.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Tables;

/// <summary>
/// Serializable entry for the budgets array, editable in the Inspector, with a size that defaults
/// to 500 by 500.
/// </summary>
[Serializable]
public class Budget
{
    public string name;
    public GameObject gameObject;

    public bool active;
    public float width = 500;
    public float height = 500;
}
public class BudgetManager : MonoBehaviour
{
    [Header("UUID der Auszeichnung")]
    public string uuid;

    [Header("Titel der Auszeichnung")]
    public string titelAuszeichnung;

    [Header("Titel Text")]
    public TextMeshProUGUI titelText;

    [Header("Datum")]
    public TextMeshProUGUI datumText;

    [Header("Player Data")]
    public PlayerData playerData;

    [Header("Wenn schon einmal angeklickt wurde, soll es nicht mehr angezeigt werden")]
    public bool nichtMehrAnzeigen;

    public Budget[] budgets;
    GameObject activeGameObjectAuszeichnung;

    string datumAuszeichnung;
    private MainCanvasManager mainCanvasManager;
    private LanguageManager languageManager;

    void Start()
    {
        languageManager = FindFirstObjectByType<LanguageManager>();
        // Default text joins the current date ("dd.MM.yyyy") and time ("HH:mm") with a line break.
        // It stays in use when no stored date can be split out.
        datumAuszeichnung = VelreniaHelpers.NummerRichtigAnzeigen(VelreniaHelpers.CovertDateLanguage(DateTime.Now.ToString("dd.MM.yyyy")) + "<br>" + VelreniaHelpers.CovertTimeLanguage(DateTime.Now.ToString("HH:mm")));

        mainCanvasManager = FindObjectOfType<MainCanvasManager>();

        if (mainCanvasManager)
        {
            ResultsDB result = mainCanvasManager.ResultSuchenByIndividualTypeId(uuid);

            if (result == null)
            {
                // Saving a result for this uuid here makes later starts take the else branch and
                // reuse its creation date.
                mainCanvasManager.ResultSpeichern(0, true, 2, uuid,titelAuszeichnung, 0, 0, "", "", "", false, "");
            }
            else
            {

                if (nichtMehrAnzeigen)
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    // Returning here also skips the title and date assignments below.
                    return;
                } 
                
                // A created_at value with a date part and a time part separated by one space
                // yields two entries; a value without a space leaves the current-time text in
                // place.
                string[] splitDatum = result.created_at.Split(char.Parse(" "));
                if (splitDatum.Length > 1)
                {
                    datumAuszeichnung = VelreniaHelpers.NummerRichtigAnzeigen(VelreniaHelpers.CovertDateLanguage(splitDatum[0]) + "<br>" + VelreniaHelpers.CovertTimeLanguage(splitDatum[1]));
                }
            }

        }


        // The lookup is asynchronous, so the title is set in the callback after the date text
        // below has already been assigned.
        UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, titelAuszeichnung).Completed += (result) =>
        {
            titelText.text = result.Result;
            
        };

        datumText.text = datumAuszeichnung;
    }
}
