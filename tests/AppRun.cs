// Test helper: starts the app through the start's own Host in a temporary data folder, with the web API
// stand-in running on a free loopback port (started once for the test run; ApiSettings takes API_HOST
// once, when first used, so it is set before any app code runs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class AppRun : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "apptest-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter output = new StringWriter();

        static readonly Lazy<WebApplication> server = new Lazy<WebApplication>(() =>
        {
            var app = StubServer.ApiServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("API_HOST", app.Urls.First());
            return app;
        });

        protected static string ApiHost => server.Value.Urls.First();
        protected static readonly HttpClient http = new HttpClient();

        // A form posted to the web API stand-in; its reply.
        protected static string Post(string path, Dictionary<string, string> form) =>
            http.PostAsync(ApiHost + path, new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

        // A trainee without a run, made on the server (not through the app).
        protected static (string name, string first) NewTrainee()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 8), name = "teilnehmer" + id, first = "Tina" + id;
            Post("/api/user/create_user_simple", new Dictionary<string, string>
            {
                ["username"] = name, ["password"] = "Passwort1", ["client_id"] = "1", ["section_id"] = "1", ["first_name"] = first, ["last_name"] = "Probe"
            });
            return (name, first);
        }

        protected AppRun()
        {
            _ = server.Value;
            Environment.SetEnvironmentVariable("APP_DATA_DIR", dataDir);
            Host.Out = output;
            Debug.output = TextWriter.Null;
        }

        protected void Start(string scene = "Intro") => Host.Boot(scene);
        protected void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }
        protected string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
        // A scene object by name, also an inactive one.
        protected static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);
        protected static MainCanvasManager Main => Find<MainCanvasManager>();
        // The element of that name in the first UI Toolkit view that has one.
        protected static T View<T>(string name) where T : VisualElement => Host.Views().Select(v => v.Q<T>(name)).First(e => e != null);
        protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

        // The login scene's form, filled in and sent.
        protected void LogIn(string user, string password) =>
            Run("type inputUsername " + user, "type inputPassword " + password, "call Login.CheckLogin", "wait 1");

        // A subscription as a user gets one: the test pays the next purchase on the billing stand-in, then buys the
        // licence in the shop of the running main screen, and the app itself stores playerAbo.
        protected void BuySubscription()
        {
            UnityEngine.Purchasing.StandardPurchasingModule.GrantNextPurchaseForTests(UnityEngine.Object.FindObjectOfType<AboManager>().dauerlizenzProductId);
            Run("call MainCanvasManager.ShopButtonClicked", "click DauerlizenzKaufenButton", "click ShopSchliessenButton");
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("APP_DATA_DIR", null);
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
