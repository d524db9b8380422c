/*
 * Handles Unity In-App Purchasing for three subscription plans and records which plan is active in
 * PlayerPrefs under "playerAbo" as the number of months (1, 6 or 12). Start finds the ShopManager
 * and starts store initialization; OnInitialized, OnRestore and ProcessPurchase all run the same
 * pass over the three plans through KontrolleAbo. When initialization or restore finds no active
 * plan and the device is online, the stored entitlement is cleared and an expiry popup is shown.
 * Buttons call the three buy methods and the restore method, which show the ShopManager preloader
 * until a store callback hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Tables;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.Localization.Settings;

public class AboManagerAbo : MonoBehaviour, IDetailedStoreListener
{

    string abo1Monat = "com.velrenia.kfzmechatronik.aboeinmonat";
    string abo6Monate = "com.velrenia.kfzmechatronik.abosechsmonat";
    string abo1jahr = "com.velrenia.kfzmechatronik.aboeinjahr";


    IStoreController m_StoreController;          // The Unity Purchasing system.
    IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// Set to true by KontrolleAbo for any active plan; OnInitialized and OnRestore reset it before
    /// their passes and read it afterwards.
    /// </summary>
    bool gueltigesAboGefunden;
    ShopManager shopManager;


    // Start is called before the first frame update
    void Start()
    {
        shopManager = FindAnyObjectByType<ShopManager>();
        // The ShopManager must be in the scene, since every callback uses its preloader and error
        // text.
        InitializePurchasing();
    }

    private void InitializePurchasing()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(abo1Monat, ProductType.Subscription);
        builder.AddProduct(abo6Monate, ProductType.Subscription);
        builder.AddProduct(abo1jahr, ProductType.Subscription);

        // Asynchronous: m_StoreController is null until OnInitialized, so the buy methods depend
        // on initialization having succeeded.
        UnityPurchasing.Initialize(this, builder);
    }

    // IStoreListener (IDetailedStoreListener) implementations below
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("In-App Purchasing successfully initialized");
        m_StoreController = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        gueltigesAboGefunden = false;

        KontrolleAbo(abo1Monat);
        KontrolleAbo(abo6Monate);
        KontrolleAbo(abo1jahr);

        if (!gueltigesAboGefunden)
        {
            GueltigkeitAboNichtGefunden();
        }
    }

    private void GueltigkeitAboNichtGefunden()
    {
        StartCoroutine(CheckInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                // With no "code" (empty string, length 0) and a stored plan such as 6, the plan
                // keys are deleted and the expiry popup is shown; when offline nothing is changed.
                if (PlayerPrefs.GetString("code").Length < 2 && PlayerPrefs.GetInt("playerAbo") > 0)
                {
                    shopManager.popupPreloader.SetActive(false);

                    Debug.Log("Abos ausgelaufen");

                    PlayerPrefs.DeleteKey("playerAbo");
                    PlayerPrefs.DeleteKey("playerAboLaeuftAusAm");
                    PlayerPrefs.DeleteKey("aboUebersichtGezeigt");
                    shopManager.AnzeigenPopupLizenzAusgelaufen();

                }
            }
        }));
    }



    IEnumerator CheckInternetConnection(Action<bool> action)
    {
        // Any request error, whether from no network or an error status, counts as offline.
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

    public void AboKaufen1Monat()
    {
        shopManager.popupPreloader.SetActive(true);
        m_StoreController.InitiatePurchase(abo1Monat);
    }

    public void AboKaufen6Monate()
    {
        shopManager.popupPreloader.SetActive(true);
        m_StoreController.InitiatePurchase(abo6Monate);
    }

    public void AboKaufen1Jahr()
    {
        shopManager.popupPreloader.SetActive(true);
        m_StoreController.InitiatePurchase(abo1jahr);
    }

    public void AboWiederherstellen()
    {
        shopManager.popupPreloader.SetActive(true);
        // OnRestore receives the outcome and hides the preloader on both paths.
        m_AppleExtensions.RestoreTransactions(OnRestore);
    }

    void OnRestore(bool success, string error)
    {
        if (success)
        {
            gueltigesAboGefunden = false;

            KontrolleAbo(abo1Monat);
            KontrolleAbo(abo6Monate);
            KontrolleAbo(abo1jahr);

            if (!gueltigesAboGefunden)
            {
                // Unlike the other manager's messages, this text is set directly and is not looked
                // up in a string table.
                shopManager.errorText.text = "Wiederherstellung fehlgeschlagen.";
                GueltigkeitAboNichtGefunden();
            }
            else
            {
                PlayerPrefs.SetInt("aboUebersichtGezeigt", 1);
                shopManager.AboUebersichtAnzeigen();
            }
        }
        else
        {
            Debug.Log("Restore Failed with error: " + error);
            shopManager.errorText.text = "Wiederherstellung fehlgeschlagen.";
        }

        shopManager.popupPreloader.SetActive(false);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product purchasedProduct = args.purchasedProduct;

        Debug.Log("Purchase Complete - Product: " + purchasedProduct.definition.id);

        // The stored plan is worked out from the receipts of all three plans, not from the bought
        // product ID.
        KontrolleAbo(abo1Monat);
        KontrolleAbo(abo6Monate);
        KontrolleAbo(abo1jahr);

        shopManager.popupPreloader.SetActive(false);

        // A missing key reads as 0, so the overview opens automatically only after the first
        // purchase.
        if (PlayerPrefs.GetInt("aboUebersichtGezeigt") == 0)
        {
            PlayerPrefs.SetInt("aboUebersichtGezeigt", 1);
            shopManager.AboUebersichtAnzeigen();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        shopManager.popupPreloader.SetActive(false);

        OnInitializeFailed(error, null);
    }

    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        shopManager.popupPreloader.SetActive(false);

        // Both overloads hide the preloader and show this message; the reason is only logged.
        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";

        var errorMessage = $"Purchasing failed to initialize. Reason: {error}.";

        if (message != null)
        {
            errorMessage += $" More details: {message}";
        }

        Debug.Log(errorMessage);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        shopManager.popupPreloader.SetActive(false);

        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";

        Debug.Log($"Purchase failed - Product: '{product.definition.id}', PurchaseFailureReason: {failureReason}");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription)
    {
        shopManager.popupPreloader.SetActive(false);

        shopManager.errorText.text = "Es ist etwas schiefgelaufen. Versuche es erneut.";

        Debug.Log($"Purchase failed - Product: '{product.definition.id}'," + $" Purchase failure reason: {failureDescription.reason}," + $" Purchase failure details: {failureDescription.message}");
    }


    bool IsSubscribedTo(Product subscription)
    {
        //The product is a subscription if receipt != null
        if (subscription.receipt == null)
        {
            return false;
        }

        var subscriptionManager = new SubscriptionManager(subscription, null);

        var info = subscriptionManager.getSubscriptionInfo();

        return info.isSubscribed() == Result.True;
    }







    private void KontrolleAbo(string abo)
    {
        Product product = m_StoreController.products.WithID(abo);

        // If the product's receipt is not null then check if subscribed.
        try
        {
            if (IsSubscribedTo(product))
            {
                gueltigesAboGefunden = true;

                // The checks run monthly, six-month, yearly, so when two plans are active the
                // later one wins: monthly and yearly together leave "playerAbo" at 12.
                if (abo == abo1Monat)
                {
                    PlayerPrefs.SetInt("playerAbo", 1);

                }

                if (abo == abo6Monate)
                {
                    PlayerPrefs.SetInt("playerAbo", 6);

                }

                if (abo == abo1jahr)
                {
                    PlayerPrefs.SetInt("playerAbo", 12);

                }
            }
        }
        catch (StoreSubscriptionInfoNotSupportedException)
        {
            // The flag is left unchanged for stores without subscription info; only the receipt's
            // "Store" entry is printed.
            var receipt = (Dictionary<string, object>)MiniJson.JsonDecode(product.receipt);

            var store = receipt["Store"];

            print(
                "Couldn't retrieve subscription information because your current store is not supported.\n" +
                $"Your store: \"{store}\"\n\n" +
                "You must use the App Store, Google Play Store or Amazon Store " +
                "to be able to retrieve subscription information.\n\n" +
                "For more information, see README.md"
                );
        }
    }

}
