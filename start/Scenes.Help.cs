// Help: the help video popup of the main screen (in the main canvas's view, its HilfeElement) with the
// videos it lists; in each lesson the learner's help request popup, an info box whose video pins to the
// screen, and the two objects that open and close the help popup when the lesson turns them on. And the example
// of the MegaFiers mesh modifiers.
using MegaFiers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Button = UnityEngine.UI.Button;
using UnityEngine.Video;

namespace Start
{
    public static partial class Scenes
    {
        // Called from MainScreen with the main canvas: the help popup's manager on it, its video player and the
        // plus box that counts a watched video.
        static void HelpPopup(UIDocument canvas)
        {
            var plusbox = new GameObject("PlusboxHilfeVideo");
            plusbox.AddComponent<Animator>();
            plusbox.AddComponent<PlusTextBoxExtendedNurPlusMitAnimation>();
            var player = new GameObject("HilfeVideoPlayer").AddComponent<VideoPlayer>();
            player.playOnAwake = false;
            player.targetTexture = new RenderTexture(1280, 720, 0, RenderTextureFormat.ARGB32);
            foreach (var child in new Component[] { plusbox.transform, player }) child.transform.SetParent(canvas.transform);

            var help = Set(canvas.gameObject.AddComponent<HilfeVideoPopupManager>(), "uiHilfeCanvas", canvas);
            help.videoPlayer = player;
            help.farbeButtonBGAktiv = new Color(0.2f, 0.4f, 0.8f);
            help.farbeButtonBGDeaktiviert = Color.white;
            help.hilfeVideoKlasses = new[]
            {
                HelpVideo("hilfe_navigation", "Allgemein", "1", 40),
                HelpVideo("hilfe_punkte", "Allgemein", "2", 30),
                HelpVideo("hilfe_schaltplan", "Grundlagen", "1", 60),
                HelpVideo("hilfe_beleuchtungswand", "Beleuchtungswand", "1", 60),
                HelpVideo("hilfe_fahrwerk", "Fahrwerk", "1", 45),
                HelpVideo("hilfe_hydrogen", "Hydrogen", "1", 50),
            };
        }

        // A help video entry: its title and text are the localization keys id and id_text; a blank thumbnail.
        static HilfeVideoKlasse HelpVideo(string id, string kategorie, string nr, double seconds) => new HilfeVideoKlasse
        {
            videoID = id, kategorie = kategorie, ueberschriftNr = nr, ueberschrift = id, beschreibung = id + "_text",
            bild = (Sprite)Assets.Placeholder(typeof(Sprite), id), video = new VideoClip(id, seconds),
            renderTextureWidth = 1280, renderTextureHeight = 720,
        };

        // Called from Lesson.
        static void LessonHelp()
        {
            new GameObject("HilfeVideoPopupEinblenden", typeof(HilfeVideoPopupEinblenden)).SetActive(false);
            new GameObject("HilfeVideoPopupAusblenden", typeof(HilfeVideoPopupAusblenden)).SetActive(false);

            // The help request popup, opened by a button: its text field part, its confirmation, and its two priority
            // buttons, which are its two images.
            var canvas = Add<Canvas>("CanvasHilfeSchueler").transform;
            var popup = Child(canvas, "PopupHilfeSchueler");
            popup.SetActive(false);
            var fields = Child(popup.transform, "textfeldGo").transform;
            Child(fields, "textMarkerPosition").AddComponent<TextMeshProUGUI>();
            Child(fields, "textHelpNachricht").AddComponent<TextMeshProUGUI>();
            Child(fields, "textHelpInputField").AddComponent<TMP_InputField>();
            Child(Child(popup.transform, "erfolreichGesendetGo").transform, "TextGesendet").AddComponent<TextMeshProUGUI>().text = "Deine Anfrage wurde gesendet.";
            var hilfe = popup.AddComponent<PopupHilfeSchueler>();
            hilfe.rueckmeldungColorAktiv = Color.white;
            hilfe.rueckmeldungColorInaktiv = new Color(0.5f, 0.5f, 0.5f);
            UiButton<Image>("imageRueckmeldungGelb", popup.transform, () => hilfe.ClickRueckmeldung(0));
            UiButton<Image>("imageRueckmeldungRot", popup.transform, () => hilfe.ClickRueckmeldung(1));
            UiButton<Button>("HilfeAnfrageButton", canvas, () => popup.SetActive(true));

            // An info box in the world with a video (a looping clip into its image), a line to the part it tells of,
            // and its pin button, which pins it to the screen and back.
            var box = new GameObject("InfoBoxVideo", typeof(RectTransform), typeof(CanvasScaler)).AddComponent<Canvas>();
            box.renderMode = RenderMode.WorldSpace;
            var content = Child(box.transform, "InfoBoxVideoInhalt");
            content.AddComponent<ObjectToCamera>();
            content.AddComponent<Lean.Common.LeanSelectable>();
            var pin = content.AddComponent<PinVideoFunction>();
            pin.imagePin = UiButton<Image>("imagePin", content.transform, pin.SwitchPin);
            var lines = content.AddComponent<MultiLineRenderer>();
            lines.targetPoints = new[] { new GameObject("Anschluss").transform };
            lines.linePrefab = new GameObject("Linie", typeof(LineRenderer));
            lines.linePrefab.SetActive(false);
            var video = Child(content.transform, "Video");
            var player = video.AddComponent<VideoPlayer>();
            player.clip = new VideoClip("InfoBoxVideo", 20);
            player.isLooping = true;
            Set(Set(video.AddComponent<IH8VideoPlayer>(), "rawImage", video.AddComponent<RawImage>()), "videoPlayer", player);
        }

        // The MegaFiers example: a strip 4 long that MegaScroll rolls up with its two bends, and a 1 by 1 grid that
        // MegaDisplace lifts along its normals by a map that grows brighter from left to right.
        [Scene]
        static void MegaFiers()
        {
            Grid("Scroll", 9, 4).AddComponent<MegaScroll>();
            var grid = Grid("Displace", 3, 1);
            grid.AddComponent<MegaModifyObject>();
            var displace = grid.AddComponent<MegaDisplace>();
            displace.amount = 1;
            displace.map = new Texture2D(4, 4);
            var pixels = new Color32[16];
            for (int i = 0; i < 16; i++) pixels[i] = new Color32((byte)(i % 4 * 85), 0, 0, 255);
            displace.map.SetPixels32(pixels);
        }

        // A flat mesh on the X-Z plane, facing up: columns by 2 vertices, width long along X, centred.
        static GameObject Grid(string name, int columns, float width)
        {
            var mesh = new Mesh { name = name };
            var vertices = new Vector3[columns * 2];
            var uv = new Vector2[columns * 2];
            var normals = new Vector3[columns * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                float u = (float)(i % columns) / (columns - 1), v = i / columns;
                vertices[i] = new Vector3((u - 0.5f) * width, 0, v - 0.5f);
                uv[i] = new Vector2(u, v);
                normals[i] = Vector3.up;
            }
            (mesh.vertices, mesh.uv, mesh.normals) = (vertices, uv, normals);
            var filter = new GameObject(name, typeof(MeshRenderer)).AddComponent<MeshFilter>();
            filter.sharedMesh = mesh;
            return filter.gameObject;
        }
    }
}
