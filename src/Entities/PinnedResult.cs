/*
 * A search phrase pinned to a target item within a collection, stored in the database and mirrored
 * in Optimizely Graph, where GraphId holds Graph's id for it.
 */
namespace OptiGraphExtensions.Entities;

public class PinnedResult
{
    public Guid Id { get; set; }

    public Guid CollectionId { get; set; }

    public PinnedResultsCollection? Collection { get; set; }

    public string? Phrases { get; set; }

    public string? TargetKey { get; set; }

    public string? TargetName { get; set; }

    public string? Language { get; set; }

    public int Priority { get; set; }

    public bool IsActive { get; set; }

    public string? GraphId { get; set; }

    public string? CreatedBy { get; set; }

    public DateTime? CreatedAt { get; set; }
}
