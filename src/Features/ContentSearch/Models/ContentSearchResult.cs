namespace OptiGraphExtensions.Features.ContentSearch.Models;

/// <summary>
/// A content item that Optimizely Graph found. ContentGuid is what a pinned result's target key
/// takes.
/// </summary>
public class ContentSearchResult
{
    public string? ContentGuid { get; set; }

    public string? Name { get; set; }

    public string? ContentType { get; set; }

    public string? Language { get; set; }
}
