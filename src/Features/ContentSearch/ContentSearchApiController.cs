/*
 * Exposes two authorized GET endpoints that pass content searches and content type lookups to
 * IContentSearchService and turn its results into HTTP responses. Search validates the query and
 * caps the result count before calling the service. Both actions report InvalidOperationException
 * as a 500 and let other exceptions propagate.
 */
using Microsoft.AspNetCore.Mvc;
using OptiGraphExtensions.Features.ContentSearch.Models;
using OptiGraphExtensions.Features.ContentSearch.Services.Abstractions;
using Microsoft.AspNetCore.Authorization;

namespace OptiGraphExtensions.Features.ContentSearch;

[ApiController]
[Route("api/optimizely-graphextensions/content-search")]
[Authorize(Policy = "OptiGraphExtensions:Security:Policy")]
public class ContentSearchApiController : ControllerBase
{
    private readonly IContentSearchService _contentSearchService;

    public ContentSearchApiController(IContentSearchService contentSearchService)
    {
        _contentSearchService = contentSearchService;
    }

    /// <summary>
    /// Search for content items
    /// </summary>
    /// <param name="q">Search query (minimum 2 characters)</param>
    /// <param name="contentType">Optional: Filter by content type name</param>
    /// <param name="language">Optional: Filter by language</param>
    /// <param name="limit">Optional: Maximum number of results (default 10)</param>
    [HttpGet]
    [ProducesResponseType(typeof(IEnumerable<ContentSearchResult>), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<IEnumerable<ContentSearchResult>>> Search(
        [FromQuery(Name = "q")] string q,
        [FromQuery] string? contentType = null,
        [FromQuery] string? language = null,
        [FromQuery] int limit = 10)
    {
        // The check uses the raw, untrimmed length: null or blank queries fail, but "a " passes
        // because its length is 2.
        if (string.IsNullOrWhiteSpace(q) || q.Length < 2)
        {
            return BadRequest("Search query must be at least 2 characters");
        }

        try
        {
            // Limit is capped at 10 but not raised. A value of 50 becomes 10, while 0 or negative
            // values reach the service unchanged.
            var results = await _contentSearchService.SearchContentAsync(q, contentType, language, Math.Min(limit, 10));
            return Ok(results);
        }
        catch (InvalidOperationException ex)
        {
            // The exception message becomes the response body as it stands.
            return StatusCode(500, ex.Message);
        }
    }

    /// <summary>
    /// Get list of available content types
    /// </summary>
    [HttpGet("content-types")]
    [ProducesResponseType(typeof(IEnumerable<string>), 200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<IEnumerable<string>>> GetContentTypes()
    {
        try
        {
            var types = await _contentSearchService.GetAvailableContentTypesAsync();
            return Ok(types);
        }
        catch (InvalidOperationException ex)
        {
            // Uses the same error mapping as Search, returning the exception message with status
            // 500.
            return StatusCode(500, ex.Message);
        }
    }
}
