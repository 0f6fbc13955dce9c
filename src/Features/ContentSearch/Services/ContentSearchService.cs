/*
 * Searches the content that Optimizely Graph holds through its GraphQL endpoint and lists the
 * content types found. Both public methods send a fixed query and its variables through one shared
 * helper. The helper posts them with the configured single key and turns failed HTTP answers,
 * unreachable hosts and GraphQL errors into InvalidOperationException. It hands back the Content
 * element of the answer, whose items or facets the methods then map to plain results.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Extensions.Options;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.ContentSearch.Models;
using OptiGraphExtensions.Features.ContentSearch.Services.Abstractions;

namespace OptiGraphExtensions.Features.ContentSearch.Services;

/// <summary>
/// Asks Optimizely Graph's content query endpoint, with the site's single key.
/// </summary>
public class ContentSearchService : IContentSearchService
{
    /// <summary>
    /// Filters on a name that contains the text and a content type equal to the given one, in the
    /// given locales, up to the limit. Each item fetches only its name, types, content guid and
    /// language name.
    /// </summary>
    private const string SearchQuery = @"query ContentSearch($searchText: String, $contentType: String, $locale: [Locales], $limit: Int) {
  Content(where: { Name: { contains: $searchText }, ContentType: { eq: $contentType } }, locale: $locale, limit: $limit) {
    items { Name ContentType ContentLink { GuidValue } Language { Name } }
  }
}";

    /// <summary>
    /// A limit of 0 fetches no items, only the ContentType facet, whose entries each name one type.
    /// </summary>
    private const string ContentTypesQuery = @"query ContentTypes {
  Content(limit: 0) {
    facets { ContentType { name } }
  }
}";

    private readonly HttpClient _httpClient;
    private readonly OptimizelyGraphSettings _settings;

    public ContentSearchService(HttpClient httpClient, IOptions<OptimizelyGraphSettings> settings)
    {
        _httpClient = httpClient;
        _settings = settings.Value;
    }

    public async Task<IEnumerable<ContentSearchResult>> SearchContentAsync(string query, string? contentType, string? language, int limit)
    {
        // A null or empty language sends a null locale rather than a list that holds an empty
        // code; otherwise the language becomes a one-entry array, because the query takes a list
        // of locales.
        var variables = new
        {
            searchText = query,
            contentType,
            locale = string.IsNullOrEmpty(language) ? null : new[] { language },
            limit
        };
        var content = await QueryAsync(SearchQuery, variables);
        // ToList runs the mapping inside this call, so a missing property throws here rather than
        // later, when the caller enumerates.
        return content.GetProperty("items").EnumerateArray().Select(item => new ContentSearchResult
        {
            ContentGuid = item.GetProperty("ContentLink").GetProperty("GuidValue").GetString(),
            Name = item.GetProperty("Name").GetString(),
            // Graph gives the content type as a list whose last entry is the content's own type.
            ContentType = item.GetProperty("ContentType").EnumerateArray().LastOrDefault().GetString(),
            Language = item.GetProperty("Language").GetProperty("Name").GetString()
        }).ToList();
    }

    public async Task<IEnumerable<string>> GetAvailableContentTypesAsync()
    {
        var content = await QueryAsync(ContentTypesQuery, new { });
        // The names keep Graph's facet order, and the null-forgiving operator takes each facet to
        // have a name.
        return content.GetProperty("facets").GetProperty("ContentType").EnumerateArray()
            .Select(facet => facet.GetProperty("name").GetString()!)
            .ToList();
    }

    /// <summary>
    /// Posts the JSON body {query, variables} and returns a standalone copy of data.Content from
    /// the answer.
    /// </summary>
    private async Task<JsonElement> QueryAsync(string query, object variables)
    {
        string body;
        try
        {
            // The relative path resolves against the HttpClient's base address, and the key is
            // escaped so that characters such as + or & survive in the query string.
            var response = await _httpClient.PostAsJsonAsync($"content/v2?auth={Uri.EscapeDataString(_settings.SingleKey)}", new { query, variables });
            body = await response.Content.ReadAsStringAsync();
            // The body is read before the status check so that Graph's own error text lands in the
            // message, for example "answered 401 (Unauthorized): ..." followed by the body.
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException($"Optimizely Graph answered {(int)response.StatusCode} ({response.ReasonPhrase}): {body}");
            }
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
            // Transport failures and timeouts, which HttpClient reports as TaskCanceledException,
            // are rewrapped with the original as the inner exception. The exception for a failed
            // status is not one of the filtered types, so it passes through untouched.
            throw new InvalidOperationException($"Optimizely Graph could not be reached: {ex.Message}", ex);
        }

        using var document = JsonDocument.Parse(body);
        // GraphQL can answer with a success status and an errors array; only the first error's
        // message is reported.
        if (document.RootElement.TryGetProperty("errors", out var errors))
        {
            throw new InvalidOperationException($"Optimizely Graph refused the query: {errors[0].GetProperty("message").GetString()}");
        }

        // Clone copies the element out of the document that the using declaration disposes on
        // return; without the copy, the caller would read a disposed document.
        return document.RootElement.GetProperty("data").GetProperty("Content").Clone();
    }
}
