// The shop beside the main screen: ShopManager with its popup (which the main screen's shop button and the
// navigation's locked units open), the store (AboManager) and the licence re-check at start (NetworkLicense).
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        static void Shop(Transform mainScreen, MainCanvasManager main)
        {
            var shop = new GameObject("ShopManager");
            shop.transform.SetParent(mainScreen, false);
            var manager = shop.AddComponent<ShopManager>();
            var store = shop.AddComponent<AboManager>();
            shop.AddComponent<NetworkLicense>();
            manager.datenschutzUrl = "https://www.lernapp.example/datenschutz.html";
            manager.datenschutzUrlEnglish = "https://www.lernapp.example/en/privacy.html";

            // The popup and its layers; Wiring puts the texts and input fields on these objects by their field names.
            // The shop's message line (errorText) stands under every layer; the PC/Mac layer has its own as well.
            var popup = main.shopAboPopupGo = Tree(shop, "popupAboMain");
            Tree(shop, "popupAboMain/errorText popupPreloader popupAboKauf popupAboKaufWindUndMac popupAboGekauft popupLizenzAusgelaufen popupAboAusgelaufen popupFreischaltcodeWurdeVerwendet",
                "popupAboMain/popupAboKauf/inputFreischaltcode nutzungsbedingungenAppleContainer nutzungsbedingungenGoogleContainer",
                "popupAboMain/popupAboKaufWindUndMac/inputFreischaltcodePCMac errorTextPCMac",
                "popupAboMain/popupFreischaltcodeWurdeVerwendet/popupFreischaltcodeWurdeVerwendetTextCode");
            Label(shop, "popupAboMain/popupAboGekauft/Text", "Dein Abo ist aktiv.");
            Label(shop, "popupAboMain/popupLizenzAusgelaufen/Text", "Deine Lizenz ist ausgelaufen.");
            Label(shop, "popupAboMain/popupAboAusgelaufen/Text", "Dein Abo ist ausgelaufen.");

            OnClick(shop, "popupAboMain/ShopSchliessenButton", main.ShopPopupSchliessen);
            OnClick(shop, "popupAboMain/DatenschutzButton", manager.DatenschutzerklaerungClicked);
            foreach (var layer in new[] { "popupAboKauf", "popupAboKaufWindUndMac" })
            {
                OnClick(shop, "popupAboMain/" + layer + "/DauerlizenzKaufenButton", store.DauerlizenzKaufenKlick);
                // The product's codeless button shows its title, description and price once the store has fetched it.
                var product = Tree(shop, "popupAboMain/" + layer + "/DauerlizenzKaufenButton").AddComponent<CodelessIAPButton>();
                product.productId = store.dauerlizenzProductId;
                product.onProductFetched.AddListener(Parts(product.gameObject.AddComponent<IAPButtonView>()).OnProductFetched);
                OnClick(shop, "popupAboMain/" + layer + "/FreischaltcodeButton", manager.FreischaltCodeKontrolle);
            }
            OnClick(shop, "popupAboMain/popupAboKauf/buttonWiederherstellenGo", store.KaufWiederherstellenKlick);
            var website = Tree(shop, "popupAboMain/popupAboKaufWindUndMac/WebsiteButton").AddComponent<ApplicationOpenURL>();
            OnClick(shop, "popupAboMain/popupAboKaufWindUndMac/WebsiteButton", () => website.Open(ApiSettings.urlPCMacDE));
            Tree(shop, "popupAboMain/VersionNummer").AddComponent<VersionNummerSetzen>();
            shop.AddComponent<AlignTextMeshPros>();
            shop.AddComponent<FontSizeManager>().parentGameObjects.Add(popup);
            OnClick(shop, "popupAboMain/popupFreischaltcodeWurdeVerwendet/EmailButton", manager.EmailErstellenFuerCodeWurdeVerwendet);
            popup.SetActive(false);
        }

        // A uGUI button at the path whose click runs the handler the inspector names.
        static void OnClick(GameObject root, string path, UnityAction handler) => Tree(root, path).AddComponent<Button>().onClick.AddListener(handler);

        static void Label(GameObject root, string path, string text) => Tree(root, path).AddComponent<TextMeshProUGUI>().text = text;
    }
}
