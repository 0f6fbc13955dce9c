using OptiGraphExtensions.Features.ContentSearch.Models;

namespace OptiGraphExtensions.Features.ContentSearch.Services.Abstractions;

/// <summary>
/// Searches the content that Optimizely Graph holds. A failed Graph call surfaces as
/// InvalidOperationException with a readable message.
/// </summary>
public interface IContentSearchService
{
    Task<IEnumerable<ContentSearchResult>> SearchContentAsync(string query, string? contentType, string? language, int limit);

    Task<IEnumerable<string>> GetAvailableContentTypesAsync();
}
