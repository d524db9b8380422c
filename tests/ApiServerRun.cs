// Test helper: the web API stand-in, started once for the test run on a free loopback port; the app
// reads its address from API_HOST (ApiSettings builds its addresses once, on first use).
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Tests
{
    public abstract class ApiServerRun : AppRun
    {
        static readonly Lazy<WebApplication> server = new Lazy<WebApplication>(() =>
        {
            var app = StubServer.ApiServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("API_HOST", app.Urls.First());
            return app;
        });

        protected static string ApiHost => server.Value.Urls.First();

        protected ApiServerRun() { _ = server.Value; }

        // Every test starts it before the app runs: ApiSettings takes API_HOST once, when first used.
        internal static void Ensure() => _ = server.Value;
    }
}
