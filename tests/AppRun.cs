// Test helper: starts the app through the start's own Host in a temporary data folder.
using System;
using System.IO;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class AppRun : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "apptest-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter output = new StringWriter();

        protected AppRun()
        {
            ApiServerRun.Ensure();
            Environment.SetEnvironmentVariable("APP_DATA_DIR", dataDir);
            Host.Out = output;
            Debug.output = TextWriter.Null;
        }

        protected void Start(string scene = "Intro") => Host.Boot(scene);
        protected void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }
        protected string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        public void Dispose()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("APP_DATA_DIR", null);
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
