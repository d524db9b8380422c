/*
 * Fills the title, description and price labels with the store's localized product metadata,
 * skipping any label that is not assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPButtonView : MonoBehaviour
{

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text beschreibung;

    [SerializeField]
    private Text price;

    public void OnProductFetched(Product product)
    {
        if (title != null)
        {
            title.text = product.metadata.localizedTitle;
        }

        if (price != null)
        {


            price.text = product.metadata.localizedPriceString;
        }

        if (beschreibung != null)
        {

            beschreibung.text = product.metadata.localizedDescription;
        }
    }


}
