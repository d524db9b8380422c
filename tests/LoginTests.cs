/*
 * Checks the login scene: trainee and instructor logins with the player data they fill in, error
 * messages, joining a course by code, full and simple registration, device registration by PIN,
 * logout, and replacement of course and quiz data by newer server versions. State is read from the
 * shared PlayerData and AppInfo assets and from PlayerPrefs. The last test points the server's app
 * data at a crafted JSON and resets it in a finally block.
 */
using System;
using System.Linq;
using System.Net.Http;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LoginTests : AppRun
    {
        /// <summary>
        /// Searched on each access, because Start and the logout reload the login scene.
        /// </summary>
        static Login Login => UnityEngine.Object.FindObjectOfType<Login>();
        static PlayerData Player => Assets.Shared<PlayerData>();
        /// <summary>
        /// Appends eight hex digits of a new Guid, so each registration uses an unused name.
        /// </summary>
        static string NewName() => "user" + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void TraineeLoginLoadsTheLessonsWithTheServersDataAndALaterStartResumes()
        {
            Start("Login");
            LogIn("schueler", "Schueler1");
            Assert.Equal("schaltungen", Scene); // LoadDontDestroyObjects opens the saved lesson scene
            // One tuple comparison checks token, hierarchy id, first name, run, points and saved
            // scene at once.
            Assert.Equal(("token-schueler", 100, "Jonas", "1", 120, "schaltungen"),
                (Player.authToken, Player.hierarchId, Player.first_name, Player.zenterix_id, Player.punkte, Player.standortSzene));

            // The second start performs no login and relies on the stored session, which still
            // opens the lesson with the same first name.
            Start("Login");
            Run("wait 1");
            Assert.Equal("schaltungen", Scene); // LoadDontDestroyObjects opens the saved lesson scene
            Assert.Equal("Jonas", Player.first_name);
        }

        [Fact]
        public void InstructorLoginOpensTheDashboard()
        {
            Start("Login");
            LogIn("ausbilder", "Ausbilder1");
            Assert.Equal("DozentDashboard", Scene);
            // An instructor gets hierarchy id 200 and difficulty level 3.
            Assert.Equal((200, 3), (Player.hierarchId, Player.schwierigkeitsstufe));
        }

        [Fact]
        public void EmptyFieldsOrAWrongPasswordShowTheMessageAndKeepNoToken()
        {
            Start("Login");
            // Calling the check with both fields empty gives the prompt to enter name and
            // password.
            Run("call Login.CheckLogin");
            Assert.Equal("Benutzername und Passwort eingeben", Login.errorText.text);
            LogIn("schueler", "falsch");
            Assert.Equal("Login", Scene);
            Assert.True(Login.errorTextGo.activeSelf);
            Assert.Equal("Zugangsdaten fehlerhaft!", Login.errorText.text);
            // PlayerPrefs gives an empty string for an unset key, so this confirms no token was
            // stored.
            Assert.Equal("", PlayerPrefs.GetString("authToken"));
        }

        [Fact]
        public void CourseCodeJoinsTheCourse()
        {
            Start("Login");
            LogIn(NewTrainee().name, "Passwort1");
            // A fresh trainee without a run is shown the course code entry after login.
            Assert.True(Login.registerCourseContent.activeSelf);
            // An unknown code shows its message and keeps the scene. The known code joins run 1
            // and opens the circuit lesson.
            Run("type inputCode FALSCH", "call Login.SetCourse", "wait 1");
            Assert.Equal("Der Code ist ungültig.", Login.errorTextCode.text);
            Run("type inputCode KFZ2025", "call Login.SetCourse", "wait 1");
            Assert.Equal("schaltungen", Scene); // LoadDontDestroyObjects opens the saved lesson scene
            Assert.Equal(("1", "schaltungen"), (Player.zenterix_id, Player.standortSzene));
        }

        [Fact]
        public void RegistrationWithCourseCodeThenLoginWorks()
        {
            string name = NewName();
            Start("Login");
            // Registration begins with the code, and a valid one shows the address form.
            Run("call Login.DisplayRegisterCourse", "type inputCode LICHT24", "call Login.SetCourse", "wait 1");
            Assert.True(Login.registerAdressContent.activeSelf);
            Run("type inputRegisterAdressVorname Lea", "type inputRegisterAdressName Hansen", "type inputRegisterAdressUnternehmenName Autohaus Hansen",
                "type inputRegisterAdressUnternehmenStrasse Hafenweg 1", "type inputRegisterAdressUnternehmenPlz 24103",
                "type inputRegisterAdressUnternehmenOrt Kiel", "type inputRegisterAdressPrivatStrasse Ufer 2", "type inputRegisterAdressPrivatPlz 24105",
                "type inputRegisterAdressPrivatOrt Kiel", "type inputRegisterAdressBenutzername " + name,
                "type inputRegisterAdressPasswort passwort1", "type inputRegisterAdressPasswortWiederhollen passwort1", "call Login.RegisterUser");
            // A password with no capital letter is refused with the rule message, and the form
            // stays filled.
            Assert.Equal("Beim Passwort min. einen Großbuchstaben und eine Ziffer verwenden.", Login.registerAdressErrorText.text);
            Run("type inputRegisterAdressPasswort Passwort1", "type inputRegisterAdressPasswortWiederhollen Passwort1", "call Login.RegisterUser", "wait 1");
            Assert.Equal("Du hast Dich erfolgreich registriert. Bitte logge Dich nun ein.", Login.successText.text);
            LogIn(name, "Passwort1");
            Assert.Equal("schaltungen", Scene); // LoadDontDestroyObjects opens the saved lesson scene
            // The run and start scene come from the code used at registration: run 2 and
            // beleuchtungswand.
            Assert.Equal(("Lea", "Autohaus Hansen", "2", "beleuchtungswand"), (Player.first_name, Player.company_name, Player.zenterix_id, Player.standortSzene));
        }

        [Fact]
        public void SimpleRegistrationLogsIn()
        {
            string name = NewName();
            Start("Login");
            // Simple registration accepts a four-letter password. It logs in at once, stores the
            // name as the first name and shows the course code entry.
            Run("click ButtonRegisterSimple", "type inputRegisterAdressBenutzernameSimple " + name, "type inputRegisterAdressPasswortSimple abcd",
                "type inputRegisterAdressPasswortWiederhollenSimple abcd", "call Login.RegisterUserSimple", "wait 1");
            Assert.NotEqual("", PlayerPrefs.GetString("authToken"));
            Assert.Equal(name, Player.first_name);
            Assert.True(Login.registerCourseContent.activeSelf);
        }

        [Fact]
        public void FourthTapOpensThePinScreenAndThePinRegistersTheDevice()
        {
            Start("Login");
            // Three taps keep the PIN screen hidden, and the fourth shows it.
            Run("call Login.DisplayRegisterDeviceButton", "call Login.DisplayRegisterDeviceButton", "call Login.DisplayRegisterDeviceButton");
            Assert.False(Login.registerDeviceContent.activeSelf);
            Run("call Login.DisplayRegisterDeviceButton");
            Assert.True(Login.registerDeviceContent.activeSelf);
            // A wrong PIN shows its error, and a valid one shows the success text and returns to
            // the login form.
            Run("type inputRegisterDevicePinTan 9999", "call Login.RegisterDevice", "wait 1");
            Assert.Equal("Die PIN ist ungültig.", Login.errorTextDevicePin.text);
            Run("type inputRegisterDevicePinTan 4711", "call Login.RegisterDevice", "wait 1");
            Assert.Equal("Das Gerät wurde erfolreich registriert.", Login.successText.text);
            Assert.True(Login.loginContent.activeSelf);
        }

        [Fact]
        public void LogoutClearsTheSession()
        {
            Start("Login");
            LogIn(NewTrainee().name, "Passwort1");
            Assert.True(Login.buttonCodeLogoutGo.activeSelf);
            Run("call Login.Logout");
            // Splitting on the log line gives one more piece than there are matches, so 2 means
            // Login loaded twice: once by Start and once by Logout.
            Assert.Equal(2, output.ToString().Split("Scene loaded: Login").Length - 1);
            // Logout empties the token both in PlayerPrefs and in the player data.
            Assert.Equal(("", ""), (PlayerPrefs.GetString("authToken"), Player.authToken));
            Assert.True(Login.loginContent.activeSelf);
        }

        [Fact]
        public void NewerCourseAndQuizOnTheServerReplaceTheAppsOwnAtLoginElseItKeepsThem()
        {
            // A course with one module, unit and station, plus a one-question quiz. VERSION is
            // replaced per phase, so one text serves both the newer and the equal version.
            const string data = """
                {"levelData": {"levelVersion": "VERSION", "module": [{"moduleId": "1", "moduleName": "Neues Modul",
                  "lernmodule": [{"lernmoduleName": "Neue Einheit", "szeneName": "schaltungen", "marker": [{"markerId": "1.01",
                  "markerIdent": "10010010", "markerName": "Neue Station", "markerNavigation": 1, "maxPunkte": 20, "quiz": true}]}]}]},
                 "quizData": {"quizVersion": "VERSION", "quizId": "quiz-neu", "fragen": [{"frageText": "Neue Frage?", "frageId": "f100",
                  "punkte": 20, "zeitLimit": 30, "fragePosition": 10010010,
                  "antwort": [{"antwortId": "a100", "antwort": "Ja", "richtigeAntwort": true}, {"antwortId": "a101", "antwort": "Nein"}]}]}}
                """;
            // Sets what the server hands out as app data. EnsureSuccessStatusCode throws on a
            // failed post, which stops the test.
            static void Serve(string json) => http.PostAsync(ApiHost + "/api/test/app_data", new StringContent(json)).Result.EnsureSuccessStatusCode();
            // Asks the lesson for the question of the station marker and returns the single
            // question text shown.
            string Question() { Run("call GameManagerModuleExtended.GetQuistionsBySingleMarker 10010010", "wait 0.1"); return Host.Texts("QuestionText").Single(); }
            // Opens the navigation, reads its texts and folds the menu again, so each call starts
            // from the same state.
            string[] Navigation()
            {
                Run("click AufklappenButton", "click Navigation");
                var shown = Host.Texts("ScrollViewMain").ToArray();
                Run("click AufklappenButton");
                return shown;
            }
            // The finally block sets both data parts to null again, whether the asserts pass or
            // not.
            try
            {
                // Version 1.1 is served, and after login the app takes it for both course and
                // quiz, as the next three checks show.
                Serve(data.Replace("VERSION", "1.1"));
                Start("Login");
                LogIn("schueler", "Schueler1");
                Assert.Equal(("1.1", "1.1"), (Assets.Shared<AppInfo>().level_version, Assets.Shared<AppInfo>().quiz_version));
                Assert.Equal(new[] { "TextModul: Neues Modul", "Text: Neue Einheit", "Text: Neue Station", "quizText: Quiz", "Label: 0 / 20 points" },
                    Navigation());
                Assert.Equal("QuestionText: Neue Frage?", Question());

                Serve(data.Replace("VERSION", "1.0.0")); // the app's own versions: nothing newer
                Start("Login");
                Run("wait 1"); // the stored session logs in again
                // With equal versions the app keeps its own course and quiz, so the navigation
                // starts with its own module and the new question is absent.
                Assert.Equal(("1.0.0", "TextModul: Electrical basics"), (Assets.Shared<AppInfo>().quiz_version, Navigation()[0]));
                Assert.DoesNotContain("Neue Frage?", Question());
            }
            finally { Serve("""{"levelData": null, "quizData": null}"""); }
        }
    }
}
