/*
 * Stand-in for Optimizely Graph, the hosted search service, which cannot be reached from here: a
 * small ASP.NET Core minimal API that keeps what it is sent in memory and answers from it, with only
 * the endpoints that the add-on calls. A REST call without the Basic credentials it was started with
 * is refused (401), and so is a content query without its single key. The content query is not read
 * as GraphQL: only its variables (searchText, contentType, locale, limit) are, and content.json
 * beside it is searched by name. It logs one line for each change that it stores.
 */
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;

namespace Graph;

/// <summary>
/// Builds a small in-memory web service: the records are the JSON shapes that its endpoints bind
/// and return, and Build adds a credentials check ahead of every endpoint, each of which reads or
/// writes the shared concurrent dictionaries. Collections and Items share collection ids:
/// AddCollection creates both entries, AddItem returns null when the collection has no item map and
/// the endpoint turns that into 404, and deleting a collection also drops its items. Content is
/// read from content.json when the object is constructed, and a content search applies its filters
/// first, then returns at most limit items (20 when none is given), while the content type facet
/// counts every match before that limit.
/// </summary>
public record PinnedCollection(string? Id, string? Title, bool IsActive);

public record PinnedItem(string? Id, string? Phrases, string? TargetKey, string? Language, int Priority, bool IsActive);

public record ContentItem(string Guid, string Name, string ContentType, string Language);

public record GraphQLRequest(string? Query, Dictionary<string, JsonElement>? Variables);

public class GraphStandIn
{
    private readonly string _basicCredentials;
    private readonly string _singleKey;

    public GraphStandIn(string appKey, string secret, string singleKey)
    {
        _basicCredentials = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{appKey}:{secret}"));
        _singleKey = singleKey;
    }

    /// <summary>Each language's synonym slots, keyed "language/slot", one entry a line.</summary>
    public ConcurrentDictionary<string, string[]> Synonyms { get; } = new();

    /// <summary>Each language's stop word list.</summary>
    public ConcurrentDictionary<string, string[]> StopWords { get; } = new();

    public ConcurrentDictionary<string, PinnedCollection> Collections { get; } = new();

    /// <summary>Each collection's items, keyed by the collection's id, then the item's.</summary>
    public ConcurrentDictionary<string, ConcurrentDictionary<string, PinnedItem>> Items { get; } = new();

