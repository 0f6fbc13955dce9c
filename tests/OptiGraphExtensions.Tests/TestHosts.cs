/*
 * Shared setup for the tests. TestHosts supplies a free loopback port, a unique temporary SQLite
 * path and a context built as the add-on registers it. Pooling is off so that the file can be
 * reopened and deleted. ScreenTest runs a GraphStandIn on its own port, configures the add-on with
 * matching credentials and two languages, and signs in a user. RenderScreen migrates the database
 * and waits for loading to finish before a test interacts, and Dispose stops Graph and deletes the
 * file.
 */
using System.Net;
using System.Net.Sockets;
using Bunit;
using CmsHost;
using Graph;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using OptiGraphExtensions;
using OptiGraphExtensions.Entities;
using Xunit;

namespace OptiGraphExtensions.Tests;

public static class TestHosts
{
    /// <summary>
    /// GraphStandIn is built with these credentials. ScreenTest configures the add-on with the same
    /// app key and secret.
    /// </summary>
    public const string AppKey = "test-app-key";
    public const string Secret = "test-secret";
    public const string SingleKey = "test-single-key";

    public static string FreeLoopbackAddress()
    {
        // Port 0 asks the OS for a free port. The listener is stopped again so that the server can
        // bind that port next.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return $"http://127.0.0.1:{port}";
    }

    /// <summary>
    /// The N format gives 32 hex digits without dashes, so each call yields a new file name in the
    /// temp folder.
    /// </summary>
    public static string NewDatabasePath() => Path.Combine(Path.GetTempPath(), $"optigraphextensions-{Guid.NewGuid():N}.db");

    /// <summary>
    /// A data context on the SQLite stand-in, as the CMS stand-in builds it.
    /// </summary>
    public static OptiGraphExtensionsDataContext OpenDatabase(string path) =>
        new(new DbContextOptionsBuilder<OptiGraphExtensionsDataContext>()
            .UseSqlite($"Data Source={path};Pooling=False")
            .AddInterceptors(new SqliteTypeInterceptor())
            .Options);
}

/// <summary>
/// A screen rendered through the add-on's own registration, with the SQLite stand-in on a new
/// database file and the Graph stand-in on a free loopback port. bUnit's JSInterop answers the
/// browser's confirm with yes.
/// </summary>
public abstract class ScreenTest : BunitContext
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own Graph and
    /// database file.
    /// </summary>
    protected readonly GraphStandIn Graph = new(TestHosts.AppKey, TestHosts.Secret, TestHosts.SingleKey);
    protected readonly string DatabasePath = TestHosts.NewDatabasePath();
    private readonly WebApplication _graphApp;

    protected ScreenTest()
    {
        var gateway = TestHosts.FreeLoopbackAddress();
        _graphApp = Graph.Build(gateway);
        // Started synchronously because a constructor cannot await, and the server must be
        // listening before the screen's first call.
        _graphApp.StartAsync().GetAwaiter().GetResult();
        // Indexed keys 0 and 1 bind the Languages setting as the list en, sv, which the tests pick
        // from.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Optimizely:ContentGraph:GatewayAddress"] = gateway,
            ["Optimizely:ContentGraph:AppKey"] = TestHosts.AppKey,
            ["Optimizely:ContentGraph:Secret"] = TestHosts.Secret,
            ["OptiGraphExtensions:Languages:0"] = "en",
            ["OptiGraphExtensions:Languages:1"] = "sv"
        }).Build();
        Services.AddSingleton<IConfiguration>(configuration);
        // Registers the hosting environment taken from an empty web builder, so services that ask
        // for it can resolve.
        Services.AddSingleton(WebApplication.CreateEmptyBuilder(new WebApplicationOptions()).Environment);
        Services.AddOptiGraphExtensions(configuration, options => options
            .UseSqlite($"Data Source={DatabasePath};Pooling=False")
            .AddInterceptors(new SqliteTypeInterceptor()));
        Services.AddSingleton<IJSRuntime>(JSInterop.JSRuntime);
        // The user name tester is what the synonym test expects to find in CreatedBy.
        AddAuthorization().SetAuthorized("tester");
        // Delete actions ask through confirm, and answering true lets them go ahead with no
        // browser.
        JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
    }

    /// <summary>
    /// Renders the screen on a migrated database, once it has loaded.
    /// </summary>
    protected IRenderedComponent<T> RenderScreen<T>() where T : IComponent
    {
        // Migrating first gives the screen its tables in the new file. When a test has already
        // migrated, no migrations are pending and this call makes no change.
        Services.GetRequiredService<OptiGraphExtensionsDataContext>().Database.Migrate();
        var screen = Render<T>();
        // The screen loads its data asynchronously after the first render, so this waits until no
        // loading indicator is left.
        screen.WaitForAssertion(() => Assert.Empty(screen.FindAll(".epi-loading")));
        return screen;
    }

    /// <summary>
    /// Returns null when no danger bar is shown; SingleOrDefault throws if more than one is shown.
    /// </summary>
    protected static string? Error<T>(IRenderedComponent<T> screen) where T : IComponent =>
        screen.FindAll(".epi-notificationbar--danger .epi-notificationbar-text").SingleOrDefault()?.TextContent;

    protected OptiGraphExtensionsDataContext ReadDatabase() => TestHosts.OpenDatabase(DatabasePath);

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Stops the Graph server after bUnit's own disposal, then deletes the database file.
        _graphApp.DisposeAsync().AsTask().GetAwaiter().GetResult();
        File.Delete(DatabasePath);
    }
}
