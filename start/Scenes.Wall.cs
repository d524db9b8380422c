// The lighting wall in scene beleuchtungswand: the wall's elements and their sockets (from
// Assets/Beleuchtungswand/Wand.json), the simulation (BeleuchtungswandManager), the wiring trainer
// (K1L2Manager) with its three views, the switches and fuses the trainee taps, the cable prefabs, the
// voltmeter search, the templates (Vorlagen.json) and the two exercises (Aufgaben.json).
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static void Wall()
        {
            var wand = JObject.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "Assets", "Beleuchtungswand", "Wand.json")));
            var shader = Shader.Find("Universal Render Pipeline/Lit");
            var elemente = wand["elemente"].Select(e =>
            {
                var so = ScriptableObject.CreateInstance<ElementMainSO>();
                JsonUtility.FromJsonOverwrite(e.ToString(), so);
                so.name = so.nameElement;
                so.material = new Material(shader);
                return so;
            }).ToArray();
            ElementMainSO Element(string name) => elemente.First(e => e.nameElement == name);

            // The simulation and the elements it knows by role.
            var manager = Add<BeleuchtungswandManager>("BeleuchtungswandManager");
            manager.elementMainSOs = elemente;
            manager.emBatterieSO = Element("Batterie");
            manager.relaysSO = elemente.Where(e => e.relays.Length > 0).ToArray();
            manager.schliesserrelaySO = elemente.First(e => e.schliesserrelays.Length > 0);
            manager.blinkRelaySO = elemente.First(e => e.blinkRelays.Length > 0);
            manager.leisteLWRSO = elemente.First(e => e.leisteLWRs.Length > 0);
            manager.motorenLWRSO = elemente.Where(e => e.motorLWRs.Length > 0).ToArray();
            manager.verbraucherMotorLinks = manager.motorenLWRSO[0];
            manager.verbraucherMotorRechts = manager.motorenLWRSO[1];
            manager.motorLWRs0Eingang15 = manager.motorenLWRSO[0].motorLWRs[0].eingang15;
            manager.motorLWRs0EingangG = manager.motorenLWRSO[0].motorLWRs[0].eingangG;
            manager.motorLWRs1Eingang15 = manager.motorenLWRSO[1].motorLWRs[0].eingang15;
            manager.motorLWRs1EingangG = manager.motorenLWRSO[1].motorLWRs[0].eingangG;
            manager.verbraucherLWRSLinks1 = Element("Widerstand LWR links");
            manager.verbraucherLWRSRechts1 = Element("Widerstand LWR rechts");
            manager.verbraucherLWRWiederstaende = new[] { 100f, 150f, 200f, 250f, 300f };
            manager.listeMinusPole = wand["listeMinusPole"].Select(t => (string)t).ToList();
            manager.sicherungenStromstaerken = new[] { 3f, 5f, 7.5f, 10f, 15f, 20f };
            manager.sicherungenMaterialien = manager.sicherungenStromstaerken.Select(a => new Material(shader) { name = "Sicherung " + a + " A" }).ToArray();

            // A socket per connector, a row per element; its id, kind and element as the inspector holds them.
            var stecker = new GameObject("Stecker");
            int reihe = 0;
            foreach (var gruppe in wand["stecker"].GroupBy(s => (string)s["element"]))
            {
                int spalte = 0;
                foreach (var s in gruppe)
                {
                    var socket = new GameObject("Stecker " + s["steckerId"]).AddComponent<K1L2CollisonStecker>();
                    socket.steckerId = (int)s["steckerId"];
                    socket.art = (string)s["art"];
                    socket.elementMainSO = Element(gruppe.Key);
                    socket.gameObject.AddComponent<MeshCollider>();
                    socket.transform.SetParent(stecker.transform);
                    socket.transform.position = new Vector3(spalte++ * 0.05f, reihe * 0.1f, 0);
                }
                reihe++;
            }

            // The switches the trainee taps on the wall and the car.
            Add<K1L2CollisonBatterie>("Hauptschalter");
            Add<K1L2CollisonZundung>("Zuendschloss");
            Add<K1L2CollisonBlinker>("Blinkerhebel");
            Add<K1L2CollisonBremslichtschalter>("Bremspedal");
            Add<K1L2CollisonFernlichtHinten>("FernlichtHinten");
            Add<K1L2CollisonFernlichtVor>("FernlichtVor");
            Add<K1L2CollisonLichtPodest>("LichtPodest");
            Add<K1L2CollisonLichtSchalter>("Lichtschalter");
            Add<K1L2CollisonLichtSchalterLinks>("LichtschalterLinks");
            Add<K1L2CollisonLichtSchalterRechts>("LichtschalterRechts");
            Add<K1L2CollisonLichtSchalterVorZuruck>("LichtschalterZiehen");
            Add<K1L2CollisonSchalter82aLinks>("Schalter82aLinks");
            Add<K1L2CollisonSchalter82aRechts>("Schalter82aRechts");
            Add<K1L2CollisonSchalterBeiRelay>("SchalterBeiRelais");
            Add<K1L2CollisonSchalterHoehenverstellung>("Hoehenverstellung");
            Add<K1L2CollisonWarnblinkanlage>("Warnblinkschalter");

            // The fuses in their boxes, and in fuse mode a tap target per fuse and current.
            var sicherungenCollider = new GameObject("sicherungenColliderGo");
            foreach (var sicherung in elemente.SelectMany(e => e.sicherungs.SelectMany(s => s.sicherungEinzels).Concat(e.sicherung2s.SelectMany(s => s.sicherungEinzels))))
            {
                var go = new GameObject("Sicherung " + sicherung.sicherungId);
                go.AddComponent<MeshRenderer>().materials = new[] { new Material(shader), new Material(shader) };
                go.AddComponent<SicherungMaterialWechsel>().sicherungsId = sicherung.sicherungId;
                sicherung.gameObject = go;
                foreach (float a in manager.sicherungenStromstaerken)
                {
                    var tap = new GameObject("Sicherung " + sicherung.sicherungId + " " + a + "A").AddComponent<K1L2CollisonSicherung>();
                    tap.sicherungsId = sicherung.sicherungId;
                    tap.sicherung = a.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    tap.transform.SetParent(sicherungenCollider.transform);
                }
            }

            // The wiring trainer: its three views, the templates, a cable prefab per colour (5 = yellow measuring cable).
            var trainer = Add<K1L2Manager>("K1L2Manager");
            View("uIDocument", "Beleuchtungswand").transform.SetParent(trainer.transform);
            View("uIDocumentKlemmbezeichnung", "BeleuchtungswandKlemmen").transform.SetParent(trainer.transform);
            View("uIDocumentSchaltungenSpeichern", "BeleuchtungswandSchaltungen").transform.SetParent(trainer.transform);
            var vorlagen = Add<Vorlagen>("Vorlagen");
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.dataPath, "Assets", "Beleuchtungswand", "Vorlagen.json")), vorlagen);
            trainer.alleSteckerColliders = stecker.GetComponentsInChildren<K1L2CollisonStecker>().Select(s => s.gameObject).ToArray();
            trainer.prefabSteckers = Enumerable.Range(0, 6).Select(KabelPrefab).ToArray();
            trainer.imageFarbeStecker = Enumerable.Range(0, 6).Select(i => (Sprite)Assets.Placeholder(typeof(Sprite), "Farbe " + i)).ToArray();
            trainer.sicherungenZeichenketteDefault = manager.SicherungenZeichenketteAuslesen();
            // Delete mode's two confirm popups, their buttons wired as in the inspector.
            void Popup(string name, params (string knopf, UnityEngine.Events.UnityAction klick)[] knoepfe)
            {
                var popup = new GameObject(name);
                foreach (var (knopf, klick) in knoepfe) OnClick(popup, knopf, klick);
                popup.SetActive(false);
            }
            Popup("popupKabelLoeschen", ("KabelLoeschenJa", () => trainer.DiesesKabelLoeschen("redoDialogbox")), ("KabelLoeschenNein", trainer.DiesesKabelNichtLoeschen));
            Popup("popupVerbindungenLoeschen", ("AlleLoeschenJa", () => trainer.ResetSteckerVerbindungen()), ("AlleLoeschenNein", trainer.PopupVerbidnungenAufloesenSchliessen));
            Tree(new GameObject("musterloesungUeberschriftGo"), "Name").AddComponent<TMPro.TextMeshProUGUI>();
            Tree(new GameObject("schaltungFuerAlle"), "Zeichnung").AddComponent<UnityEngine.UI.Image>();

            // The wiring-harness view of the car: labels with a line to their part, and the cable runs drawn from plus
            // (thin) to their target (thick).
            GameObject Teil(string name) { var go = new GameObject(name); go.AddComponent<LineRenderer>(); return go; }
            var batterieAuto = new GameObject("Batterie Auto").transform;
            var scheinwerferAuto = new GameObject("Scheinwerfer links Auto").AddComponent<BeleuchtungswandZielLinie>().transform;
            scheinwerferAuto.position = new Vector3(1, 0.5f, 2);
            var bezeichnung = Teil("Bezeichnung Batterie").AddComponent<LineBetweenTwoObjects>();
            bezeichnung.targetObject = batterieAuto;
            var leitung = Teil("Leitung Abblendlicht").AddComponent<LineBetweenTwoObjectsLinieStaerkeBeleuchtungswand>();
            (leitung.startTargetObject, leitung.targetObject) = (batterieAuto, scheinwerferAuto);
            var masse = Teil("Leitung Masse").AddComponent<LineBetweenTwoObjectsLinieStaerke>();
            (masse.startTargetObject, masse.targetObject) = (scheinwerferAuto, batterieAuto);
            trainer.schaltungenBezeichnungenAuto = new[] { bezeichnung.gameObject };
            trainer.schaltungenVerkabelungenAuto = new[] { leitung.gameObject, masse.gameObject };

            // A trace mark on the wall: tapping it shows the ids it traces.
            var spur = Add<TestNachverfolgungLayer>("Nachverfolgung");
            (spur.verbindungId, spur.posId, spur.steckerId) = ("75-176", "1", "75");
            var spurKnopf = Add<MeshRenderer>("Nachverfolgung 75").gameObject.AddComponent<ErstelleMaterialInRuntime>();
            spurKnopf.testNachverfolgungLayer = spur;

            // The 3D camera's second view, which the reset (NewPosition) switches to: the car behind the wall, the models
            // turned half round.
            Object.FindObjectOfType<Camera3DBewegungBeleuchtungswand>().rotGolf = new Vector3(0, 180, 0);

            // The voltmeter's search, with the asset it keeps its result in.
            var messen = Add<BeleuchtungswandSpannungMessenManager>("BeleuchtungswandSpannungMessenManager");
            messen.emMessenSpannungSO = ScriptableObject.CreateInstance<ElementMainSO>();
            messen.emMessenSpannungSO.messenSpannungs = new[] { new MessenSpannung { nameElement = "Messgerät" } };

            // On entering: the last circuit. At the station "Build your own circuit", Weiter starts exercise 1, and its
            // last Weiter exercise 2 (their starters shown by the timeline while each runs).
            Add<BeleuchtungswandLetzteSchaltungStarten>("LetzteSchaltungStarten");
            var aufgaben = View("UIAufgaben", "BeleuchtungswandAufgaben").gameObject.AddComponent<BeleuchtungswandAufgabenManager>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.dataPath, "Assets", "Beleuchtungswand", "Aufgaben.json")), aufgaben);
            var lesson = Object.FindObjectOfType<GameManagerModuleExtended>().timeline;
            var timeline = (UnityEngine.Timeline.TimelineAsset)lesson.playableAsset;
            var plusbox = Add<PlusTextBoxExtendedNurPlusMitAnimation>("PlusboxAufgabe");
            plusbox.gameObject.AddComponent<Animator>();
            plusbox.textPunkteMain = new GameObject("textPunkteMain").AddComponent<TMPro.TextMeshProUGUI>();
            plusbox.textPunkteMain.transform.SetParent(plusbox.transform);
            plusbox.gameObject.SetActive(false);
            var marker = Stations(lesson).FirstOrDefault(m => m.markerName == "10020022");
            if (marker == null) return; // the level data leaves the station out
            double station = marker.time;
            var ablauf = timeline.CreateTrack<UnityEngine.Timeline.MarkerTrack>("Übungen");
            Show(lesson, Add<BeleuchtungswandAufgabe1Starten>("Aufgabe1Starten").gameObject, station + 0.2, station + 0.9);
            ablauf.CreateMarker<VMarkerPause>(station + 0.25);
            Show(lesson, Add<BeleuchtungswandAufgabe2Starten>("Aufgabe2Starten").gameObject, station + 1, station + 1.9);
            ablauf.CreateMarker<VMarkerPause>(station + 1.05);
        }

        // A cable prefab: short and long hose (children 0, 1), the two plugs (children 2, 3), tap to delete on the cable.
        static GameObject KabelPrefab(int farbe)
        {
            var prefab = new GameObject("Kabel " + farbe);
            var ident = prefab.AddComponent<SteckerVerbindungIdent>();
            ident.kabelKurzGo = Tree(prefab, "kabelKurz");
            ident.kabelLangGo = Tree(prefab, "kabelLang");
            foreach (var hose in new[] { ident.kabelKurzGo, ident.kabelLangGo })
            {
                hose.AddComponent<MegaFiers.MegaHose>();
                hose.AddComponent<MeshCollider>();
                hose.AddComponent<KlickAufKabel>();
            }
            ident.stecker1 = Tree(prefab, "Stecker1").AddComponent<MeshRenderer>();
            ident.stecker2 = Tree(prefab, "Stecker2").AddComponent<MeshRenderer>();
            ident.seilKurz = ident.kabelKurzGo.AddComponent<MeshRenderer>();
            ident.seilLang = ident.kabelLangGo.AddComponent<MeshRenderer>();
            return Prefab.Asset(prefab);
        }
    }
}
