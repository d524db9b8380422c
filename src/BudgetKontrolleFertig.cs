/*
 * On enable, hides both objects. It then shows budgetGo when the points reached at quizMarkerId
 * are at least that marker's maximum, and dialogboxGo otherwise. Both scores come from
 * MainCanvasManager.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UIElements;

//Wurde die Anzahl Punkte erreicht wird als ergebnis screen angezeigt ansonsten schliesst sich die "Zu niedrig" Dialogbox
public class BudgetKontrolleFertig : MonoBehaviour
{
    GameManagerModuleExtended gameManagerModuleExtended;
    MainCanvasManager mainCanvasManager;

    public string quizMarkerId;
    public GameObject budgetGo;
    public GameObject dialogboxGo;
    
    void OnEnable()
    {
        gameManagerModuleExtended = FindFirstObjectByType<GameManagerModuleExtended>();
        mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();

        budgetGo.SetActive(false);
        dialogboxGo.SetActive(false);

        var anzahlPunkteDasMax = mainCanvasManager.ResultAnzahlPunkteAnDiesenMarker(quizMarkerId);
        var maxPunkte = mainCanvasManager.MarkerMaxPunkte(quizMarkerId);
        // Example: 8 of 8 points shows budgetGo, and 7 of 8 shows dialogboxGo.
        if(anzahlPunkteDasMax >= maxPunkte)
        {
            budgetGo.SetActive(true);
        }
        else
        {
            dialogboxGo.SetActive(true);
        }
    }
}