    public List<ContentItem> Content { get; } = JsonSerializer.Deserialize<List<ContentItem>>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "content.json")), JsonSerializerOptions.Web)!;

    public PinnedCollection AddCollection(string? title, bool isActive)
    {
        var collection = new PinnedCollection(Guid.NewGuid().ToString(), title, isActive);
        Collections[collection.Id!] = collection;
        Items[collection.Id!] = new();
        return collection;
    }

    public PinnedItem? AddItem(string collectionId, PinnedItem item)
    {
        if (!Items.TryGetValue(collectionId, out var items))
        {
            return null;
        }

        var stored = item with { Id = Guid.NewGuid().ToString() };
        items[stored.Id!] = stored;
        return stored;
    }

    public WebApplication Build(string url)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        var log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger(nameof(GraphStandIn));

        app.Use(async (context, next) =>
        {
            if (!context.Request.Path.StartsWithSegments("/content") && context.Request.Headers.Authorization != _basicCredentials)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }

            await next(context);
        });

        app.MapPut("/resources/synonyms", async (HttpRequest request, string language_routing, string synonym_slot) =>
        {
            var lines = await ReadLines(request);
            Synonyms[$"{language_routing}/{synonym_slot}"] = lines;
            log.LogInformation("Synonyms for {Language}, slot {Slot}: {Count} lines stored", language_routing, synonym_slot, lines.Length);
        });

        app.MapGet("/resources/stopwords", (string language_routing) =>
            string.Join("\n", StopWords.GetValueOrDefault(language_routing, [])));

        app.MapPut("/resources/stopwords", async (HttpRequest request, string language_routing) =>
        {
            var lines = await ReadLines(request);
            StopWords[language_routing] = lines;
            log.LogInformation("Stop words for {Language}: {Count} lines stored", language_routing, lines.Length);
        });

        app.MapDelete("/resources/stopwords", (string language_routing) =>
        {
            StopWords.TryRemove(language_routing, out _);
            log.LogInformation("Stop words for {Language} deleted", language_routing);
        });

        app.MapGet("/api/pinned/collections", () => Collections.Values);

        app.MapPost("/api/pinned/collections", (PinnedCollection collection) =>
        {
            var stored = AddCollection(collection.Title, collection.IsActive);
            log.LogInformation("Collection {Id} '{Title}' stored", stored.Id, stored.Title);
            return stored;
        });

        app.MapDelete("/api/pinned/collections/{id}", (string id) =>
        {
            if (!Collections.TryRemove(id, out _))
            {
                return Results.NotFound();
            }

            Items.TryRemove(id, out var items);
            log.LogInformation("Collection {Id} deleted with its {Count} items", id, items?.Count ?? 0);
            return Results.Ok();
        });

        app.MapGet("/api/pinned/collections/{id}/items", (string id) =>
            Items.TryGetValue(id, out var items) ? Results.Ok(items.Values) : Results.NotFound());

        app.MapPut("/api/pinned/collections/{id}/items", (string id, PinnedItem item) =>
        {
            var stored = AddItem(id, item);
            if (stored == null)
            {
                return Results.NotFound();
            }

            log.LogInformation("Item {ItemId} stored in collection {Id}: {Count} items", stored.Id, id, Items[id].Count);
            return Results.Ok(stored);
        });

        app.MapDelete("/api/pinned/collections/{id}/items/{itemId}", (string id, string itemId) =>
        {
            if (!Items.TryGetValue(id, out var items) || !items.TryRemove(itemId, out _))
            {
                return Results.NotFound();
            }

            log.LogInformation("Item {ItemId} deleted from collection {Id}: {Count} items", itemId, id, items.Count);
            return Results.Ok();
        });

        app.MapPost("/content/v2", (string? auth, GraphQLRequest request) =>
        {
            if (auth != _singleKey)
            {
                return Results.Json(new { errors = new[] { new { message = "The single key is not valid." } } }, statusCode: StatusCodes.Status401Unauthorized);
            }

            return Results.Json(new { data = new { Content = SearchContent(request.Variables ?? new()) } }, new JsonSerializerOptions());
        });

        return app;
    }

    private object SearchContent(Dictionary<string, JsonElement> variables)
    {
        string? Variable(string name) =>
            variables.TryGetValue(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

        var searchText = Variable("searchText");
        var contentType = Variable("contentType");
        var locales = variables.TryGetValue("locale", out var locale) && locale.ValueKind == JsonValueKind.Array
            ? locale.EnumerateArray().Select(l => l.GetString()).ToList()
            : null;
        var limit = variables.TryGetValue("limit", out var limitValue) && limitValue.ValueKind == JsonValueKind.Number
            ? limitValue.GetInt32()
            : 20;

        var matches = Content
            .Where(c => searchText == null || c.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .Where(c => contentType == null || c.ContentType == contentType)
            .Where(c => locales == null || locales.Contains(c.Language))
            .ToList();
        return new
        {
            items = matches.Take(limit).Select(c => new
            {
                c.Name,
                ContentType = new[] { c.ContentType },
                ContentLink = new { GuidValue = c.Guid },
                Language = new { Name = c.Language }
            }),
            facets = new
            {
                ContentType = matches.GroupBy(c => c.ContentType).Select(g => new { name = g.Key, count = g.Count() })
            }
        };
    }

    private static async Task<string[]> ReadLines(HttpRequest request)
    {
        var text = await new StreamReader(request.Body).ReadToEndAsync();
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }
}
