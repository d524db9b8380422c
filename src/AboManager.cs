/*
 * Connects the shop to Unity In-App Purchasing for one permanent licence and three subscriptions,
 * and keeps the player's entitlement in PlayerPrefs. Start finds the ShopManager and
 * LanguageManager and begins store initialization; once the store is ready, and again after a
 * successful restore, every receipt is checked and "playerAbo" is set to 12 for any valid one. If
 * nothing valid is found and the device is online, the stored entitlement is cleared and an expiry
 * popup is shown. A purchase sets "playerAbo" and shows the subscription overview, and on first
 * display posts a licence receipt to the server. Errors appear as localized text on the
 * ShopManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Tables;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.Localization.Settings;
using TMPro;

public class AboManager : MonoBehaviour, IDetailedStoreListener
{
    /// <summary>
    /// Public, so Unity serializes it and a value set in the Inspector replaces this initializer;
    /// every comparison below uses the serialized value.
    /// </summary>
    public string dauerlizenzProductId = "com.velrenia.kfzmechatronik.kaufdauerlizenz";
    string abo1Monat = "com.velrenia.kfzmechatronik.aboeinmonat";
    string abo6Monate = "com.velrenia.kfzmechatronik.abosechsmonat";
    string abo1jahr = "com.velrenia.kfzmechatronik.aboeinjahr";


    IStoreController m_StoreController;          // The Unity Purchasing system.
    IAppleExtensions m_AppleExtensions;
    ShopManager shopManager;
    /// <summary>
    /// Shared result of one checking pass: reset to false before the checks, set to true by any
    /// check that finds a valid receipt, then read once the last check has run.
    /// </summary>
    bool gueltigesKaufGefunden;
    LanguageManager languageManager;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups must find an object in the scene, because every store callback reaches into
        // shopManager and the localized messages read languageManager.tableNameInterface.
        shopManager = FindAnyObjectByType<ShopManager>();
        languageManager = FindFirstObjectByType<LanguageManager>();
        InitializePurchasing();
    }

    private void InitializePurchasing()
    {
        // The licence is registered as NonConsumable and the three plans as Subscription, so the
        // store keeps their receipts; the receipt checks below depend on that.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(dauerlizenzProductId, ProductType.NonConsumable);
        builder.AddProduct(abo1Monat, ProductType.Subscription);
        builder.AddProduct(abo6Monate, ProductType.Subscription);
        builder.AddProduct(abo1jahr, ProductType.Subscription);

        // Initialization runs asynchronously and ends in OnInitialized or OnInitializeFailed;
        // until OnInitialized has run, m_StoreController and m_AppleExtensions are null, so the
        // click handlers must not be used before then.
        UnityPurchasing.Initialize(this, builder);
    }

    // IStoreListener (IDetailedStoreListener) implementations below
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        gueltigesKaufGefunden = false;

        // The licence check runs first because its else branch sets the flag to false; the
        // subscription checks after it only ever set it to true, so a later match is never undone.
        CheckNonConsumablePurchase(dauerlizenzProductId);
        KontrolleAbo(abo1Monat);
        KontrolleAbo(abo6Monate);
        KontrolleAbo(abo1jahr);

        if (!gueltigesKaufGefunden)
        {
            GueltigkeitKaufNichtGefunden();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        shopManager.popupPreloader.SetActive(false);
        // The German sentence is the key into the interface string table; the text arrives through
        // Completed, so errorText changes a little after the preloader has already been hidden.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Es ist etwas schiefgelaufen. Versuche es erneut.").Completed += (result) => shopManager.errorText.text = result.Result;
        OnInitializeFailed(error, null);
    }

    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        shopManager.popupPreloader.SetActive(false);
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Es ist etwas schiefgelaufen. Versuche es erneut.").Completed += (result) => shopManager.errorText.text = result.Result;
        var errorMessage = $"Purchasing failed to initialize. Reason: {error}.";

        if (message != null)
        {
            errorMessage += $" More details: {message}";
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product purchasedProduct = args.purchasedProduct;

        // Every product this class registers gives the same value, 12, whether it is a monthly,
        // six-month or yearly plan or the licence.
        if (purchasedProduct.definition.id == dauerlizenzProductId || purchasedProduct.definition.id == abo1Monat || purchasedProduct.definition.id == abo6Monate || purchasedProduct.definition.id == abo1jahr)
        {
            PlayerPrefs.SetInt("playerAbo", 12);
        }


        shopManager.popupPreloader.SetActive(false);

        // GetInt returns 0 for a missing key, so this branch runs the first time the overview is
        // due and then never again until the key is deleted.
        if (PlayerPrefs.GetInt("aboUebersichtGezeigt") == 0)
        {
            PlayerPrefs.SetInt("aboUebersichtGezeigt", 1);
            shopManager.AboUebersichtAnzeigen();

            // The licence receipt is posted to the server only on this first-overview path; the
            // subscriptions are never posted.
            if(purchasedProduct.definition.id == dauerlizenzProductId)
            {
                string productID = args.purchasedProduct.definition.id;
                string transactionID = args.purchasedProduct.transactionID;
                string receipt = args.purchasedProduct.receipt;

                // Rufe die Coroutine auf, um den Kauf zu speichern
                StartCoroutine(KaufSpeichern(productID, transactionID, receipt));
            }
        }

        // Complete tells Unity IAP that the purchase has been handled, so it is not delivered to
        // this listener again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        shopManager.popupPreloader.SetActive(false);
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Es ist etwas schiefgelaufen. Versuche es erneut.").Completed += (result) => shopManager.errorText.text = result.Result;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription)
    {
        shopManager.popupPreloader.SetActive(false);
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Es ist etwas schiefgelaufen. Versuche es erneut.").Completed += (result) => shopManager.errorText.text = result.Result;
    }

    public void DauerlizenzKaufenKlick()
    {
        shopManager.popupPreloader.SetActive(true);
        m_StoreController.InitiatePurchase(dauerlizenzProductId);
    }

    public void KaufWiederherstellenKlick()
    {
        shopManager.popupPreloader.SetActive(true);
        // The result arrives asynchronously in OnRestore, which also hides the preloader shown
        // here.
        m_AppleExtensions.RestoreTransactions(OnRestore);
    }

    void OnRestore(bool success, string error)
    {
        if (success)
        {
            // Restore repeats the same checking pass as OnInitialized, so the flag is reset first
            // to avoid carrying over an earlier result.
            gueltigesKaufGefunden = false;

            CheckNonConsumablePurchase(dauerlizenzProductId);
            KontrolleAbo(abo1Monat);
            KontrolleAbo(abo6Monate);
            KontrolleAbo(abo1jahr);

            if (!gueltigesKaufGefunden)
            {
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Wiederherstellung fehlgeschlagen.").Completed += (result) => shopManager.errorText.text = result.Result;

                GueltigkeitKaufNichtGefunden();
            }
            else
            {
                PlayerPrefs.SetInt("aboUebersichtGezeigt", 1);
                shopManager.AboUebersichtAnzeigen();
            }
        }
        else
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Wiederherstellung fehlgeschlagen.").Completed += (result) => shopManager.errorText.text = result.Result;
            // Even after a failed restore the subscription overview is opened, with the failure
            // text shown on it.
            shopManager.AboUebersichtAnzeigen();
        }

        // This runs on every path, while the localized message may still be loading.
        shopManager.popupPreloader.SetActive(false);
    }


    void CheckNonConsumablePurchase(string productID)
    {
        Product product = m_StoreController.products.WithID(productID);
        // A missing product or one without a receipt counts as not bought; only the licence ID can
        // set the flag, so any other ID with a receipt leaves it unchanged.
        if (product != null && product.hasReceipt)
        {
            if (productID == dauerlizenzProductId)
            {
                gueltigesKaufGefunden = true;
                PlayerPrefs.SetInt("playerAbo", 12);
            }
        }
        else
        {
            gueltigesKaufGefunden = false;
        }

    }

    void GueltigkeitKaufNichtGefunden()
    {
        StartCoroutine(CheckInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                // GetString returns an empty string for a missing key, so with no "code" (length
                // 0) and "playerAbo" at 12, all three keys are deleted and the expiry popup
                // appears; a code of two or more characters keeps the entitlement.
                if (PlayerPrefs.GetString("code").Length < 2 && PlayerPrefs.GetInt("playerAbo") > 0)
                {
                    shopManager.popupPreloader.SetActive(false);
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
        // The request has no handlers and only tests reachability: any error, including a timeout
        // or an HTTP error status, reports false, and success reports true.
        UnityWebRequest request = new UnityWebRequest("https://www.google.com");
        yield return request.SendWebRequest();
        if (request.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }









    /// <summary>
    /// Returns false at once when there is no receipt, and otherwise asks the SubscriptionManager
    /// to parse it.
    /// </summary>
    bool IsSubscribedTo(Product subscription)
    {
        //The product is a subscription if receipt != null
        if (subscription.receipt == null)
        {
            return false;
        }

        // No introductory-price data is passed.
        var subscriptionManager = new SubscriptionManager(subscription, null);

        var info = subscriptionManager.getSubscriptionInfo();

        // Only Result.True counts as subscribed; Result.False and Result.Unsupported both return
        // false.
        return info.isSubscribed() == Result.True;
    }







    private void KontrolleAbo(string abo)
    {
        Product product = m_StoreController.products.WithID(abo);

        // If the product's receipt is not null then check if subscribed.
        try
        {
            // A subscribed plan sets the same value, 12, as the licence.
            if (IsSubscribedTo(product))
            {
                gueltigesKaufGefunden = true;
                PlayerPrefs.SetInt("playerAbo", 12);
            }
        }
        catch (StoreSubscriptionInfoNotSupportedException)
        {
            // Reached when the current store gives no subscription info; the receipt's "Store"
            // entry is only printed and the flag is left as it was.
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



    /// <summary>
    /// Posts the purchase as form fields together with the device identifier and a JSON snapshot of
    /// DeviceInfoData to the ApiSettings.shopBuy endpoint; the using block disposes the request
    /// after the response.
    /// </summary>
    private IEnumerator KaufSpeichern(string productId, string transaktionId, string receipt)
    {
        WWWForm form = new WWWForm();
        form.AddField("productId", productId);
        form.AddField("transaktionId", transaktionId);
        form.AddField("receipt", receipt);
        form.AddField("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier.ToString());

        string deviceInfoData = JsonUtility.ToJson(new DeviceInfoData());
        form.AddField("device", deviceInfoData);

        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.shopBuy, form))
        {
            // Sende die Anfrage
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.ConnectionError && www.result != UnityWebRequest.Result.ProtocolError)
            {
                int responseCode = (int)www.responseCode;
            }
        }
    }






}
