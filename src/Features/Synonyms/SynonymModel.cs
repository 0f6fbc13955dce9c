using OptiGraphExtensions.Entities;

namespace OptiGraphExtensions.Features.Synonyms;

/// <summary>
/// The synonym that the add form or the row being edited holds.
/// </summary>
public class SynonymModel
{
    public Guid Id { get; set; }

    public string? Synonym { get; set; }

    public string? Language { get; set; }

    public SynonymSlot Slot { get; set; }
}
