// The chassis simulator (scene fahrwerk): the car and its animator controller, K6L2Manager with its buttons,
// menus, road surfaces and alignment demos, the side navigation (K6SideNavigationManager) and the intro's
// moving road; the heating-oil lesson (scene heizoel) with its tree of plus points; the app's sounds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the chassis scene. The car's animator drives the lesson, and the side navigation
        /// takes its entry names from fixed arrays. K6L2Manager gets one button for each of its
        /// Button fields. The road, shadow and driver follow the car, and a timeline signal starts
        /// the help.
        /// </summary>
        static void Chassis()
        {
            var car = Add<Animator>("Auto");
            // The controller is read from a JSON file by Controller() below, so "K6L2" must exist
            // as K6L2.json under Assets/Animators.
            car.runtimeAnimatorController = Controller("K6L2");
            var navigation = Add<K6SideNavigationManager>("K6SideNavigationManager");
            navigation.uIDocument = View("UIK6SideNavigation", "K6SideNavigation");
            navigation.namenMain = new[] { "Karosserie", "Fahrwerkinfo", "Fahrdynamik", "Fahrverhalten", "Radstellungen" };
            navigation.namenFahrdynamik = new[] { "FahrdynamikAlle", "Schwerpunkt", "Kraefte" };
            navigation.namenFahrverhalten = new[] { "FahrverhaltenAlle", "Neutral", "Schraeglaufwinkel", "Untersteuern", "Uebersteuern", "Eigenlenkverhalten" };
            navigation.namenRadstellungen = new[] { "RadstellungenAlle", "Spur", "Sturz", "Lenkrollradius", "Nachlauf", "GeometrischeFahrachse", "Radversatzwinkel", "Zuruecksetzen" };
            // The main titles are the very same array as the names, not a copy.
            navigation.titelMain = navigation.namenMain;
            // An entry whose name ends in "Alle" is titled just "Alle", e.g. "FahrdynamikAlle" →
            // "Alle", while "Schwerpunkt" keeps its name. The same rule is applied to the two
            // lines below.
            navigation.titelFahrdynamik = navigation.namenFahrdynamik.Select(n => n.EndsWith("Alle") ? "Alle" : n).ToArray();
            navigation.titelFahrverhalten = navigation.namenFahrverhalten.Select(n => n.EndsWith("Alle") ? "Alle" : n).ToArray();
            navigation.titelRadstellungen = navigation.namenRadstellungen.Select(n => n.EndsWith("Alle") ? "Alle" : n).ToArray();

            var canvas = Add<Canvas>("K6Canvas").transform;
            canvas.gameObject.AddComponent<CanvasScaler>();
            canvas.gameObject.AddComponent<ScreenSizeManagerCanvas>();
            var k6 = new GameObject("K6L2Manager").AddComponent<K6L2Manager>();
            // K6L2Manager animates the same Animator that stands on "Auto".
            k6.animator = car;
            // The buttons by their field names, each with the handler the inspector gives it.
            var clicks = new Dictionary<string, UnityAction>
            {
                ["startButton"] = k6.StartClick, ["stopButton"] = k6.StopClick, ["linksButton"] = k6.LenkradLinksClick,
                ["rechtsButton"] = k6.LenkradRechtsClick, ["geschwingkeitsButton"] = k6.GeschwindigkeitClick,
                ["vorspurButton"] = k6.VorspurAktivieren, ["spurNullButton"] = k6.SpurNullAktivieren, ["nachspurButton"] = k6.NachspurAktivieren,
                ["positiverSturzButton"] = k6.PosiverSturzAktivieren, ["sturzNullButton"] = k6.SturzNullAktivieren, ["negativerSturzButton"] = k6.NegativerSturzAktivieren,
                ["positiverLenkrollradiusButton"] = k6.PosiverLenkrollradiusAktivieren, ["lenkrollradiusNullButton"] = k6.LenkrollradiusNullAktivieren,
                ["negativerLenkrollradiusButton"] = k6.NegativerLenkrollradiusAktivieren,
                ["positiverNachlaufButton"] = k6.PositiverNachlaufAktivieren, ["negativerNachlaufButton"] = k6.NegativerNachlaufAktivieren,
                ["neutralesFahrverhaltenButton"] = k6.NeutralesFahrverhaltenAktivieren, ["untersteuernButton"] = k6.UntersteuernAktivieren,
                ["uebersteuernButton"] = k6.UebersteuernAktivieren, ["goeFachrachseButton"] = k6.GeomFahrachseButtonKlick,
                ["radversatzwinkelButton"] = k6.RadversatzwinkelButtonKlick, ["untergrundMainButton"] = k6.UntergrundAendernMainClick,
                ["nurSeitenstreifenButton"] = () => k6.UntergrundAendern(0), ["asphaltButton"] = () => k6.UntergrundAendern(1),
                ["eisButton"] = () => k6.UntergrundAendern(2), ["unebenButton"] = () => k6.UntergrundAendern(3),
                ["elchtestButton"] = () => k6.UntergrundAendern(4), ["playPauseButton"] = k6.PlayPauseAniKlick, ["espButton"] = k6.EspAktivInaktivKlick,
            };
            // The surface buttons lie in the surface menu.
            k6.untergrundUnterkategorieGo = Child(canvas, "untergrundUnterkategorieGo");
            // GetFields() without flags returns the public fields, so every public Button field is
            // filled here. Each one gets a new ImageButton named after the field, with the handler
            // from clicks, or no handler when the name is not in the dictionary.
            // untergrundUnterkategorieGo must be set before this loop, because the surface buttons
            // are parented to it.
            foreach (var f in typeof(K6L2Manager).GetFields().Where(f => f.FieldType == typeof(Button) && f.Name != "geschwingkeitButton"))
            {
                // Only these five fields go under the surface menu. Every other button goes
                // directly under the canvas.
                var surfaceButton = new[] { "nurSeitenstreifenButton", "asphaltButton", "eisButton", "unebenButton", "elchtestButton" }.Contains(f.Name);
                f.SetValue(k6, ImageButton(f.Name, surfaceButton ? k6.untergrundUnterkategorieGo.transform : canvas, clicks.TryGetValue(f.Name, out var click) ? click : null));
            }
            // geschwingkeitButton was skipped above, so both speed fields hold one and the same
            // button.
            k6.geschwingkeitButton = k6.geschwingkeitsButton;
            // Range(1, 3) yields 1, 2, 3, giving three sprites named Gang1, Gang2 and Gang3.
            k6.geschwindigkeitIcons = Enumerable.Range(1, 3).Select(i => (Sprite)Assets.Placeholder(typeof(Sprite), "Gang" + i)).ToArray();
            // Each surface object is set on the manager by its field name and has a renderer with
            // its own material.
            foreach (var surface in new[] { "seitestreifenGo", "asphaltGo", "eisGo", "unebenGo" })
                Set(k6, surface, Painted(Add<MeshRenderer>(surface)).gameObject);
            ImageButton("augeButton", canvas, k6.AugeClick);
            // Each Select call gets its own index i, so AugeKarosserie toggles 0, AugeRaeder 1 and
            // AugeFahrwerk 2.
            k6.augeUntermenuEinzelnButton = new[] { "AugeKarosserie", "AugeRaeder", "AugeFahrwerk" }.Select((name, i) =>
            {
                var item = ImageButton(name, canvas, () => k6.AugeAktivierenDeaktivieren(i)).gameObject.AddComponent<ItemActiveDeactive>();
                // The icon and the button image are the same Image component.
                item.imageIcon = item.buttonImage = item.GetComponent<Image>();
                return item;
            }).ToArray();
            // One flag per eye item, matching the three items above. All flags start false.
            k6.augeUntermenuEinzelnAktiv = new bool[3];

            // The three groups of the eye navigation: each entry's item and the objects it shows (an alignment demo's plus box).
            k6.fahrwerkDynamikAlleNav = NavItem("FahrdynamikAlleNav", canvas);
            // Skip(1) drops the "…Alle" name, which has its own item on the line above.
            // Fahrdynamik thus yields Schwerpunkt (id 0) and Kraefte (id 1).
            k6.fahrwerkDynamikNav = Navs(canvas, navigation.namenFahrdynamik.Skip(1), false);
            k6.fahrverhaltenAlleNav = NavItem("FahrverhaltenAlleNav", canvas);
            k6.fahrverhaltenNav = Navs(canvas, navigation.namenFahrverhalten.Skip(1), false);
            k6.radstellungenAlleNav = NavItem("RadstellungenAlleNav", canvas);
            // Radstellungen yields seven entries, Spur through Zuruecksetzen. Only these
            // navigation entries get plus boxes.
            k6.radstellungenNav = Navs(canvas, navigation.namenRadstellungen.Skip(1), true);
            // The first six plus boxes run from Spur to Radversatzwinkel, so Zuruecksetzen (id 6)
            // is not a plus point.
            k6.pluspunkteGo = k6.radstellungenNav.Take(6).Select(n => n.objekteDesButtons[0]).ToArray();
            k6.fahrverhaltenCanvas = OwnParts(PlusBox<PlusTextBoxExtendedObenStandardHide>("FahrverhaltenPlusbox", canvas, ""));

            // The intro's road that speeds up and slows down in a loop; the clip-speed loop logs every frame and stays off.
            var road = Add<Animator>("Strasse");
            // Its animator is the road's own Animator, and the three moving textures sit on child
            // renderers of the road.
            var loop = road.gameObject.AddComponent<AnimatorSpeedLoopBeschleunigen>();
            loop.animator = road;
            (loop.strasseTexturenBewegen, loop.texturenBewegen1, loop.texturenBewegen2) = (Texture("Strassenbelag", road), Texture("Randstreifen1", road), Texture("Randstreifen2", road));
            var clipLoop = road.gameObject.AddComponent<DirectAnimationSpeedLoop>();
            clipLoop.animator = road;
            // The clip-speed loop is added but disabled, so only AnimatorSpeedLoopBeschleunigen
            // changes the road's speed.
            clipLoop.enabled = false;
            // The shadow is bound to the car object through targetAuto.
            Add<BindungElternKind>("Schatten").targetAuto = car.gameObject;
            var follower = Add<FakeParentMotion>("Fahrer");
            // With worldPositionStays false, the driver keeps its local pose under the seat
            // instead of its world pose.
            follower.transform.SetParent(Child(car.transform, "FahrerSitz").transform, false);
            // The head follows the "Kopf" object under the car's Kopfstuetze, and the line below
            // makes the steering-wheel's Artikulator the second fake parent.
            Set(follower, "fakeParentKopf", Child(Child(car.transform, "Kopfstuetze").transform, "Kopf").transform);
            Set(follower, "fakeParentArtikulator", Child(Child(car.transform, "Lenkrad").transform, "Artikulator").transform);
            Add<ScreenSizeManagerCanvasFahrwerk>("K6CanvasUnten").gameObject.AddComponent<CanvasScaler>();

            // Just after the first station the timeline signals the manager to start the help for a learner not yet further.
            var director = Object.FindObjectOfType<GameManagerModuleExtended>().timeline;
            // The signal time is the earliest station time plus 0.05 s, e.g. stations at 12 and 30
            // give 12.05. With no stations, DefaultIfEmpty gives 0, so the signal fires at 0.05.
            Signal(director, "Hilfe", Stations(director).Select(m => m.time).DefaultIfEmpty().Min() + 0.05, k6.SollDieHilfeEingeblendetWerden);
        }

        /// <summary>
        /// For example, "K6L2" resolves to dataPath/Assets/Animators/K6L2.json.
        /// </summary>
        static RuntimeAnimatorController Controller(string name) =>
            RuntimeAnimatorController.FromFile(Path.Combine(Application.dataPath, "Assets", "Animators", name + ".json"));

        // A uGUI button with its image and label.
        static Button ImageButton(string name, Transform parent, UnityAction click)
        {
            var button = UiButton<Button>(name, parent, click);
            button.gameObject.AddComponent<Image>();
            // The label text equals the button's name, so Host.Click can find the button by its
            // object name or by its shown text.
            Child(button.transform, "Text").AddComponent<TextMeshProUGUI>().text = name;
            return button;
        }

        // An item of the eye navigation: its button forwards the click to the manager.
        static ItemActiveDeactiveClickNavK6 NavItem(string name, Transform parent)
        {
            // The button is created without a handler, because the forwarding target only exists
            // once the component below is added.
            var button = ImageButton(name, parent, null);
            var item = button.gameObject.AddComponent<ItemActiveDeactiveClickNavK6>();
            item.buttonName = name;
            item.imageIcon = item.buttonImage = button.GetComponent<Image>();
            // A click reaches the manager only through the item's ButtonClick.
            button.onClick.AddListener(item.ButtonClick);
            return item;
        }

        /// <summary>
        /// An id is the index within the skipped list, not within the navigation's name array. Each
        /// entry shows either its own plus box or a "…Pfeil" child. Only the first six entries of a
        /// plus-box group are marked as disabled while driving.
        /// </summary>
        static K6ButtonNavigation[] Navs(Transform parent, IEnumerable<string> names, bool withPlusBox) => names.Select((name, i) => new K6ButtonNavigation
        {
            id = i,
            nameButton = name,
            itemActiveDeactive = NavItem(name + "Nav", parent),
            waehrendDerFahrDeaktivert = withPlusBox && i < 6,
            objekteDesButtons = new[] { withPlusBox ? OwnParts(PlusBox<PlusTextBoxExtendedObenStandardHide>(name + "Plusbox", parent, name)).gameObject : Child(parent, name + "Pfeil") },
        }).ToArray();

        static TexturenBewegen Texture(string name, Component parent)
        {
            // The texture mover sits on the SkinnedMeshRenderer obtained under the parent, which
            // gets its own material first.
            var texture = Painted(Tap<SkinnedMeshRenderer>(parent, name)).gameObject.AddComponent<TexturenBewegen>();
            texture.yAchseVerwenden = true;
            return texture;
        }

        // A renderer with its material.
        static Renderer Painted(Renderer renderer)
        {
            // The material is named after the renderer so that each surface's material can be told
            // apart by name.
            renderer.sharedMaterial = new Material((Shader)null) { name = renderer.name };
            return renderer;
        }

        // The heating-oil data sheet: a tree of plus points, each opening its branch on the manager.
        static void HeatingOil()
        {
            // Builds the heating-oil data-sheet scene: twelve plus points on IH6Canvas, each wired
            // to the manager.
            var canvas = Add<Canvas>("IH6Canvas").transform;
            var manager = new GameObject("IH6L2Manager").AddComponent<IH6L2Manager>();
            manager.animator = Add<Animator>("Sicherheitsdatenblatt");
            // One flag per plus point, so the count must match the twelve points built below.
            manager.idButtons = new bool[12];
            manager.pluspunkteGo = Enumerable.Range(0, 12).Select(i =>
            {
                var point = OwnParts(PlusBox<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>("Pluspunkt" + i, canvas, ""));
                // Point i (Pluspunkt0 to Pluspunkt11) calls ClickPlusButton with its own index i.
                point.GetComponent<Button>().onClick.AddListener(() => manager.ClickPlusButton(i));
                return point.gameObject;
            }).ToArray();
        }

        // The app's sounds (SoundManager's list), each with its clip.
        static Sound[] Sounds() => new[]
        {
            "Intro", "PunkteErhalten", "Auszeichnung", "QuizStart", "QuizRichtigeAntwort", "QuizTimeout", "Lichtschalter_ein", "Lichtschalter_aus",
            "Blinkerhebel_kurz", "Blinkerhebel_zuruck", "Bremspedal_ein", "Bremspedal_aus", "Warnblinkschalter_ein", "Warnblinkschalter_aus",
            "Porsche_An", "Porsche_Erster_Gang", "Porsche_Zweiter_Gang", "Porsche_Dritter_Gang", "Porsche_Driften", "Porsche_Vollbremsung", "Porsche_Aus",
        }.Select(name => new Sound { name = name, clip = (AudioClip)Assets.Placeholder(typeof(AudioClip), name), lautstaerke = 1 }).ToArray();
    }
}
