using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using OptiGraphExtensions.Entities;

namespace OptiGraphExtensions.Features.PinnedResults
{
    public partial class PinnedResultsManagementComponent : PinnedResultsManagementComponentBase
    {
    }

}
