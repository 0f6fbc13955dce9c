/*
 * Sends the pinned results calls to Optimizely Graph over one HttpClient, with paths relative to
 * its base address. One helper escapes collection ids into the path. Reads deserialize JSON lists
 * and fall back to an empty list when the body is JSON null. Writes throw HttpRequestException on
 * a non-success status, and the pinned results screen catches it.
 */
using System.Net.Http.Json;

namespace OptiGraphExtensions.Features.PinnedResults.Services;

/// <summary>
/// Wire shape of a collection: Id is null when a new one is sent, and Graph fills it in its answer.
/// </summary>
public record GraphPinnedCollection(string? Id, string? Title, bool IsActive);

/// <summary>
/// Wire shape of a pinned item, also used for creating one, where Id is sent as null.
/// </summary>
public record GraphPinnedItem(string? Id, string? Phrases, string? TargetKey, string? Language, int Priority, bool IsActive);

/// <summary>
/// Calls Optimizely Graph's pinned results API: the collections, and the items of a collection.
/// </summary>
public class PinnedResultsGraphService
{
    private readonly HttpClient _httpClient;

    public PinnedResultsGraphService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<List<GraphPinnedCollection>> GetCollectionsAsync()
    {
        // GetFromJsonAsync throws HttpRequestException on a non-success status, and a JSON null
        // body becomes an empty list.
        return await _httpClient.GetFromJsonAsync<List<GraphPinnedCollection>>("api/pinned/collections") ?? new();
    }

    /// <returns>The id that Graph gave the collection.</returns>
    public async Task<string?> CreateCollectionAsync(string title, bool isActive)
    {
        var response = await _httpClient.PostAsJsonAsync("api/pinned/collections", new GraphPinnedCollection(null, title, isActive));
        response.EnsureSuccessStatusCode();
        // Yields null when the answer body is JSON null or carries no id.
        return (await response.Content.ReadFromJsonAsync<GraphPinnedCollection>())?.Id;
    }

    public async Task DeleteCollectionAsync(string collectionId)
    {
        var response = await _httpClient.DeleteAsync(CollectionUri(collectionId));
        response.EnsureSuccessStatusCode();
    }

    public async Task<List<GraphPinnedItem>> GetItemsAsync(string collectionId)
    {
        return await _httpClient.GetFromJsonAsync<List<GraphPinnedItem>>($"{CollectionUri(collectionId)}/items") ?? new();
    }

    /// <returns>The id that Graph gave the item.</returns>
    public async Task<string?> CreateItemAsync(string collectionId, GraphPinnedItem item)
    {
        // Items are created with PUT on the collection's items path, and the answer carries the
        // stored item with its id.
        var response = await _httpClient.PutAsJsonAsync($"{CollectionUri(collectionId)}/items", item);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<GraphPinnedItem>())?.Id;
    }

    public async Task DeleteItemAsync(string collectionId, string itemId)
    {
        // The item id is escaped as well, so an id that contains / or ? stays a single path
        // segment.
        var response = await _httpClient.DeleteAsync($"{CollectionUri(collectionId)}/items/{Uri.EscapeDataString(itemId)}");
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Escaping keeps each collection id a single path segment; for example, "a/b" becomes "a%2Fb".
    /// </summary>
    private static string CollectionUri(string collectionId) => $"api/pinned/collections/{Uri.EscapeDataString(collectionId)}";
}
