/*
 * Checks the shop and the subscription gate. Code entry is checked both by the local length test
 * and by the licence server's refusal. A store purchase that comes back unpaid must change
 * nothing. The refused re-check at start must clear the stored code. The end-of-unit box must
 * switch once a purchase goes through, and a paid purchase must be recorded by the shop API.
 * Helpers open the shop from a locked unit, count the API's purchase records and assert that
 * everything stays locked.
 */
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class ShopTests : AppRun
    {
        static ShopManager Shop => Object.FindObjectOfType<ShopManager>();

        /// <summary>
        /// Fetches the shop list from the API host and blocks on the response. It counts the
        /// elements of the returned JSON array, so a purchase shows up as the count rising by one.
        /// </summary>
        int Purchases() => System.Text.Json.JsonDocument.Parse(http.GetStringAsync(ApiHost + "/api/shop/list").Result).RootElement.GetArrayLength();

        void OpenShopFromTheLockedUnit()
        {
            Start("LoadDontDestroyObjects");
            // Clicking a lock in the navigation is one way into the shop. The other is ShopButton
            // in the menu.
            Run("wait 0.5", "click AufklappenButton", "click Navigation", "click Gesperrt");
        }

        /// <summary>
        /// Expects the shop to be open, since it closes it first. It then reopens the navigation
        /// and requires all four later units still locked.
        /// </summary>
        void AssertLocked()
        {
            Assert.False(PlayerPrefs.HasKey("playerAbo"));
            Run("click ShopSchliessenButton", "click Navigation");
            Assert.Equal(4, Host.Texts("ScrollViewMain").Count(t => t == "Gesperrt: Gesperrt"));
        }

        [Fact]
        public void ACodeShorterThanFourCharactersGetsTheCodesMessage()
        {
            OpenShopFromTheLockedUnit();
            Assert.True(Shop.popupAboKaufWindUndMac.activeInHierarchy);
            // Three characters get the message right after the click, with no wait for an answer.
            Run("type inputFreischaltcodePCMac abc", "click FreischaltcodeButton");
            Assert.Equal("Please enter a valid unlock code.", Shop.errorTextPCMac.text);
        }

        [Fact]
        public void TheLicenceServerRefusesACodeAndNothingUnlocks()
        {
            OpenShopFromTheLockedUnit();
            // A code long enough to be sent gets the same message once refused, and it is not kept
            // in PlayerPrefs.
            Run("type inputFreischaltcodePCMac ABCD-1234", "click FreischaltcodeButton", "wait 1");
            Assert.Equal("Please enter a valid unlock code.", Shop.errorTextPCMac.text);
            Assert.False(PlayerPrefs.HasKey("code"));
            AssertLocked();
        }

        [Fact]
        public void AStorePurchaseFromTheMainScreensShopIsAnsweredUnpaidAndNothingUnlocks()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5", "click AufklappenButton", "click ShopButton");
            Assert.True(Shop.popupAboKaufWindUndMac.activeInHierarchy);
            Run("click DauerlizenzKaufenButton", "wait 0.1");
            // An unpaid answer shows the generic error and hides the preloader, so the popup stays
            // usable.
            Assert.Equal("Something went wrong. Please try again.", Shop.errorText.text);
            Assert.False(Shop.popupPreloader.activeSelf);
            AssertLocked();
        }

        [Fact]
        public void AtStartTheRefusedReCheckClearsTheStoredCodeAndShowsTheExpiredLicence()
        {
            // A stored code with a far-off valid date triggers the re-check at start. When the
            // server refuses, both keys are removed, the popup for an expired licence is shown and
            // the lesson still opens.
            PlayerPrefs.SetString("code", "ABCD-1234");
            PlayerPrefs.SetString("license_valid_date", "2099-12-31");
            Start("LoadDontDestroyObjects");
            Run("wait 1");
            Assert.False(PlayerPrefs.HasKey("code"));
            Assert.False(PlayerPrefs.HasKey("license_valid_date"));
            Assert.False(PlayerPrefs.HasKey("lizenzGeloscht"));
            Assert.True(Shop.popupLizenzAusgelaufen.activeInHierarchy);
            Assert.Equal("schaltungen", Scene);
        }

        static AboDialogbox Box => Object.FindObjectOfType<AboDialogbox>();

        // The last station of the first unit of schaltungen, where the timeline shows the end-of-unit box.
        void ToTheEndOfTheFirstUnit()
        {
            Start("LoadDontDestroyObjects");
            // Switch and lamp is the station where the timeline shows the end-of-unit box.
            Run("wait 1", "click AufklappenButton", "click Navigation", "click Switch and lamp", "wait 1");
        }

        [Fact]
        public void TheEndOfTheFirstUnitShowsTheSubscriptionBoxWhoseButtonOpensTheShop()
        {
            ToTheEndOfTheFirstUnit();
            // Without a subscription only the subscription box is active, and the continue box
            // stays hidden.
            Assert.Equal((true, false), (Box.dialogboxAbo.activeSelf, Box.dialogboxWeiterZuLevel2.activeSelf));
            Run("click ShopOeffnenButton");
            Assert.True(Shop.popupAboKaufWindUndMac.activeInHierarchy);
        }

        [Fact]
        public void WithoutASubscriptionTheLessonStopsAtTheBoxAndWeiterDoesNotLeadPastIt()
        {
            ToTheEndOfTheFirstUnit();
            // Two Weiter clicks with waits still leave the box shown and the stored marker on this
            // station.
            Run("click WeiterButton", "wait 3", "click WeiterButton", "wait 3");
            Assert.True(Box.dialogboxAbo.activeInHierarchy);
            Assert.Equal("10010040", Main.ResultPlayerDB().standortMarker);
        }

        [Fact]
        public void AfterAPurchaseClosingTheShopSwitchesTheEndOfUnitBoxToTheContinueBox()
        {
            ToTheEndOfTheFirstUnit();
            Run("click ShopOeffnenButton");
            // Makes the next store purchase of the permanent licence product succeed.
            UnityEngine.Purchasing.StandardPurchasingModule.GrantNextPurchaseForTests(Object.FindObjectOfType<AboManager>().dauerlizenzProductId);
            Run("click DauerlizenzKaufenButton", "wait 0.1");
            // While the shop is open the box is unchanged. The switch to the continue box happens
            // only when the shop closes.
            Assert.True(Box.dialogboxAbo.activeSelf);
            Run("click ShopSchliessenButton");
            Assert.Equal((false, true), (Box.dialogboxAbo.activeSelf, Box.dialogboxWeiterZuLevel2.activeSelf));
            Run("click WeiterButton", "wait 3");
            // With the continue box active, Weiter moves the lesson on to the next unit's first
            // stored marker.
            Assert.Equal("10010105", Main.ResultPlayerDB().standortMarker);
        }

        [Fact]
        public void APurchaseTheTestPaysUnlocksTheNavigationAndIsRecordedByTheShop()
        {
            // Records are counted before the start, so earlier purchases on the shared API do not
            // matter.
            int before = Purchases();
            Start("LoadDontDestroyObjects");
            BuySubscription();
            Run("wait 0.5");
            // The subscription is stored under playerAbo with the value 12.
            Assert.Equal(12, PlayerPrefs.GetInt("playerAbo"));
            Assert.Equal(before + 1, Purchases());
            // Once subscribed, the menu hides the shop entry.
            Assert.False(Host.Shown(View<VisualElement>("ShopButtonContainer")));

            Run("click AufklappenButton", "click Navigation");
            // No unit is locked any more, and a later station loads its own scene.
            Assert.DoesNotContain("Gesperrt: Gesperrt", Host.Texts("ScrollViewMain"));
            Run("click Measuring voltage", "wait 0.5");
            Assert.Equal("beleuchtungswand", Scene);
        }
    }
}
