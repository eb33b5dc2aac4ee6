// Stand-in replacement of the GarteBex REST server: starts the /v2 API (Api.cs) on 127.0.0.1 over the state in seed.json.
using System;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GarteBexServer
{
    public static class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>Arguments: --urls URL (default http://127.0.0.1:5080), --seed FILE (default seed.json beside the program).</summary>
        public static void Main(string[] args)
        {
            var app = Create(args);
            app.Start();
            Console.WriteLine($"GarteBex server stand-in listening on {string.Join(", ", app.Urls)}");
            app.WaitForShutdown();
        }

        /// <summary>Builds and starts the server on url (port 0 picks a free one; read the bound address from app.Urls).</summary>
        public static WebApplication Start(string url, string seedPath = null)
        {
            var app = Create(new[] { "--urls", url }, seedPath);
            app.Start();
            return app;
        }

        public static WebApplication Create(string[] args, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(DefaultUrl);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var seed = seedPath ?? builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            new Api(JsonNode.Parse(File.ReadAllText(seed)).AsObject()).Map(app);
            return app;
        }
    }
}
