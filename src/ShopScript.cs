/*
 * Handles in-app subscription purchases. The purchase callbacks map the bought product id to a
 * month count (12, 6 or 1), stored in PlayerPrefs under "playerAbo", and show the subscription
 * overview through ShopManager. CheckAbo reads a product's receipt from the store controller; for
 * an active subscription it stores the expiry date and month count. The failure callbacks log the
 * reason and put a German retry message into ShopManager's error text. These callbacks use the
 * ShopManager found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using UnityEngine.Networking;


public class ShopScript : MonoBehaviour
{
    /// <summary>
    /// Read by CheckAbo, which needs it to hold an initialized store controller before it runs.
    /// </summary>
    IStoreController m_StoreContoller;

    /// <summary>
    /// Set only when CheckAbo finds an active subscription.
    /// </summary>
    private bool gueltigesAboGefunden;

    public Abo1Jahr abo1Jahr;
    public Abo6Monate abo6Monate;
    public Abo1Monat abo1Monat;

    private ShopManager shopManager;

    // Start is called before the first frame update
    void Start()
    {
        shopManager = FindAnyObjectByType<ShopManager>();
    }

    /// <summary>
    /// Coroutine that reports reachability through the callback: any request error passes false,
    /// otherwise true.
    /// </summary>
    IEnumerator CheckInternetConnection(Action<bool> action)
    {
        UnityWebRequest request = new UnityWebRequest("https://www.google.com");
        yield return request.SendWebRequest();
        if (request.error != null)
        {
            Debug.Log("Error");
            action(false);
        }
        else
        {
            Debug.Log("Success");
            action(true);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
    {
        var purchasedProduct = purchaseEvent.purchasedProduct;
        print("Kauf erfolgreich " + purchasedProduct.definition.id);
        print("playerAbo " + PlayerPrefs.GetInt("playerAbo"));
        // The overview is shown before the new value is stored, and only when no subscription was
        // recorded yet. A product id matching none of the three leaves "playerAbo" unchanged.
        if(PlayerPrefs.GetInt("playerAbo") == 0)
        {
            shopManager.AboUebersichtAnzeigen();
        }
        if (purchasedProduct.definition.id == abo1Jahr.Id)
        {
            PlayerPrefs.SetInt("playerAbo", 12);
        }
        else if (purchasedProduct.definition.id == abo6Monate.Id)
        {
            PlayerPrefs.SetInt("playerAbo", 6);
        }
        else if (purchasedProduct.definition.id == abo1Monat.Id)
        {
            PlayerPrefs.SetInt("playerAbo", 1);

        }

        // Complete tells Unity IAP the purchase is fully handled, so it is not kept as pending.
        return PurchaseProcessingResult.Complete;
    }
    public void OnTransactionsRestored(bool success, string error)
    {
        Debug.Log($"TransactionsRestored: {success} {error}");
    }


    /// <summary>
    /// Stores the same month counts as ProcessPurchase, but always shows the overview afterwards.
    /// </summary>
    public void OnPurchaseComplete(Product product)
    {
        Debug.Log("OnPurchaseComplete  aufgerufen");
        if (product.definition.id == abo1Monat.Id)
        {
            PlayerPrefs.SetInt("playerAbo", 1);
        }
        else if (product.definition.id == abo6Monate.Id)
        {
            PlayerPrefs.SetInt("playerAbo", 6);
        }
        else if (product.definition.id == abo1Jahr.Id)
        {
            PlayerPrefs.SetInt("playerAbo", 12);
        }
        shopManager.AboUebersichtAnzeigen();
    }



    private void CheckAbo(string id)
    {
        Product sub = m_StoreContoller.products.WithID(id);
        if (sub != null)
        {
            try
            {
                if (sub.hasReceipt)
                {
                    // Passing null as the second argument supplies no introductory-price data.
                    SubscriptionManager sm = new SubscriptionManager(sub, null); // we get google/amazon subscription manager object to process the purchase.
                    SubscriptionInfo info = sm.getSubscriptionInfo();
                    Result isSubscribed = info.isSubscribed();
                    if (isSubscribed == Result.True)
                    {
                        print("Wir sind abboniert");
                        print("Abo gültig bis " + info.getExpireDate());
                        gueltigesAboGefunden = true;
                        // The expiry DateTime is stored through ToString, so its text format
                        // follows the current culture.
                        PlayerPrefs.SetString("playerAboLaeuftAusAm", info.getExpireDate().ToString());


                        if (id == abo1Jahr.Id)
                        {
                            PlayerPrefs.SetInt("playerAbo", 12);
                        }
                        else if (id == abo6Monate.Id)
                        {
                            PlayerPrefs.SetInt("playerAbo", 6);
                        }
                        else if (id == abo1Monat.Id)
                        {
                            PlayerPrefs.SetInt("playerAbo", 1);
                        }
                    }
                }
                else
                {
                    print("Keine Abo für dieses Produkt");
                }
            }
            catch (Exception)
            {
                // Any exception from reading the receipt ends here, and PlayerPrefs keeps its
                // previous values.
                print("It only work for Google store, app store, amazon store, you are using fake store!!");
            }           
        }
        else
        {
            print("product not found !!");
        }


    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        print("failed" + error.ToString());
        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";
    }

    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        print("initialize failed" + error.ToString() + message);
        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        print("purchase failed" + failureReason.ToString());
        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription)
    {       
        print("purchase failed" + failureDescription);
        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";
    }


}
