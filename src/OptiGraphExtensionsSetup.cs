/*
 * Wires the add-on into a host. The registration method adds the data context on the host's
 * database provider, binds the Graph settings, and gives each Graph-calling service its own typed
 * HttpClient, which one shared routine points at the gateway with Basic credentials. The startup
 * method runs on the built app: it migrates the database first and then maps the controllers and
 * the Blazor hub.
 */
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using OptiGraphExtensions.Entities;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.ContentSearch.Services;
using OptiGraphExtensions.Features.ContentSearch.Services.Abstractions;
using OptiGraphExtensions.Features.PinnedResults.Services;
using OptiGraphExtensions.Features.StopWords.Services;
using OptiGraphExtensions.Features.Synonyms.Services;

namespace OptiGraphExtensions;

/// <summary>
/// The add-on's start, called by the site that hosts it.
/// </summary>
public static class OptiGraphExtensionsSetup
{
    /// <summary>
    /// The admin controller's Authorize attribute names this same constant, so the policy
    /// registered below is the one guarding the pages.
    /// </summary>
    public const string SecurityPolicy = "OptiGraphExtensions:Security:Policy";

    /// <summary>
    /// Registers the add-on's services. The site hands in its database provider, for example
    /// <c>options => options.UseSqlServer(connectionString)</c>.
    /// </summary>
    public static IServiceCollection AddOptiGraphExtensions(
        this IServiceCollection services,
        IConfiguration configuration,
        Action<DbContextOptionsBuilder> databaseOptions)
    {
        services.AddDbContext<OptiGraphExtensionsDataContext>(databaseOptions);
        services.Configure<OptimizelyGraphSettings>(configuration.GetSection("Optimizely:ContentGraph"));
        // The languages are read once at startup; a missing section gives an empty language list.
        services.AddSingleton(new LanguageService(configuration.GetSection("OptiGraphExtensions:Languages").Get<string[]>() ?? []));
        services.AddHttpClient<SynonymGraphService>(ConfigureGraphClient);
        services.AddHttpClient<PinnedResultsGraphService>(ConfigureGraphClient);
        services.AddHttpClient<StopWordGraphService>(ConfigureGraphClient);
        services.AddHttpClient<IContentSearchService, ContentSearchService>(ConfigureGraphClient);
        services.AddServerSideBlazor();
        services.AddControllersWithViews().AddApplicationPart(typeof(OptiGraphExtensionsSetup).Assembly);
        // A signed-in user passes with any one of the three roles.
        services.AddAuthorization(options => options.AddPolicy(SecurityPolicy, policy => policy
            .RequireAuthenticatedUser()
            .RequireRole("CmsAdmins", "WebAdmins", "Administrators")));
        return services;
    }

    /// <summary>
    /// Brings the database up to the newest migration and maps the add-on's pages, API and Blazor hub.
    /// </summary>
    public static WebApplication UseOptiGraphExtensions(this WebApplication app)
    {
        using (var scope = app.Services.CreateScope())
        {
            // Pending migrations are applied in identifier order. A failure here stops startup,
            // and the scope disposes the context afterwards.
            scope.ServiceProvider.GetRequiredService<OptiGraphExtensionsDataContext>().Database.Migrate();
        }

        app.MapControllers();
        app.MapBlazorHub();
        return app;
    }

    private static void ConfigureGraphClient(IServiceProvider services, HttpClient client)
    {
        var settings = services.GetRequiredService<IOptions<OptimizelyGraphSettings>>().Value;
        // The base address must end in exactly one slash so that relative paths append to it. A
        // gateway path ending in "/gw" or in "/gw/" becomes "/gw/", and "resources/synonyms" then
        // resolves under it instead of replacing "gw".
        client.BaseAddress = new Uri(settings.GatewayAddress.TrimEnd('/') + "/");
        // The credentials are the Base64 form of the UTF-8 text "AppKey:Secret".
        var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{settings.AppKey}:{settings.Secret}"));
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
    }
}
