using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Akavache;
using AndroidHost;
using GarteBex.Mobile;
using Microsoft.AspNetCore.Builder;

namespace GarteBex.Tests
{
    /// <summary>
    /// A test of the app on the host as a new process would run it: the server replacement on a free loopback port (on
    /// the seed, edited where the test asks), a fresh data folder, and no contractor left from an earlier test's app.
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        private readonly string data = Environment.GetEnvironmentVariable("GARTEBEX_DATA");
        private readonly string seedPath = Path.Combine(Path.GetTempPath(), "gartebex-seed-" + Guid.NewGuid().ToString("N") + ".json");
        protected Host host = new Host();
        protected WebApplication server;

        protected HostTest(Action<JsonNode> seed = null)
        {
            Environment.SetEnvironmentVariable("GARTEBEX_DATA", Path.Combine(Path.GetTempPath(), "gartebex-tests-" + Guid.NewGuid().ToString("N")));
            ContractorManager.Instance.CurrentContractor = null;
            Serve(seed);
        }

        /// <summary>(Re)starts the server on the seed, changed by edit, and points the app at it.</summary>
        protected void Serve(Action<JsonNode> edit)
        {
            server?.DisposeAsync().AsTask().Wait();
            if (edit != null)
            {
                var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
                edit(seed);
                File.WriteAllText(seedPath, seed.ToJsonString());
            }
            server = GarteBexServer.Program.Start("http://127.0.0.1:0", edit == null ? null : seedPath);
            Environment.SetEnvironmentVariable("GARTEBEX_API_URL", server.Urls.First());
        }

        /// <summary>A seed edit: Sam's substitute requests declined, which the jobs screen would otherwise open a screen for.</summary>
        protected static void NoPendingSubstituteRequests(JsonNode seed)
        {
            foreach (var request in seed["substituteRequests"].AsArray())
                request["status"] = "declined";
        }

        /// <summary>A client of the server, logged in as email with the seeded password; paths are the server's.</summary>
        protected HttpClient ServerClient(string email)
        {
            var client = new HttpClient { BaseAddress = new Uri(server.Urls.First()) };
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":Secret123!")));
            return client;
        }

        /// <summary>Runs the commands in turn; what they showed.</summary>
        protected string Run(params string[] commands) => string.Concat(commands.Select(host.Execute));

        /// <summary>From the start screen: picks the Netherlands and opens the login screen.</summary>
        protected void OpenLogin() => Run("tap SelectCountryEditText", "tap Country_Netherlands", "tap LoginButton");

        /// <summary>On the login screen: logs in with the address and password; what the submit showed.</summary>
        protected string LogIn(string email, string password) =>
            Run("type EmailAddressEditText " + email, "type PasswordEditText " + password, "tap SubmitButton");

        /// <summary>Runs a command; what it showed, then what the app printed meanwhile (where the browser, launcher and share
        /// stand-ins say what they would open).</summary>
        protected string Printed(string command)
        {
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                return host.Execute(command) + printed;
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>The login the app keeps from an earlier start.</summary>
        protected static void StoreLogin(string email) => BlobCache.Secure.SaveLogin(email, "Secret123!").Wait();

        public virtual void Dispose()
        {
            host.Dispose();
            server.DisposeAsync().AsTask().Wait();
            File.Delete(seedPath);
            Environment.SetEnvironmentVariable("GARTEBEX_API_URL", null);
            Environment.SetEnvironmentVariable("GARTEBEX_DATA", data);
        }
    }
}
