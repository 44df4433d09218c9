// Stand-in for the app's back ends as one local server: the mobile API, the public portal and
// tickets API, the web app's resources, the push gateway and the lounge API, routed by path
// whatever host the app named.
using System.Text.RegularExpressions;

namespace Servers;

/// <summary>
/// A running stand-in server with its own store, seeded from data.json.
/// </summary>
public sealed class StandInServer : IDisposable
{
    private readonly WebApplication _app;

    private StandInServer(WebApplication app, Store store)
    {
        _app = app;
        Store = store;
        BaseAddress = new Uri(app.Urls.First().TrimEnd('/') + "/");
    }

    /// <summary>
    /// Where the server listens, e.g. http://127.0.0.1:41234/.
    /// </summary>
    public Uri BaseAddress { get; }

    /// <summary>
    /// What the server holds: people and their cards, OTPs sent, the outbox, tickets ...
    /// </summary>
    public Store Store { get; }

    /// <summary>
    /// Starts a server on 127.0.0.1 and a free port, with a fresh store. Ctrl+C stays with the
    /// program that started it.
    /// </summary>
    public static StandInServer Start() => Start("http://127.0.0.1:0", ownsConsole: false);

    internal static StandInServer Start(string url, bool ownsConsole)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        if (!ownsConsole)
            builder.Services.AddSingleton<IHostLifetime, EmbeddedLifetime>();

        var store = Store.Load();
        var app = builder.Build();
        // The app names one web-app URL with a double slash ("//api/Resources/...").
        app.Use((context, next) =>
        {
            context.Request.Path = new PathString(Regex.Replace(context.Request.Path.Value, "/{2,}", "/"));
            return next(context);
        });
        app.UseRouting();
        // One request at a time, so no handler sees the store half changed.
        var gate = new SemaphoreSlim(1);
        app.Use(async (context, next) =>
        {
            await gate.WaitAsync();
            try
            {
                await next(context);
            }
            finally
            {
                gate.Release();
            }
        });

        MobileApi.Map(app, store);
        PortalApi.Map(app, store);
        PushApi.Map(app, store);
        DiscoverApi.Map(app, store);
        AuthenticationApi.Map(app, store);
        SideMenuApi.Map(app, store);
        TransactionsApi.Map(app, store);

        app.Start();
        return new StandInServer(app, store);
    }

    public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

    public void Dispose()
    {
        _app.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)_app).Dispose();
    }

    /// <summary>
    /// Host lifetime that leaves the console's Ctrl+C to the hosting program.
    /// </summary>
    private sealed class EmbeddedLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
