using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OptiGraphExtensions.Features.PinnedResults;
using OptiGraphExtensions.Features.Synonyms;

namespace OptiGraphExtensions;

/// <summary>
/// The admin pages: each renders its screen as an interactive Blazor Server component.
/// </summary>
[Authorize(Policy = OptiGraphExtensionsSetup.SecurityPolicy)]
[Route("optimizely-graphextensions")]
public class OptiGraphExtensionsAdminController : Controller
{
    [HttpGet("synonyms")]
    public IActionResult Synonyms() => View("Screen", typeof(SynonymManagementComponent));

    [HttpGet("pinned-results")]
    public IActionResult PinnedResults() => View("Screen", typeof(PinnedResultsManagementComponent));
}
