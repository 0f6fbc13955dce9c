/*
 * Drives the content search HTTP endpoints end to end. Each test builds its own host through
 * CreateHost, which gives the Graph gateway a newly chosen loopback port and the database a new
 * file. Requests then go through the factory's in-memory client. A test changes its host only by
 * passing an extra builder action. That action runs after the defaults, so it can override them.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.ContentSearch.Models;
using Xunit;

namespace OptiGraphExtensions.Tests;

/// <summary>
/// The content search API through the CMS stand-in, which starts the Graph stand-in beside it.
/// </summary>
public class ContentSearchApiTests
{
    /// <summary>
    /// Base route for the search; the content type list is served from the content-types sub-path.
    /// </summary>
    private const string Api = "/api/optimizely-graphextensions/content-search";

    [Fact]
    public async Task SearchReturnsTheMatchingContent()
    {
        using var host = CreateHost();
        var client = host.CreateClient();
        // Filters by phrase, content type and language. Assert.Equal on the name sequence checks
        // the order of the results as well as their contents.
        var results = await client.GetFromJsonAsync<List<ContentSearchResult>>($"{Api}?q=garden&contentType=ProductPage&language=en");

        Assert.Equal(new[] { "Garden hose", "Garden gloves", "Garden bench", "Garden lights" }, results!.Select(r => r.Name));
        Assert.All(results!, r => Assert.Equal(("ProductPage", "en"), (r.ContentType, r.Language)));
        // The first result's ContentGuid must be exactly this string.
        Assert.Equal("0fd630f1-f29d-4da9-953f-48f1a09f76b5", results![0].ContentGuid);
    }

    [Fact]
    public async Task ControllerRules()
    {
        using var host = CreateHost();
        var client = host.CreateClient();
        // A one-character phrase is rejected with 400, and so is a phrase of two encoded spaces.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"{Api}?q=a")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"{Api}?q=%20%20")).StatusCode);
        // Asking for 50 results still returns exactly 10.
        Assert.Equal(10, (await client.GetFromJsonAsync<List<ContentSearchResult>>($"{Api}?q=garden&limit=50"))!.Count);
        Assert.Equal(new[] { "ArticlePage", "StandardPage", "ProductPage" }, await client.GetFromJsonAsync<List<string>>($"{Api}/content-types"));
    }

    [Fact]
    public async Task UnsignedRequestIsRefused()
    {
        // Blanking the CMS host user name leaves requests unsigned, and both endpoints must then
        // answer 401.
        using var host = CreateHost(builder => builder.UseSetting("CmsHost:UserName", ""));
        var client = host.CreateClient();
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync($"{Api}?q=garden")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync($"{Api}/content-types")).StatusCode);
    }

    [Fact]
    public async Task RefusedGraphCredentialsGiveA500WithTheMessage()
    {
        // PostConfigure runs after the normal settings binding, so the wrong single key replaces
        // the configured one and Graph refuses it. The endpoint answers 500 with a body containing
        // 401.
        using var host = CreateHost(builder => builder.ConfigureServices(services =>
            services.PostConfigure<OptimizelyGraphSettings>(settings => settings.SingleKey = "wrong")));
        var response = await host.CreateClient().GetAsync($"{Api}?q=garden");

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("401", await response.Content.ReadAsStringAsync());
    }

    private static WebApplicationFactory<Program> CreateHost(Action<IWebHostBuilder>? configure = null)
    {
        return new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
        {
            // UseSetting overrides the app's configuration, so each host gets its own gateway port
            // and database file and tests share no state.
            builder.UseSetting("Optimizely:ContentGraph:GatewayAddress", TestHosts.FreeLoopbackAddress());
            builder.UseSetting("ConnectionStrings:OptiGraphExtensions", $"Data Source={TestHosts.NewDatabasePath()}");
            // Invoked last so that a test's own settings win over these defaults.
            configure?.Invoke(builder);
        });
    }
}
