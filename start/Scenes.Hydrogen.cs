// The fuel-cell car lesson (scene hydrogen): the car's parts under the AR objects with its animator (a controller
// as data), K1SprungManagerHydrogen on its view, and one camera sequence a station (a SequenzManager whose object
// the timeline's activation track turns on at the station): the overview, the fuel-cell stack, refuelling, the
// leak test, the high-voltage switch-off and refit steps, the lift and the uphill drive, each with its plus boxes.
using System.Linq;
using HighlightPlus;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        static void Hydrogen()
        {
            var arObjects = GameObject.Find("AR_Objects").transform;
            var auto = Child(arObjects, "Auto");
            var animator = auto.AddComponent<Animator>();
            animator.runtimeAnimatorController = Controller("Hydrogen");
            var karosserie = Part(auto.transform, "Karosserie");
            var stack = Part(auto.transform, "Brennstoffzellenstapel");
            var tank = Part(auto.transform, "Tank");
            var tankhalterung = Part(auto.transform, "Tankhalterung");
            var luftfilter = Part(auto.transform, "Luftfilter");
            var ionenfilter = Part(auto.transform, "Ionenfilter");
            var hochvolt = Part(auto.transform, "Hochvoltsystem");
            // Where the parts sit in the car (the body at the origin).
            stack.transform.localPosition = new Vector3(0, 0.5f, 1.2f);
            tank.transform.localPosition = tankhalterung.transform.localPosition = new Vector3(0, 0.4f, -1);
            luftfilter.transform.localPosition = new Vector3(0.5f, 0.6f, 1.5f);
            ionenfilter.transform.localPosition = new Vector3(-0.5f, 0.6f, 1.5f);
            var strasse = Part(arObjects, "StrasseBergauf");
            strasse.GetComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Art("Strasse"), Art("Rand"), Art("Blank") };

            // The lesson's footer has its own Weiter button in place of the lesson flow's.
            GameObject.Find("UIWeiter").SetActive(false);
            var doc = View("UIHydrogen", "Hydrogen");
            doc.gameObject.AddComponent<AnimatedWeiterButton>().uiDocument = doc;
            doc.gameObject.AddComponent<AnimatedQuizButton>().uiDocument = doc;
            var k1 = doc.gameObject.AddComponent<K1SprungManagerHydrogen>();
            k1.uIDocument = doc;
            k1.animator = animator;
            k1.skinnedMeshRendererTankhalterung = tankhalterung.GetComponent<SkinnedMeshRenderer>();
            k1.skinnedMeshRendererLuftfilter = luftfilter.GetComponent<SkinnedMeshRenderer>();
            k1.skinnedMeshRendererIonenfilter = ionenfilter.GetComponent<SkinnedMeshRenderer>();
            k1.skinnedMeshRendererUmgebungStrasseBergauf = strasse.GetComponent<SkinnedMeshRenderer>();
            k1.karosserieteileOpaq = new[] { karosserie };
            var parts = new[] { karosserie, stack, tank, tankhalterung, luftfilter, ionenfilter, hochvolt };
            Set(k1, "alleGosAutos", parts);
            Set(k1, "alleGosAutos3D", parts);
            Set(k1, "alleGosTechnik", new[] { stack, tank, luftfilter, ionenfilter, hochvolt });

            // The stations of this scene on the timeline (Lesson() put a VMarker at each); a sequence is on from its
            // station's marker to the next one.
            var director = GameObject.Find("Timeline").GetComponent<PlayableDirector>();
            var stations = Stations(director).OrderBy(m => m.time).ToList();
            var sequenzen = Child(arObjects, "Sequenzen").transform;
            var pivots = new System.Collections.Generic.List<GameObject>();
            KameraPositionNeu Sequenz(string marker, Vector3 rotation, float fieldOfView, float distance, string footer, params GameObject[] anzeigen)
            {
                var go = Child(sequenzen, "Sequenz " + marker);
                var pivot = Child(arObjects, "Drehpunkt " + marker);
                pivots.Add(Child(pivot.transform, "DrehpunktAnzeige"));
                var position = new KameraPositionNeu { markerId = marker, rotation = rotation, cameraOfField = fieldOfView, cameraDistanz = distance, cameraDrehpunkt = pivot.transform, footerNachrichtText = footer, goAnzeigen = anzeigen };
                SerializedFields.FillDefaults(position);
                go.AddComponent<SequenzManager>().kameraPositionNeu = new[] { position };
                var station = stations.FirstOrDefault(m => m.markerName == marker);
                if (station != null) Show(director, go, station.time, station.time + 2); else go.SetActive(false); // a station the level data leaves out
                return position;
            }

            Transform Of(string marker) => sequenzen.Find("Sequenz " + marker);

            // Overview: the whole car, opaque, the tank straps' plus box.
            var einstieg = Sequenz("70020000", new Vector3(20, 200, 0), 40, 6, "footer_einstieg", karosserie, tank, tankhalterung);
            var gurte = HydrogenBox<TankgurteKlickPlusbox>("Plusbox Tankgurte", tank.transform, "tankgurte", Of("70020000"));
            gurte.skinnedMeshRenderer = tankhalterung.GetComponent<SkinnedMeshRenderer>();
            einstieg.goPlusboxen = new[] { gurte.gameObject };

            // The fuel cell: the car transparent, the stack highlighted; its housing opens, then its interior; the filters.
            var zelle = Sequenz("70020200", new Vector3(30, 120, 0), 30, 3, "footer_brennstoffzelle", stack, luftfilter, ionenfilter);
            zelle.autoTransparenz = 1;
            zelle.cameraDrehpunkt.position = stack.transform.position;
            zelle.highlightEffects = new[] { stack.GetComponent<HighlightEffect>() };
            zelle.animationLayerName = "FCStack";
            zelle.animationAbspielen = "FCStack_start";
            var gehaeuse = HydrogenBox<FCStackGehaeuseKlickPlusbox>("Plusbox Stapelgehaeuse", stack.transform, "stapelgehaeuse", Of("70020200"));
            gehaeuse.skinnedMeshRenderer = stack.GetComponent<SkinnedMeshRenderer>();
            auto.AddComponent<FCStackGehaeuseAnimation>().skinnedMeshRenderer = gehaeuse.skinnedMeshRenderer;
            var luft = HydrogenBox<LuftfilterKlickPlusbox>("Plusbox Luftfilter", luftfilter.transform, "luftfilter", Of("70020200"));
            luft.skinnedMeshRenderer = luftfilter.GetComponent<SkinnedMeshRenderer>();
            var ionen = HydrogenBox<IonenfilterKlickPlusbox>("Plusbox Ionenfilter", ionenfilter.transform, "ionenfilter", Of("70020200"));
            ionen.skinnedMeshRenderer = ionenfilter.GetComponent<SkinnedMeshRenderer>();
            gehaeuse.popupPlusbox2 = luft.gameObject;
            zelle.goPlusboxen = new[] { gehaeuse.gameObject, luft.gameObject, ionen.gameObject };

            // Refuelling: the pump starts and stops the flow and its effects.
            var tanken = Sequenz("70020300", new Vector3(15, 250, 0), 35, 4, "footer_tanken", karosserie, tank);
            var zapfsaeule = Child(Of("70020300"), "Zapfsaeule");
            var tankvorgang = zapfsaeule.AddComponent<Tankvorgangstarten>();
            (tankvorgang.nameLayer, tankvorgang.nameAnimationStart, tankvorgang.nameAnimationEnde) = ("Tanken", "Tanken_start", "Tanken_ende");
            tankvorgang.elementeEinblenden = new[] { Child(zapfsaeule.transform, "Zapfpistole") };
            tankvorgang.elementeEffekteEinblenden = new[] { Child(zapfsaeule.transform, "Wasserstoffstrom") };
            tankvorgang.materialAendernTranparent = new[] { karosserie };
            zapfsaeule.AddComponent<Button>().onClick.AddListener(tankvorgang.TankvorgangSwitchen);
            tankvorgang.elementeEinblenden[0].AddComponent<PfeilVerfolgung>();

            // The leak test: the detector counts up; a tap on it raises the alarm.
            var leck = Sequenz("70020400", new Vector3(25, 160, 0), 35, 4, "footer_lecktest", karosserie, stack, tank);
            var lecktestView = View("UILecktest", "Lecktest");
            lecktestView.transform.SetParent(Of("70020400"));
            var lecktest = lecktestView.gameObject.AddComponent<LecktestFunktion>();
            lecktest.uIDocument = lecktestView;
            (lecktest.nameLayer, lecktest.nameAnimation) = ("Lecktest", "Lecktest_start");
            var messgeraet = Child(lecktestView.transform, "Messgeraet");
            messgeraet.AddComponent<LeckpruefungEvent>();
            messgeraet.AddComponent<Button>().onClick.AddListener(messgeraet.GetComponent<LeckpruefungEvent>().TriggerEvent);

            // High-voltage switch-off: six steps, each box's tap shows the next; the refit takes them back.
            var frei = Sequenz("70020500", new Vector3(35, 90, 0), 30, 3, "footer_freischalten", karosserie, hochvolt);
            var schritte = Child(Of("70020500"), "FreischaltenSchritte").AddComponent<FreischaltenSchritte>();
            schritte.animator = animator;
            var klicks = new UnityEngine.Events.UnityAction[] { schritte.KlickAnschlussklemme, schritte.KlickWartungssteckergriff_gross, schritte.KlickWartungssteckergriff_klein,
                schritte.KlickWartungssteckergriff_zum_schloss, schritte.KlickKlemmenabdeckung_abnehmen, schritte.KlickMessgaraet_Dipolp };
            var boxen = Enumerable.Range(5, 6).Select(i => Step("Plusbox Freischalten " + i, hochvolt.transform, "freischalten-" + i, klicks[i - 5], Of("70020500"))).ToArray();
            (schritte.popupbox5, schritte.popupbox6, schritte.popupbox7, schritte.popupbox8, schritte.popupbox9, schritte.popupbox10) = (boxen[0], boxen[1], boxen[2], boxen[3], boxen[4], boxen[5]);

            var einbau = Sequenz("70020550", new Vector3(35, 90, 0), 30, 3, "footer_einbauen", karosserie, hochvolt);
            var einbauen = Child(Of("70020550"), "FreischaltenWartungssteckerEinbauen").AddComponent<FreischaltenWartungssteckerEinbauen>();
            einbauen.animator = animator;
            var zurueck = new UnityEngine.Events.UnityAction[] { einbauen.KlickKlemmenabdeckung_aufsetzen, einbauen.KlickSicherungenEntfernen, einbauen.KlickWartungssteckergriff_gross, einbauen.KlickWartungssteckergriff_klein };
            var einbauBoxen = new[] { "110", "111", "12", "13" }.Select((n, i) => Step("Plusbox Einbauen " + n, hochvolt.transform, "einbauen-" + n, zurueck[i], Of("70020550"))).ToArray();
            (einbauen.popupbox110, einbauen.popupbox111, einbauen.popupbox12, einbauen.popupbox13) = (einbauBoxen[0], einbauBoxen[1], einbauBoxen[2], einbauBoxen[3]);

            // The lift raises the car; uphill the road moves under it.
            var hebebuehne = Sequenz("70020600", new Vector3(-10, 180, 0), 45, 5, "footer_hebebuehne", karosserie, stack, tank);
            hebebuehne.istAutoObenJetzt = true;
            var hoch = Of("70020600").gameObject.AddComponent<SequenzHochfahren>();
            (hoch.nameLayer, hoch.nameAnimation) = ("Hebebuehne", "Hebebuehne_start");
            hoch.colliderHebebuehne = Child(hoch.transform, "Hebebuehne");
            hoch.colliderHebebuehne.AddComponent<ColliderSchwebebuehne>();
            var bergauf = Sequenz("70020700", new Vector3(10, 270, 0), 50, 7, "footer_bergauf", karosserie);
            bergauf.autoFaehrtBergauf = true;
            var berg = Of("70020700").gameObject.AddComponent<SequenzBergauf>();
            (berg.nameLayer, berg.nameAnimation, berg.verzoegerungInSec) = ("Bergauf", "Bergauf_start", 0.5f);
            // The control object that the uphill drive's animation shows while the car drives.
            k1.bergaufKontrolle = berg.kontrollobjektBergauf = Child(auto.transform, "BergaufKontrolle");
            k1.bergaufKontrolle.SetActive(false);
            Set(k1, "drehpunkteGos", pivots.ToArray());
            HydrogenDetails(sequenzen, auto, k1, gehaeuse, luft, ionen);

            // In AR on the real car: a tracked reference object places the model with that object's offset and scale.
            var tracking = View("UIObjectTracking", "ObjectTracking");
            var velrenia = tracking.gameObject.AddComponent<ARObjectTrackingVelrenia>();
            Set(velrenia, "uiIDocument", tracking);
            Set(velrenia, "arFirstChild", arObjects.gameObject);
            Set(velrenia, "arPositionGo", auto);
            Set(velrenia, "positionARKorrektMiraiGanz", new Vector3(0, 0, 0.5f));
            Set(velrenia, "skalierungARKorrektMiraiGanz", 1f);
        }

        // What the stations show besides: moving roads, flows and cables, the stack's inside, filters, hints,
        // the step panels, the camera-below trigger and the label scalers.
        static void HydrogenDetails(Transform sequenzen, GameObject auto, K1SprungManagerHydrogen k1, FCStackGehaeuseKlickPlusbox gehaeuse, LuftfilterKlickPlusbox luft, IonenfilterKlickPlusbox ionen)
        {
            GameObject Sequenz(string marker) => sequenzen.Find("Sequenz " + marker).gameObject;
            GameObject Flow<T>(Transform parent, string name) where T : Component
            {
                var go = Part(parent, name);
                go.GetComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Art(name + " 1"), Art(name + " 2") };
                go.AddComponent<T>();
                return go;
            }

            // Overview: the car stands on a moving road; in AR a hint shows instead.
            var einstieg = Sequenz("70020000");
            einstieg.AddComponent<FahrzeugSteht>();
            einstieg.AddComponent<WennARDannDasZeigen>().gosEinblenden = new[] { Child(einstieg.transform, "HinweisAR") };
            var strasse = Flow<TexturenBewegen>(auto.transform.parent, "Strasse");
            einstieg.AddComponent<StrasseAnzeigenUndBewegen>().strasseGo = strasse;
            Flow<TexturenBewegenZweiShader>(auto.transform, "H2Layer");
            var raeder = Child(auto.transform, "Raeder");
            raeder.AddComponent<Animator>();
            raeder.AddComponent<Animation3DObjectNurBei3D>();

            // The fuel cell: its flows of hydrogen, oxygen and water, the cable to the battery, its inside, the filters.
            var zelle = Sequenz("70020200");
            var stack = gehaeuse.skinnedMeshRenderer.transform;
            Flow<TexturenBewegenShader>(stack, "Fluss");
            Flow<TexturenBewegenShaderSauerstoff>(stack, "Sauerstoff");
            Flow<TexturenBewegenShaderSauerstoffBrennstoffzelle>(stack, "SauerstoffZelle");
            Flow<TexturenBewegenShaderWasser>(stack, "Wasser");
            Flow<TexturenBewegenShaderWasserstoff>(stack, "Wasserstoff");
            Flow<TexturenBewegenZweitesMaterial>(stack, "Kuehlmittel");
            zelle.AddComponent<StromkabelHintenBewegung>().texturenBewegenStromkabelHinten = Flow<TexturenBewegen>(auto.transform, "StromkabelHinten").GetComponent<TexturenBewegen>();
            var innen = Part(stack, "Stapelinneres");
            var inneres = HydrogenBox<FCStackInnerenKlickPlusbox>("Plusbox Stapelinneres", innen.transform, "stapelinneres", zelle.transform);
            inneres.skinnedMeshRenderer = innen.GetComponent<SkinnedMeshRenderer>();
            (inneres.popupPlusbox1, inneres.popupPlusbox2) = (Child(innen.transform, "PlusboxInnen1"), Child(innen.transform, "PlusboxInnen2"));
            auto.AddComponent<FCStackInnereAnimation>().skinnedMeshRenderer = inneres.skinnedMeshRenderer;
            var zellen = HydrogenBox<FCStackBrennstoffzelle>("Plusbox Zelle", innen.transform, "zelle", zelle.transform);
            zellen.skinnedMeshRenderer = inneres.skinnedMeshRenderer;
            zellen.materialAendernInnenleben = innen.GetComponent<MaterialAendern>();
            HydrogenBox<BrennstoffzelleKlickPlusbox>("Plusbox Brennstoffzelle", stack, "brennstoffzelle", zelle.transform).materialAendernBrennstoffzelleGehause = stack.GetComponent<MaterialAendern>();
            var ionenfilter = ionen.skinnedMeshRenderer;
            HydrogenBox<IonenfilterKennenlernenKlickPlusbox>("Plusbox Ionenfilter kennenlernen", ionenfilter.transform, "ionenfilter-kennenlernen", zelle.transform).skinnedMeshRenderer = ionenfilter;
            zelle.AddComponent<IonenfilterEinfahren>().skinnedMeshRenderer = ionenfilter;
            var filter = zelle.AddComponent<BlendShapeController>();
            (filter.skinnedMeshRenderer, filter.blendShapeIndex) = (luft.skinnedMeshRenderer, 1);
            zelle.AddComponent<AnimationManuellAusloesen>();

            // Refuelling: the step panels with their arrows, page count and progress, and the cockpit display.
            var tanken = Sequenz("70020300");
            StepPanels<CanvasVideoErweitert>(tanken.transform, "CanvasVideoErweitert");
            var cockpit = StepPanels<CanvasVideoErweitertCocpit>(tanken.transform, "CanvasVideoErweitertCocpit");
            cockpit.displayObjects = cockpit.panels.Select(p => Child(cockpit.transform, "Display " + p.name)).ToArray();
            tanken.AddComponent<AnimationPerButtonAusloesen>();

            // Switch-off: the warning signs on the roof, the task sheet.
            var frei = Sequenz("70020500");
            var hinweise = frei.AddComponent<FreischaltenHinweise>();
            hinweise.animator = k1.animator;
            UiButton<Button>("WarnhinweiseDach", frei.transform, hinweise.KlickWarnhinweiseDach);
            frei.AddComponent<AufgabenblattStarten>();
            frei.AddComponent<Zahn5VideoContrainer>();

            // Uphill: the road and its speed; the car holds the end of the climb.
            var bergauf = Sequenz("70020700");
            bergauf.AddComponent<StrasseAnzeigenUndBewegenBergauf>().strasseGo = strasse;
            bergauf.AddComponent<GeschwindigkeitTexturenAendern>().texturenBewegens = new[] { strasse.GetComponent<TexturenBewegen>() };
            var ende = Child((bergauf.GetComponent<SequenzBergauf>().kindelement = Child(bergauf.transform, "kindelement")).transform, "AmEnde").AddComponent<AufDasEndeDerAnimationSpringen>();
            (ende.animationName, ende.layerIndex) = ("Bergauf_start", k1.animator.GetLayerIndex("Bergauf"));

            // The lift: tapping its colliders plays the timeline on or jumps to a station.
            var hebebuehne = Sequenz("70020600");
            Child(hebebuehne.transform, "Weiterfahren").AddComponent<ColliderPlayTimeline>();
            Child(hebebuehne.transform, "ZurBergfahrt").AddComponent<ColliderSpringeAufTimlineMarker>().springeAufMarker = "70020700";
            Child(hebebuehne.transform, "Startknopf").AddComponent<ColliderSpringeAufTimlineMarkerStartKnopf>().springeAufMarker = "70020000";

            // Plus boxes below the car when the camera is below it; the labels keep their size with distance.
            var unten = k1.gameObject.AddComponent<CameraUntenTrigger>();
            (unten.referenceObject, unten.k1SprungManager) = (auto.transform, k1);
            Label<ScaleByDistanceAndFOV>(gehaeuse.gameObject, stack);
            Label<DistanzKameraObjekteSkalierung>(luft.gameObject, luft.skinnedMeshRenderer.transform);
            Label<DistanzKameraObjekteSkalierungOptimiert>(ionen.gameObject, ionenfilter.transform);
        }

        // A label's line from its box to the part (a line prefab under the scene's prefabs), and its scaler.
        static void Label<T>(GameObject box, Transform part) where T : Component
        {
            var lines = box.AddComponent<MultiLineRenderer>();
            lines.startPoint = box.transform;
            lines.targetPoints = new[] { part };
            lines.linePrefab = Child(Object.FindObjectsOfType<Transform>(true).First(t => t.name == "Prefabs"), "Linie");
            lines.linePrefab.AddComponent<LineRenderer>();
            box.AddComponent<T>();
        }

        // Three step panels with their arrows, page count and progress bar.
        static T StepPanels<T>(Transform parent, string name) where T : Component
        {
            var canvas = Child(parent, name);
            var pager = canvas.AddComponent<T>();
            Set(pager, "panels", Enumerable.Range(1, 3).Select(i => Child(canvas.transform, "Panel" + i)).ToArray());
            foreach (var (field, button) in new[] { ("buttonPfeilLinks", "ButtonLinksClick"), ("buttonPfeilRechts", "ButtonRechtsClick") })
            {
                var b = UiButton<Button>(field, canvas.transform, () => PlayerLoop.Call(pager, button));
                b.gameObject.AddComponent<Image>();
                Set(pager, field, b);
            }
            var bar = Child(canvas.transform, "progressBar").AddComponent<ProgressBar>();
            (bar.mask, bar.fill) = (Child(bar.transform, "Mask").AddComponent<Image>(), Child(bar.transform, "Fill").AddComponent<Image>());
            Set(pager, "progressBar", bar);
            return pager;
        }

        // A part of the car: a skinned mesh (blend shapes, materials) that can be highlighted and switch opaque/transparent.
        static GameObject Part(Transform parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Art(name + " opak");
            go.AddComponent<HighlightEffect>();
            var material = go.AddComponent<MaterialAendern>();
            Set(material, "materialOpaqs", new[] { go.GetComponent<SkinnedMeshRenderer>().sharedMaterial });
            Set(material, "materialTransparents", new[] { Art(name + " transparent") });
            return go;
        }

        static Material Art(string name) => (Material)Assets.Placeholder(typeof(Material), name);

        // A plus box of the lesson at a part: the info box (points once per uuid), with its target for the arrow;
        // a tap also calls the part's handler (T's KlickPlusbotton), as the inspector wires it. It belongs to its
        // station's sequence, which shows and hides it with the station.
        static T HydrogenBox<T>(string name, Transform part, string uuid, Transform sequenz) where T : MonoBehaviour
        {
            var box = PlusBox<PlusTextBoxExtendedObenStandardHideZahn5>(name, part, name);
            box.transform.SetParent(sequenz, true);
            box.uuid = "hydrogen-" + uuid;
            box.namePlusbox = name;
            box.secHidden = 30;
            box.gameObject.AddComponent<ObjectToCameraY>();
            var handler = box.gameObject.AddComponent<T>();
            box.GetComponent<Button>().onClick.AddListener(() => PlayerLoop.Call(handler, "KlickPlusbotton"));
            return handler;
        }

        // A step's plus box whose tap also calls the step's handler.
        static GameObject Step(string name, Transform part, string uuid, UnityEngine.Events.UnityAction klick, Transform sequenz)
        {
            var box = PlusBox<PlusTextBoxExtendedObenStandardHideZahn5>(name, part, name);
            box.transform.SetParent(sequenz, true);
            box.uuid = "hydrogen-" + uuid;
            box.namePlusbox = name;
            box.GetComponent<Button>().onClick.AddListener(klick);
            box.gameObject.AddComponent<ObjectToCameraZ>();
            return box.gameObject;
        }
    }
}
