// The Login scene (an instructor's login, role 200, goes on to DozentDashboard, in Scenes.Instructor.cs).
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        [Scene]
        static void Login()
        {
            Add<Network>("Network");
            Add<Login>("Login");
            // The canvas and its layers; Wiring puts the texts and input fields on these objects by their field names.
            var canvas = new GameObject("canvasGameObject");
            Tree(canvas, "successTextGo/successText", "errorTextGo/errorText", "loginContent/inputUsername inputPassword",
                "registerAdressContent/registerAdressErrorTextGo/registerAdressErrorText",
                "registerAdressContent/inputRegisterAdressVorname inputRegisterAdressName inputRegisterAdressUnternehmenName"
                + " inputRegisterAdressUnternehmenStrasse inputRegisterAdressUnternehmenPlz inputRegisterAdressUnternehmenOrt"
                + " inputRegisterAdressPrivatStrasse inputRegisterAdressPrivatPlz inputRegisterAdressPrivatOrt"
                + " inputRegisterAdressBenutzername inputRegisterAdressPasswort inputRegisterAdressPasswortWiederhollen",
                "registerAdressContentSimple/registerAdressErrorTextGoSimple/registerAdressErrorTextSimple",
                "registerAdressContentSimple/inputRegisterAdressBenutzernameSimple inputRegisterAdressPasswortSimple inputRegisterAdressPasswortWiederhollenSimple",
                "registerCourseContent/errorTextCodeGo/errorTextCode", "registerCourseContent/inputCode buttonCodeLoginGo buttonCodeLogoutGo",
                "registerDeviceContent/errorTextDevicePinGo/errorTextDevicePin", "registerDeviceContent/inputRegisterDevicePinTan");
            // No method of Login shows the simple form: its button on the login layer swaps the layers itself.
            GameObject loginLayer = Tree(canvas, "loginContent"), simpleLayer = Tree(canvas, "registerAdressContentSimple");
            Tree(canvas, "loginContent/ButtonRegisterSimple").AddComponent<Button>().onClick
                .AddListener(() => { loginLayer.SetActive(false); simpleLayer.SetActive(true); });
        }

        // Makes (or finds) the objects along each path under root; the last part may name several, space-separated.
        static GameObject Tree(GameObject root, params string[] paths)
        {
            GameObject last = root;
            foreach (var path in paths)
            {
                var parts = path.Split('/');
                var parent = root.transform;
                for (int i = 0; i < parts.Length; i++)
                    foreach (var name in parts[i].Split(' '))
                    {
                        var child = parent.Find(name) ?? new GameObject(name).transform;
                        child.SetParent(parent, false);
                        last = child.gameObject;
                        if (i < parts.Length - 1) parent = child;
                    }
            }
            return last;
        }
    }
}
