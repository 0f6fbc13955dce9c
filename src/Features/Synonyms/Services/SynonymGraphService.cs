using System.Text;
using OptiGraphExtensions.Entities;

namespace OptiGraphExtensions.Features.Synonyms.Services;

/// <summary>
/// Sends a language's synonyms to Optimizely Graph, one slot at a time. Each put replaces what Graph
/// holds for that language and slot.
/// </summary>
public class SynonymGraphService
{
    private readonly HttpClient _httpClient;

    public SynonymGraphService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    /// <summary>
    /// Puts every slot of the language, empty ones too, so that deleted synonyms leave Graph as well.
    /// </summary>
    public async Task SyncSynonymsAsync(string language, IEnumerable<Synonym> synonyms)
    {
        foreach (var slot in Enum.GetValues<SynonymSlot>())
        {
            var lines = string.Join("\n", synonyms.Where(s => s.Slot == slot).Select(s => s.SynonymItem));
            var uri = $"resources/synonyms?language_routing={Uri.EscapeDataString(language)}&synonym_slot={slot.ToString().ToLowerInvariant()}";
            var response = await _httpClient.PutAsync(uri, new StringContent(lines, Encoding.UTF8, "text/plain"));
            response.EnsureSuccessStatusCode();
        }
    }
}
