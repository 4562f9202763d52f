using System.Text.Encodings.Web;
using Microsoft.Extensions.FileProviders;

namespace ApiServer
{
    /// <summary>
    /// Builds the stand-in for the office's server. Options (command line or configuration):
    /// --urls (default http://127.0.0.1:5080; port 0 takes a free port, read from app.Urls after
    /// StartAsync), --seed (default seed.json beside the assembly), --uploads (folder of stored
    /// files; default a new temporary folder, deleted when the server stops).
    /// A test runs it in-process: Build(new[] { "--urls", "http://127.0.0.1:0" }), StartAsync, and
    /// reads or changes the data through app.Services.GetRequiredService&lt;Store&gt;().
    /// </summary>
    public static class ApiServerHost
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                // The client (Newtonsoft) reads the model property names as they are.
                o.SerializerOptions.PropertyNamingPolicy = null;
                o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            });

            string uploads = builder.Configuration["uploads"];
            bool temporary = string.IsNullOrEmpty(uploads);
            if (temporary)
                uploads = Path.Combine(Path.GetTempPath(), "cyviro-api-" + Guid.NewGuid().ToString("N"));
            var store = Store.Load(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"), uploads);
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            if (temporary)
                app.Lifetime.ApplicationStopped.Register(() => { try { Directory.Delete(uploads, true); } catch (IOException) { } });
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(store.UploadsPath),
                RequestPath = "/Uploads",
                ServeUnknownFileTypes = true,
            });

            AccountEndpoints.Map(app);
            ContactEndpoints.Map(app);
            ChatEndpoints.Map(app);
            FileEndpoints.Map(app);
            DashboardEndpoints.Map(app);
            DocumentEndpoints.Map(app);
            DirectiveEndpoints.Map(app);
            ScheduleEndpoints.Map(app);
            SearchEndpoints.Map(app);
            return app;
        }

        /// <summary>
        /// Maps api/{name} for GET and POST. The handler runs with the store locked and gets the
        /// query and form fields; what it returns is sent as JSON (null as the body "null"), an
        /// IResult as it is.
        /// </summary>
        public static void Api(this WebApplication app, string name, Func<Args, Store, object> handler)
        {
            app.MapMethods("/api/" + name, new[] { "GET", "POST" }, async (HttpRequest req, Store db) =>
            {
                var args = new Args(req.Query, req.HasFormContentType ? await req.ReadFormAsync() : null);
                object result;
                lock (db)
                    result = handler(args, db);
                return result as IResult ?? (result == null ? Results.Text("null", "application/json") : Results.Json(result));
            });
        }
    }

    /// <summary>
    /// Request fields by name, case-insensitive: the form first, then the query string.
    /// </summary>
    public class Args
    {
        private readonly IQueryCollection _query;
        private readonly IFormCollection _form;

        public Args(IQueryCollection query, IFormCollection form)
        {
            _query = query;
            _form = form;
        }

        public IFormFileCollection Files => _form?.Files;

        public string S(string name)
        {
            if (_form != null && _form.TryGetValue(name, out var f))
                return f.ToString();
            return _query.TryGetValue(name, out var q) ? q.ToString() : null;
        }

        public int I(string name) => int.TryParse(S(name), out int v) ? v : 0;

        public int? N(string name) => int.TryParse(S(name), out int v) ? v : null;
    }
}
