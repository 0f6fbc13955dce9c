/*
 * A named group of pinned results with an active flag, kept in the database; GraphCollectionId
 * links it to the same collection in Optimizely Graph.
 */
namespace OptiGraphExtensions.Entities;

public class PinnedResultsCollection
{
    public Guid Id { get; set; }

    public string? Title { get; set; }

    public bool IsActive { get; set; }

    public string? GraphCollectionId { get; set; }

    public string? CreatedBy { get; set; }

    public DateTime? CreatedAt { get; set; }

    public ICollection<PinnedResult> PinnedResults { get; set; } = new List<PinnedResult>();
}
