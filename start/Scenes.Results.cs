// The results and profile screen beside the main screen: CanvasUserResults (which the main screen's analytics
// button opens) on its view, with the links it opens.
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static void ResultsAndShop(Transform mainScreen, MainCanvasManager main)
        {
            Results(mainScreen);
            Shop(mainScreen, main);
        }

        // The first screen's language choice (uGUI buttons on the Intro's LanguageManager).
        static void LanguageChoice(LanguageManager languages)
        {
            OnClick(languages.gameObject, "Deutsch", () => languages.SetLanguage("de"));
            OnClick(languages.gameObject, "English", () => languages.SetLanguage("en"));
        }

        static void Results(Transform mainScreen)
        {
            var results = mainScreen.Find("CanvasUserResults");
            var view = View("uiUserResult", "UserResults");
            view.transform.SetParent(results, false);
            view.gameObject.AddComponent<AlignUITexts>();
            var screen = results.GetComponent<CanvasUserResults>();
            screen.nutzungebedingungenUrl = "https://www.lernapp.example/nutzungsbedingungen.html";
            screen.datenschutzUrl = "https://www.lernapp.example/datenschutz.html";
            screen.datenschutzUrlEnglish = "https://www.lernapp.example/en/privacy.html";

            // The request to delete the account by mail, with its texts in the popup.
            var deletion = new GameObject("UserDeletePopup");
            deletion.transform.SetParent(mainScreen, false);
            var popup = deletion.AddComponent<UserDeletePopup>();
            Tree(deletion, "_popupContainer/_textUserId _textEmailAdresse");
            OnClick(deletion, "_popupContainer/EmailAnDatenschutzButton", popup.EmaiAnDatenschutzKlick);
            OnClick(deletion, "_popupContainer/PopupSchliessenButton", popup.PopupAusblenden);
        }
    }
}
