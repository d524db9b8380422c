/*
 * Registers the permanent licence with Unity In-App Purchasing as a Consumable and keeps the
 * controller and extension provider it receives. Every store callback only writes a log line.
 * ProcessPurchase completes each purchase at once without recording any entitlement, and
 * OnPurchaseComplete can be called directly to log a product ID.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class AboManagerMitButtons : MonoBehaviour, IDetailedStoreListener
{


    public string dauerlizenz = "com.velrenia.kfzmechatronik.kaufdauerlizenz";
    IStoreController controller;
    IExtensionProvider extensions;

    void Start()
    {

        InitializePurchasing();


    }

    private void InitializePurchasing()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(dauerlizenz, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);


    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // The store handles are only stored; nothing in this class uses them afterwards.
        this.controller = controller;
        this.extensions = extensions;

        Debug.Log("AboManagerMitButtons->OnInitialized");
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("AboManagerMitButtons->OnInitializeFailed");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {

        Product purchasedProduct = e.purchasedProduct;

        Debug.Log("Purchase Complete - Product: " + purchasedProduct.definition.id);

        // Returning Complete ends the transaction, so the store does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("AboManagerMitButtons->OnPurchaseFailed");
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureDescription p)
    {
        Debug.Log("AboManagerMitButtons->OnPurchaseFailed");
    }

    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        Debug.Log("AboManagerMitButtons->OnInitializeFailed");
    }


    public void OnPurchaseComplete(Product product)
    {
        Debug.Log("Product " + product.definition.id);
    }





}
