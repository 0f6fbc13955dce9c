namespace OptiGraphExtensions.Entities;

/// <summary>
/// A stop word as the stop word screen shows it. Its store is Graph's stop word list, so it is not
/// mapped to the database.
/// </summary>
public class StopWord
{
    public Guid Id { get; set; }

    public string? Word { get; set; }

    public string? Language { get; set; }

    public string? CreatedBy { get; set; }

    public DateTime? CreatedAt { get; set; }
}
