// The fuel-cell car lesson (scene hydrogen): the car's parts under the AR objects with its animator (a controller
// as data), K1SprungManagerHydrogen on its view, and one camera sequence a station (a SequenzManager whose object
// the timeline's activation track turns on at the station): the overview, the fuel-cell stack, refuelling, the
// leak test, the high-voltage switch-off and refit steps, the lift and the uphill drive, each with its plus boxes.
using System.IO;
using System.Linq;
using HighlightPlus;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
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
            animator.runtimeAnimatorController = RuntimeAnimatorController.FromFile(Path.Combine(Application.dataPath, "Assets", "Animators", "Hydrogen.json"));
            var karosserie = Part(auto.transform, "Karosserie");
            var stack = Part(auto.transform, "Brennstoffzellenstapel");
            var tank = Part(auto.transform, "Tank");
            var tankhalterung = Part(auto.transform, "Tankhalterung");
            var luftfilter = Part(auto.transform, "Luftfilter");
            var ionenfilter = Part(auto.transform, "Ionenfilter");
            var hochvolt = Part(auto.transform, "Hochvoltsystem");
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
            var timeline = (TimelineAsset)GameObject.Find("Timeline").GetComponent<PlayableDirector>().playableAsset;
            var stations = timeline.GetOutputTracks().SelectMany(t => t.GetMarkers()).OfType<VMarker>().OrderBy(m => m.time).ToList();
            var sequenzen = new GameObject("Sequenzen").transform;
            var pivots = new System.Collections.Generic.List<GameObject>();
            KameraPositionNeu Sequenz(string marker, Vector3 rotation, float fieldOfView, float distance, string footer, params GameObject[] anzeigen)
            {
                var go = Child(sequenzen, "Sequenz " + marker);
                var pivot = Child(arObjects, "Drehpunkt " + marker);
                pivots.Add(Child(pivot.transform, "DrehpunktAnzeige"));
                var position = new KameraPositionNeu { markerId = marker, rotation = rotation, cameraOfField = fieldOfView, cameraDistanz = distance, cameraDrehpunkt = pivot.transform, footerNachrichtText = footer, goAnzeigen = anzeigen };
                SerializedFields.FillDefaults(position);
                go.AddComponent<SequenzManager>().kameraPositionNeu = new[] { position };
                var station = stations.First(m => m.markerName == marker);
                var track = timeline.CreateTrack<ActivationTrack>(go.name);
                track.boundObject = go;
                track.CreateClip(station.time, 2);
                go.SetActive(false);
                return position;
            }

            // Overview: the whole car, opaque, the tank straps' plus box.
            var einstieg = Sequenz("70020000", new Vector3(20, 200, 0), 40, 6, "footer_einstieg", karosserie, tank, tankhalterung);
            var gurte = HydrogenBox<TankgurteKlickPlusbox>("Plusbox Tankgurte", tank.transform, "tankgurte");
            gurte.skinnedMeshRenderer = tankhalterung.GetComponent<SkinnedMeshRenderer>();
            einstieg.goPlusboxen = new[] { gurte.gameObject };

            // The fuel cell: the car transparent, the stack highlighted; its housing opens, then its interior; the filters.
            var zelle = Sequenz("70020200", new Vector3(30, 120, 0), 30, 3, "footer_brennstoffzelle", stack, luftfilter, ionenfilter);
            zelle.autoTransparenz = 1;
            zelle.highlightEffects = new[] { stack.GetComponent<HighlightEffect>() };
            zelle.animationLayerName = "FCStack";
            zelle.animationAbspielen = "FCStack_start";
            var gehaeuse = HydrogenBox<FCStackGehaeuseKlickPlusbox>("Plusbox Stapelgehaeuse", stack.transform, "stapelgehaeuse");
            gehaeuse.skinnedMeshRenderer = stack.GetComponent<SkinnedMeshRenderer>();
            auto.AddComponent<FCStackGehaeuseAnimation>().skinnedMeshRenderer = gehaeuse.skinnedMeshRenderer;
            var luft = HydrogenBox<LuftfilterKlickPlusbox>("Plusbox Luftfilter", luftfilter.transform, "luftfilter");
            luft.skinnedMeshRenderer = luftfilter.GetComponent<SkinnedMeshRenderer>();
            var ionen = HydrogenBox<IonenfilterKlickPlusbox>("Plusbox Ionenfilter", ionenfilter.transform, "ionenfilter");
            ionen.skinnedMeshRenderer = ionenfilter.GetComponent<SkinnedMeshRenderer>();
            gehaeuse.popupPlusbox2 = luft.gameObject;
            zelle.goPlusboxen = new[] { gehaeuse.gameObject, luft.gameObject, ionen.gameObject };

            // Refuelling: the pump starts and stops the flow and its effects.
            var tanken = Sequenz("70020300", new Vector3(15, 250, 0), 35, 4, "footer_tanken", karosserie, tank);
            var zapfsaeule = Child(sequenzen.Find("Sequenz 70020300"), "Zapfsaeule");
            var tankvorgang = zapfsaeule.AddComponent<Tankvorgangstarten>();
            (tankvorgang.nameLayer, tankvorgang.nameAnimationStart, tankvorgang.nameAnimationEnde) = ("Tanken", "Tanken_start", "Tanken_ende");
            tankvorgang.elementeEinblenden = new[] { Child(zapfsaeule.transform, "Zapfpistole") };
            tankvorgang.elementeEffekteEinblenden = new[] { Child(zapfsaeule.transform, "Wasserstoffstrom") };
            tankvorgang.materialAendernTranparent = new[] { karosserie };
            zapfsaeule.AddComponent<Button>().onClick.AddListener(tankvorgang.TankvorgangSwitchen);

            // The leak test: the detector counts up; a tap on it raises the alarm.
            var leck = Sequenz("70020400", new Vector3(25, 160, 0), 35, 4, "footer_lecktest", karosserie, stack, tank);
            var lecktestView = View("UILecktest", "Lecktest");
            lecktestView.transform.SetParent(sequenzen.Find("Sequenz 70020400"));
            var lecktest = lecktestView.gameObject.AddComponent<LecktestFunktion>();
            lecktest.uIDocument = lecktestView;
            (lecktest.nameLayer, lecktest.nameAnimation) = ("Lecktest", "Lecktest_start");
            var messgeraet = Child(lecktestView.transform, "Messgeraet");
            messgeraet.AddComponent<LeckpruefungEvent>();
            messgeraet.AddComponent<Button>().onClick.AddListener(messgeraet.GetComponent<LeckpruefungEvent>().TriggerEvent);

            // High-voltage switch-off: six steps, each box's tap shows the next; the refit takes them back.
            var frei = Sequenz("70020500", new Vector3(35, 90, 0), 30, 3, "footer_freischalten", karosserie, hochvolt);
            var schritte = Child(sequenzen.Find("Sequenz 70020500"), "FreischaltenSchritte").AddComponent<FreischaltenSchritte>();
            schritte.animator = animator;
            var klicks = new UnityEngine.Events.UnityAction[] { schritte.KlickAnschlussklemme, schritte.KlickWartungssteckergriff_gross, schritte.KlickWartungssteckergriff_klein,
                schritte.KlickWartungssteckergriff_zum_schloss, schritte.KlickKlemmenabdeckung_abnehmen, schritte.KlickMessgaraet_Dipolp };
            var boxen = Enumerable.Range(5, 6).Select(i => Step("Plusbox Freischalten " + i, hochvolt.transform, "freischalten-" + i, klicks[i - 5])).ToArray();
            (schritte.popupbox5, schritte.popupbox6, schritte.popupbox7, schritte.popupbox8, schritte.popupbox9, schritte.popupbox10) = (boxen[0], boxen[1], boxen[2], boxen[3], boxen[4], boxen[5]);

            var einbau = Sequenz("70020550", new Vector3(35, 90, 0), 30, 3, "footer_einbauen", karosserie, hochvolt);
            var einbauen = Child(sequenzen.Find("Sequenz 70020550"), "FreischaltenWartungssteckerEinbauen").AddComponent<FreischaltenWartungssteckerEinbauen>();
            einbauen.animator = animator;
            var zurueck = new UnityEngine.Events.UnityAction[] { einbauen.KlickKlemmenabdeckung_aufsetzen, einbauen.KlickSicherungenEntfernen, einbauen.KlickWartungssteckergriff_gross, einbauen.KlickWartungssteckergriff_klein };
            var einbauBoxen = new[] { "110", "111", "12", "13" }.Select((n, i) => Step("Plusbox Einbauen " + n, hochvolt.transform, "einbauen-" + n, zurueck[i])).ToArray();
            (einbauen.popupbox110, einbauen.popupbox111, einbauen.popupbox12, einbauen.popupbox13) = (einbauBoxen[0], einbauBoxen[1], einbauBoxen[2], einbauBoxen[3]);

            // The lift raises the car; uphill the road moves under it.
            var hebebuehne = Sequenz("70020600", new Vector3(-10, 180, 0), 45, 5, "footer_hebebuehne", karosserie, stack, tank);
            hebebuehne.istAutoObenJetzt = true;
            var hoch = sequenzen.Find("Sequenz 70020600").gameObject.AddComponent<SequenzHochfahren>();
            (hoch.nameLayer, hoch.nameAnimation) = ("Hebebuehne", "Hebebuehne_start");
            hoch.colliderHebebuehne = Child(hoch.transform, "Hebebuehne");
            hoch.colliderHebebuehne.AddComponent<ColliderSchwebebuehne>();
            var bergauf = Sequenz("70020700", new Vector3(10, 270, 0), 50, 7, "footer_bergauf", karosserie);
            bergauf.autoFaehrtBergauf = true;
            var berg = sequenzen.Find("Sequenz 70020700").gameObject.AddComponent<SequenzBergauf>();
            (berg.nameLayer, berg.nameAnimation, berg.verzoegerungInSec) = ("Bergauf", "Bergauf_start", 0.5f);
            // The control object that the uphill drive's animation shows while the car drives.
            k1.bergaufKontrolle = berg.kontrollobjektBergauf = Child(auto.transform, "BergaufKontrolle");
            k1.bergaufKontrolle.SetActive(false);
            Set(k1, "drehpunkteGos", pivots.ToArray());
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
        // a tap also calls the part's handler (T's KlickPlusbotton), as the inspector wires it.
        static T HydrogenBox<T>(string name, Transform part, string uuid) where T : MonoBehaviour
        {
            var box = PlusBox<PlusTextBoxExtendedObenStandardHideZahn5>(name, part, name, "ShowHideText");
            box.uuid = "hydrogen-" + uuid;
            box.namePlusbox = name;
            box.secHidden = 30;
            Child(box.transform, "Ziel").AddComponent<PlusMinusButtonZiel>();
            var handler = box.gameObject.AddComponent<T>();
            box.GetComponent<Button>().onClick.AddListener(() => PlayerLoop.Call(handler, "KlickPlusbotton"));
            return handler;
        }

        // A step's plus box whose tap also calls the step's handler.
        static GameObject Step(string name, Transform part, string uuid, UnityEngine.Events.UnityAction klick)
        {
            var box = PlusBox<PlusTextBoxExtendedObenStandardHideZahn5>(name, part, name, "ShowHideText");
            box.uuid = "hydrogen-" + uuid;
            box.namePlusbox = name;
            Child(box.transform, "Ziel").AddComponent<PlusMinusButtonZiel>();
            box.GetComponent<Button>().onClick.AddListener(klick);
            return box.gameObject;
        }
    }
}
