/*
 * Shows one of two dialog boxes based on the stored "playerAbo" value: the continue box when it is
 * above zero, otherwise the subscription box, whose shop action opens the shop through the first
 * MainCanvasManager found.
 */
using UnityEngine;

public class AboDialogbox : MonoBehaviour
{
    [Header("Dialogboxen mit und ohne")]
    public GameObject dialogboxAbo;

    public GameObject dialogboxWeiterZuLevel2;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("playerAbo") > 0)
        {
            dialogboxWeiterZuLevel2.SetActive(true);
            dialogboxAbo.SetActive(false);
        }
        else
        {
            dialogboxWeiterZuLevel2.SetActive(false);
            dialogboxAbo.SetActive(true);
        }
    }


    public void ShopOeffnen()
    {
        FindObjectOfType<MainCanvasManager>().ShopButtonClicked();
    }

    /// <summary>
    /// This only switches toward the continue box, so with no positive "playerAbo" both boxes stay
    /// as they are.
    /// </summary>
    public void WechselnVonAboZuWeiter()
    {
        if (PlayerPrefs.GetInt("playerAbo") > 0)
        {
            dialogboxWeiterZuLevel2.SetActive(true);
            dialogboxAbo.SetActive(false);
        }
    }
}
