// The circuit lessons of the first module (scene schaltungen): its five 3D steps with their managers, tap targets
// and info boxes, and the module's bottom menu (K1SprungManager). All steps stand in the scene at once.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        static void Circuits()
        {
            var menu = Add<K1SprungManager>("K1SprungManager");
            menu.aktuelleSzene = "schaltungen";
            menu.uIDocument = View("UIK1Sprung", "K1Sprung");

            var s1 = Step<K1L1S1Manager>("K1L1S1", 0);
            s1.plusboxenGo = InfoBoxes(s1, 5, i => i == 3 ? s1.LeistungsBrechnungPlusboxAktivieren : null);
            var switch1 = Tap<K1CollisonStartSchalter>(s1, "S1Schalter");
            switch1.plusTextBoxExtendedNurPlusMitAnimation = SwitchBox(switch1, "S1SchalterPlus");
            // The lamp model's test script lies on the bulb, switched off as it logs every frame.
            s1.lichtGluehbirne = new GameObject("S1Gluehbirne");
            s1.lichtGluehbirne.AddComponent<LampeTest>().enabled = false;

            var s2 = Step<K1L1S2Manager>("K1L1S2", 0);
            s2.plusboxenGo = InfoBoxes(s2, 3, i => new UnityAction[] { s2.ClickPlus1, s2.ClickPlus2, s2.ClickPlus3 }[i]);
            s2.multimeterGo = Children(s2, "Multimeter", 3);
            s2.multimeterActive = new bool[3];
            s2.lichtGluehbirne = new GameObject("S2Gluehbirne");
            var switch2 = Tap<K1L1S2CollisonStartSchalter>(s2, "S2Schalter");
            switch2.plusTextBoxExtendedNurPlusMitAnimation = SwitchBox(switch2, "S2SchalterPlus");

            var s3 = Step<K1L1S3Manager>("K1L1S3", 1);
            s3.plusboxenGo = InfoBoxes(s3, 3);
            var switch3 = Tap<K1L1S3CollisonStartSchalter>(s3, "S3Schalter");
            switch3.plusTextBoxExtendedNurPlusMitAnimation = SwitchBox(switch3, "S3SchalterPlus");
            Tap<K1L1S3CollisonKabel>(s3, "S3Kabel").plusTextBoxExtendedNurPlusMitAnimation = switch3.plusTextBoxExtendedNurPlusMitAnimation;

            var s4 = Step<K1L1S4Manager>("K1L1S4", 3);
            s4.plusboxenGo = InfoBoxes(s4, 6, i => new UnityAction[] { s4.PlusboxClick1, s4.PlusboxClick2, s4.PlusboxClick3, null, null, null }[i]);
            (s4.kupferStangeGo, s4.kupferMaterialOpaq, s4.kupferMaterialTrans) = Model(s4, "S4Kupferstange");
            s4.handButton = UiButton<Button>("S4HandButton", null, s4.HandEinAus);
            Child(s4.handButton.transform, "Text").AddComponent<TextMeshProUGUI>();
            Tap<K1L1S4CollisonMagnet>(s4, "S4Magnet");

            var s5 = Step<K1L1S5Manager>("K1L1S5", 4);
            s5.animator.runtimeAnimatorController = Controller("K1L1S5");
            s5.plusboxenGo = InfoBoxes(s5, 7, i => i == 0 ? s5.PlusboxClick1 : null);
            (s5.gehaeuseGo, s5.gehaeuseMaterialOpaq, s5.gehaeuseMaterialTrans) = Model(s5, "S5Gehaeuse");
            s5.lampeGo = new GameObject("S5Lampe");
            s5.lampeLight = s5.lampeGo.AddComponent<Light>();
            Tap<K1L1S5CollisonWindrad>(s5, "S5Windrad");
            s5.gehaeuseGo.AddComponent<K1L1S5CollisonStator>();

            menu.animatorL1 = new[] { s1.animator, s2.animator, s3.animator, s4.animator, s5.animator };
            // The older info-box kinds at the steps: on top of the circuit a box that opens once, below the
            // measurement one with its text, at the cable one with a label and an extra text, at the magnet a plus that
            // stays active, at the wind wheel one that counts every click.
            PlusBox<PlusTextBoxExtendedObenStandard>("S1Oben", s1.transform, "S1Oben");
            PlusBox<PlusTextBoxUnten>("S2Unten", s2.transform, "S2Unten");
            PlusBox<PlusTextBox>("S3Plustext", s3.transform, "S3Plustext");
            OwnParts(PlusBox<PlusTextBoxExtendedNurPlusMitAnimationPlusAktiv>("S4Plus", s4.transform, ""));
            OwnParts(PlusBox<PlusTextBoxExtendedNurPlusMitAnimationPunkteImmerZaehlen>("S5Plus", s5.transform, "")).mehrmalsBenutzenMoeglich = true;

            // At the last station of the first unit (free to all) the timeline shows AboDialogbox: without a
            // subscription its box opens the shop and holds the lesson (a signal takes each Weiter back to it), with
            // one its box leads on to level 2 (Weiter plays on).
            var manager = UnityEngine.Object.FindObjectOfType<GameManagerModuleExtended>();
            var director = manager.timeline;
            var marker = Stations(director).FirstOrDefault(m => m.markerName == "10010040");
            if (marker == null) return; // no level data loaded: the scene was started on its own
            double end = marker.time;
            var abo = Add<AboDialogbox>("AboDialogbox");
            OnClick(abo.gameObject, "dialogboxAbo/ShopOeffnenButton", abo.ShopOeffnen);
            Label(abo.gameObject, "dialogboxWeiterZuLevel2/Text", "Weiter zu Level 2");
            Show(director, abo.gameObject, end, end + 1);
            Signal(director, "Abo", end + 0.5, () => { if (abo.dialogboxAbo.activeSelf) { director.time = end + 0.2; manager.V_PauseTimeline(); } });
        }

        // A step: its model with the animator and the object that tells the menu the step's place, and its manager.
        static T Step<T>(string name, int menuPosition) where T : MonoBehaviour
        {
            var model = Add<Animator>(name);
            var place = model.gameObject.AddComponent<ObjeltAktivSetzteAktuellePosition>();
            place.aktuellePositionSzene = menuPosition;
            var manager = new GameObject(name + "Manager").AddComponent<T>();
            manager.transform.SetParent(model.transform, false);
            Set(manager, "animator", model);
            return manager;
        }

        // A 3D object that takes taps, under the step.
        static T Tap<T>(Component step, string name) where T : Component => Tree(step.gameObject, name).AddComponent<T>();

        static GameObject[] Children(Component parent, string name, int count) =>
            Enumerable.Range(1, count).Select(i => Tree(parent.gameObject, parent.name.Replace("Manager", "") + name + i)).ToArray();

        // A model part with one material slot, and its opaque and transparent materials.
        static (GameObject, Material[], Material[]) Model(Component step, string name)
        {
            var part = Tap<SkinnedMeshRenderer>(step, name);
            var opaque = new Material((Shader)null) { name = name + " opaque" };
            part.sharedMaterials = new[] { opaque };
            return (part.gameObject, new[] { opaque }, new[] { new Material((Shader)null) { name = name + " transparent" } });
        }

        // The point box of a switch, counted by the tap on the switch.
        static PlusTextBoxExtendedNurPlusMitAnimation SwitchBox(Component tap, string name)
        {
            return OwnParts(PlusBox<PlusTextBoxExtendedNurPlusMitAnimation>(name, tap.transform, ""));
        }

        // A box's own id, and its points object hidden, as in its prefab.
        static T OwnParts<T>(T box) where T : Component
        {
            typeof(T).GetField("uuid")?.SetValue(box, box.name);
            box.transform.Find("textPunkteGameobjectMain").gameObject.SetActive(false);
            return box;
        }

        // The step's info boxes: a click on one opens or closes its text, then runs the step's handler for it.
        static GameObject[] InfoBoxes(Component step, int count, Func<int, UnityAction> handler = null) => Enumerable.Range(0, count).Select(i =>
        {
            var box = OwnParts(PlusBox<PlusTextBoxExtendedObenStandardHide>(step.name.Replace("Manager", "") + "Box" + (i + 1), step.transform, ""));
            if (handler?.Invoke(i) is UnityAction h) box.GetComponent<Button>().onClick.AddListener(h);
            return box.gameObject;
        }).ToArray();
    }
}
