// The instructor's scenes: DozentDashboard (tabs, course runs, participants, help requests, help videos,
// account, the course navigation) and DozentLoadSzene (the canvas that shows a lesson station in AR or 3D and
// leads back). The prefabs the managers instantiate are built first; the wiring rule fills their own texts,
// charts and containers inside them.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the instructor dashboard. The shared rows and detail views are made first so that
        /// later manager fields can point at the same prefab objects. Then it creates the
        /// navigation, the manager objects, the canvas tree and each tab's manager.
        /// </summary>
        [Scene]
        static void DozentDashboard()
        {
            // Prefabs: the loading and "none" texts, the rows and detail views.
            GameObject loading = TextPrefab("ladetTextPrefab", "Daten werden geladen ..."),
                keineHilfe = TextPrefab("prefabKeineHilfe", "Keine Hilfe-Nachrichten vorhanden."),
                keineFrage = TextPrefab("prefabKeineFrage", "Keine falsch beantworteten Fragen vorhanden.");
            // Uses the params overload with no build step, so the help row gets only its own
            // component plus whatever the wiring rule adds inside it.
            var hilfeZeile = NewPrefab("prefabHilfe", typeof(ZenterixHilfeNachricht));
            // The wrong-answer row carries two nested text prefabs, one for the question and one
            // for each answer. Both are built and wired before the row itself is wired.
            var frage = NewPrefab<ZenterixFalscheFrage>("prefabFrage", f =>
            {
                f.prefabFrage = TextPrefab("prefabFrage", "");
                // The answer text's build step runs after its text is set and adds an icon child
                // with an Image, so the answer prefab has its icon before it is wired.
                f.prefabAntwort = TextPrefab("prefabAntwort", "", g => Tree(g, "icon").AddComponent<Image>());
            });
            // The course detail page is one prefab object. The dashboard and the course tab both
            // hold it, and its help and question rows and their empty-state texts are the same
            // objects the participant detail view gets.
            var detail = NewPrefab<KursDetailansichtManager>("zenterixDetailseitePrefab", k =>
            {
                // A participant row in the course detail has a Button beside its own component, so
                // it can be tapped.
                k.prefabUser = NewPrefab("prefabUser", typeof(ZenterixUserEinfach), typeof(Button));
                (k.prefabHilfe, k.prefabKeineHilfe, k.prefabFrage, k.prefabKeineFrage) = (hilfeZeile, keineHilfe, frage, keineFrage);
            });
            // The participant detail view reuses the same four row and empty-state prefabs as the
            // course detail page.
            var userDetail = NewPrefab<KursDetailansichtUserManager>("userDetailansichtPrefab", k =>
                (k.prefabHilfe, k.prefabKeineHilfe, k.prefabFrage, k.prefabKeineFrage) = (hilfeZeile, keineHilfe, frage, keineFrage));
            var userKarte = NewPrefab<UserSucheInfoAnsichtManager>("userUbasDetailseitePrefab", u =>
                u.prefabZenterixUser = NewPrefab("prefabZenterixUser", typeof(ZenterixUserSucheEinfach), typeof(Button)));

            // The managers.
            var navigation = Add<DozentNavigationManager>("DozentNavigationManager");
            Tree(navigation.gameObject, "kurseNavAngabenButton").AddComponent<Image>();
            // The empty type array selects the three-argument overload, so the item starts as a
            // bare object. Its build step adds an "items" child with a vertical layout for the
            // entries placed under it.
            Set(navigation, "prefabItem", NewPrefab("prefabItem", new Type[0], g => Tree(g, "items").AddComponent<VerticalLayoutGroup>()));
            Set(navigation, "prefabModul", TextPrefab("prefabModul", ""));
            Set(navigation, "prefabLernmodul", TextPrefab("prefabLernmodul", ""));
            // The text child gets its TextMeshProUGUI in the set step, before the wiring rule runs
            // over the marker button's children.
            Set(navigation, "prefabMarker", NewPrefab<NavigationButtonDozent>("prefabMarker",
                n => Tree(n.gameObject, "text").AddComponent<TextMeshProUGUI>(), typeof(Button)));
            // With no component types and no build step, the separator is a plain object.
            Set(navigation, "prefabTrenner", NewPrefab("prefabTrenner"));
            // The level data the managers and the navigation read (a login doesn't load it).
            var managers = new GameObject("Managers");
            // The language and JSON managers share the single "Managers" object, separate from the
            // objects made with Add.
            managers.AddComponent<LanguageManager>();
            managers.AddComponent<LoadJsonManager>();
            Add<NetworkDozent>("NetworkDozent");

            // The canvas: the tabs' buttons and layers, as the managers name them.
            var canvas = new GameObject("DozentCanvas");
            // Every path named here is created under the canvas. The later Tree calls below use
            // these same paths to reach those objects and add components to them.
            Tree(canvas, "navigation/dashboarButton nachrichtenButton kurseButton benutzerButton hilfeButton arAktuellerKursButtonGo",
                "navigation/helpRoterPunktGo/helpRoterPunktText", "nameTextfeld profilAngabenGO",
                "messagePopupMain", "messagePopupSuccess/text", "messagePopupError/text",
                "dashboarLayerGO/zenterixParentGO",
                "nachrichtenLayerGO/hilfeNachrichtenContainerGO popupGO",
                "kurseLayerGO/zenterixGesamtuebersichtLayer/zenterixContainerGO",
                "kurseLayerGO/zenterixErstellenLayer/zenterixErstellenFormularLayer/inputZenterixErstellenDatumVon inputZenterixErstellenDatumBis speichernButton kursDropdown",
                "kurseLayerGO/zenterixErstellenLayer/zenterixErstellenUebersichtLayer/textZenterixErstelltCode textZenterixErstelltDatumVon textZenterixErstelltDatumBis textZenterixErstelltKurs",
                "kurseLayerGO/zenterixDetailansichtLayer/zenterixDetailseiteContainerGO buttonDetailansichtContainer",
                "kurseLayerGO/kurseZuruckButton",
                "benutzerLayerGO/userGesamtuebersichtLayer/sucheContainer/inputSucheTeilnehmer buttonLoeschenSucheGo",
                "benutzerLayerGO/userGesamtuebersichtLayer/userContainerGO",
                "benutzerLayerGO/userDetailansichtLayer/userUbasContainerGO benutzerZuruckButton zenterixDetailansichtLoeschenButton",
                "benutzerLayerGO/userBearbeitenLayer/inputUserBearbeitenVorname inputUserBearbeitenName inputUserBearbeitenUnternehmenName"
                + " inputUserBearbeitenUnternehmenStrasse inputUserBearbeitenUnternehmenPlz inputUserBearbeitenUnternehmenOrt inputUserBearbeitenPrivatStrasse"
                + " inputUserBearbeitenPrivatPlz inputUserBearbeitenPrivatOrt inputUserBearbeitenPasswort inputUserBearbeitenPasswortWiederhollen textUserBearbeitenBenutzername",
                "userDetailansichtPopupGo/userDetailansichtParent",
                "accountLayerGO/inputUserAltesPasswort inputUserNeuesPasswort inputUserNeuesPasswortWiederhollen",
                "hilfeLayerGO/videoPrefabParent", "hilfeLayerGO/hilfeVideoPopup/videoUeberschrift videoContainer");
            // Only these five tab buttons get an Image. The AR current-course button in the same
            // group is left without one.
            foreach (var name in new[] { "dashboarButton", "nachrichtenButton", "kurseButton", "benutzerButton", "hilfeButton" })
                Tree(canvas, "navigation/" + name).AddComponent<Image>();
            // The red dot's counter text needs a TextMeshProUGUI, which its help-request code can
            // then write to.
            Tree(canvas, "navigation/helpRoterPunktGo/helpRoterPunktText").AddComponent<TextMeshProUGUI>();
            // The message's texts are found while it is shown: beside the popup's backdrop, not in it.
            foreach (var name in new[] { "messagePopupSuccess", "messagePopupError" })
            {
                Tree(canvas, name + "/text").AddComponent<TextMeshProUGUI>();
                // The message object is turned off only after its text component is in place, so
                // both messages start hidden while their texts already exist.
                Tree(canvas, name).SetActive(false);
            }
            Tree(canvas, "hilfeLayerGO/hilfeVideoPopup/videoUeberschrift").AddComponent<TextMeshProUGUI>();
            // The help popup's component goes on popupGO itself, and its done button is labelled
            // "Erledigt".
            var popup = Tree(canvas, "nachrichtenLayerGO/popupGO").AddComponent<PopupHilfe>();
            Label(popup.gameObject, "erledigtButton/text", "Erledigt");

            var dashboard = Add<DashboardManager>("DashboardManager");
            (dashboard.ladetTextPrefab, dashboard.zenterixPrefab) = (loading, detail);
            // This text stands in for the course list on the dashboard when no course run is
            // active.
            dashboard.zenterixPrefabKeineZenterix = TextPrefab("zenterixPrefabKeineZenterix", "Zurzeit läuft keine ÜBA.");

            var zenterix = Add<ZenterixManager>("ZenterixManager");
            (zenterix.ladetTextPrefab, zenterix.zenterixDetailseitePrefab) = (loading, detail);
            zenterix.zenterixPrefab = NewPrefab("zenterixPrefab", typeof(KursDetailuebersichtButton), typeof(Button));
            zenterix.keineUbasPrefab = TextPrefab("keineUbasPrefab", "Keine ÜBAs vorhanden.");
            // The course tab's back button is the object created by the tree above, not a new one,
            // so the manager and the canvas refer to one object.
            zenterix.zenterixDetailansichtZuruckButton = Tree(canvas, "kurseLayerGO/kurseZuruckButton");
            // The dropdown is created here. Its value-changed event passes the chosen index to
            // DropdownChangePos.
            Tree(canvas, "kurseLayerGO/zenterixErstellenLayer/zenterixErstellenFormularLayer/kursDropdown")
                .AddComponent<TMP_Dropdown>().onValueChanged.AddListener(zenterix.DropdownChangePos);

            var user = Add<UserManager>("UserManager");
            (user.ladetTextPrefab, user.userDetailansichtPrefab, user.userUbasDetailseitePrefab) = (loading, userDetail, userKarte);
            user.userPrefab = NewPrefab("userPrefab", typeof(UserUebersichtButton), typeof(Button));
            // Each of these three texts is a separate prefab, one for each empty or prompting
            // state of the participant search.
            user.userPrefabKeinenTeilnehmerGefunden = TextPrefab("userPrefabKeinenTeilnehmerGefunden", "Keine Daten gefunden.");
            user.userPrefabKeineTeilnehmerGefunden = TextPrefab("userPrefabKeineTeilnehmerGefunden", "Keine Teilnehmer gefunden.");
            user.userPrefabAufforderungTeilnehmerSuchen = TextPrefab("userPrefabAufforderungTeilnehmerSuchen", "Bitte einen Teilnehmer suchen (min. 3 Zeichen).");
            user.zenterixDetailansichtZuruckButton = Tree(canvas, "benutzerLayerGO/userDetailansichtLayer/benutzerZuruckButton");

            var help = Add<HelpManager>("HelpManager");
            help.hilfeNachrichtenPrefab = NewPrefab("hilfeNachrichtenPrefab", typeof(HilfeNachricht), typeof(Button));
            help.keineHilfePrefab = TextPrefab("keineHilfePrefab", "Keine offenen Hilfe-Anfragen.");

            var videos = Add<HilfeVideoManager>("HilfeVideoManager");
            videos.ladetTextPrefab = loading;
            videos.videoKategoriePrefab = NewPrefab("videoKategoriePrefab", new Type[0], g => Tree(g, "text").AddComponent<TextMeshProUGUI>());
            videos.videoPrefab = NewPrefab("videoPrefab", typeof(VideoUebersichtButton), typeof(Button));
            // VideoPlayer is added as an extra component beside the main one. That way
            // GetComponent in the set step finds it and can store it in the private videoPlayer
            // field.
            videos.videoPlayerPrefabMitFunktionen = NewPrefab<VideoPlayerHilfeMitFunktionen>("videoPlayerPrefabMitFunktionen",
                v => Set(v, "videoPlayer", v.GetComponent<VideoPlayer>()), typeof(VideoPlayer));
            // The guide's three pages are children made in the set step, so the wiring pass that
            // follows also reaches them.
            videos.dozentenLeitfadenPrefab = NewPrefab<CanvasDozentenLeitfaden>("dozentenLeitfadenPrefab",
                l => l.panels = new[] { Tree(l.gameObject, "Seite1"), Tree(l.gameObject, "Seite2"), Tree(l.gameObject, "Seite3") });

            Add<AccountManager>("AccountManager");
            Add<DozentenManager>("DozentenManager");
        }

        /// <summary>
        /// Builds the scene that shows a lesson for the instructor. A single canvas object carries
        /// the managers, the AR/3D switch and the joysticks.
        /// </summary>
        [Scene]
        static void DozentLoadSzene()
        {
            var canvas = Add<MainCanvasDozentManager>("MainCanvasDozent");
            // The lessons look up the language and sound managers, which the trainee's LoadDontDestroyObjects holds.
            canvas.gameObject.AddComponent<LanguageManager>();
            // The sound manager gets the scene's sound list, so lessons opened here can play
            // sounds the same way they do in the trainee's scenes.
            canvas.gameObject.AddComponent<SoundManager>().sounds = Sounds();
            Tree(canvas.gameObject, "ar3DSwitchButton").AddComponent<Image>();
            DozentJoysticks(canvas);
            // The back button removes what this scene keeps, so the dashboard starts anew.
            canvas.destroyBeimAusloggen = new[] { canvas.gameObject };
        }

        // A text prefab (a loading or "none" line, a heading).
        static GameObject TextPrefab(string name, string text, Action<GameObject> build = null) =>
            NewPrefab(name, new[] { typeof(TextMeshProUGUI) }, g => { g.GetComponent<TextMeshProUGUI>().text = text; build?.Invoke(g); });

        /// <summary>
        /// Forwards to the general overload with no build step. A call that passes only a name
        /// therefore gives a bare object with just its Transform.
        /// </summary>
        static GameObject NewPrefab(string name, params Type[] components) => NewPrefab(name, components, null);
        /// <summary>
        /// T is always the first component type and the extra types follow, so
        /// GetComponent&lt;T&gt; in the build step returns the component added here.
        /// </summary>
        static GameObject NewPrefab<T>(string name, Action<T> set, params Type[] more) where T : Component =>
            NewPrefab(name, new[] { typeof(T) }.Concat(more).ToArray(), g => set(g.GetComponent<T>()));

        // A prefab asset with the given components; build adds what the inspector would (child objects, other prefabs),
        // the wiring rule fills the rest inside the prefab (texts, images, containers as children).
        static GameObject NewPrefab(string name, Type[] components, Action<GameObject> build)
        {
            var go = new GameObject(name, components);
            // Build runs before wiring, so children and components added in build are included in
            // the wiring pass that follows.
            build?.Invoke(go);
            // Inactive children are included as well, so objects under a switched-off child still
            // get wired.
            foreach (var c in go.GetComponentsInChildren<Component>(true))
                if (c.GetType().Assembly == typeof(Wiring).Assembly) Wiring.Wire(c);
            // The managers' fields hold the object returned by Prefab.Asset, not the scene object
            // created above.
            return Prefab.Asset(go);
        }
    }
}
