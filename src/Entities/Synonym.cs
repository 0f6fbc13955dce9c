/*
 * A synonym entry stored in its own table with its language, one of two slots, and who created it
 * and when.
 */
namespace OptiGraphExtensions.Entities;

public enum SynonymSlot
{
    One,
    Two
}

public class Synonym
{
    public Guid Id { get; set; }

    public string? SynonymItem { get; set; }

    public string? Language { get; set; }

    public SynonymSlot Slot { get; set; }

    public string? CreatedBy { get; set; }

    public DateTime? CreatedAt { get; set; }
}
