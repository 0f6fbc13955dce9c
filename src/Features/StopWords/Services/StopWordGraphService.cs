/*
 * Moves each language's stop word list to and from Optimizely Graph as plain text, at an address
 * chosen by the escaped language code. Reading splits the text into words, replacing sends the
 * whole list, and deleting drops it. Failed calls throw HttpRequestException.
 */
using System.Text;

namespace OptiGraphExtensions.Features.StopWords.Services;

/// <summary>
/// Reads, replaces and deletes a language's stop word list in Optimizely Graph, one word a line.
/// </summary>
public class StopWordGraphService
{
    private readonly HttpClient _httpClient;

    public StopWordGraphService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<List<string>> GetStopWordsAsync(string language)
    {
        var text = await _httpClient.GetStringAsync(StopWordsUri(language));
        // Blank lines are dropped and each word is trimmed, so "a\r\n\r\nb" yields "a" and "b".
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
    }

    public async Task PutStopWordsAsync(string language, IEnumerable<string?> words)
    {
        // The words are joined by \n. A null word becomes an empty line, and an empty sequence
        // sends an empty body, which leaves the list empty.
        var response = await _httpClient.PutAsync(StopWordsUri(language), new StringContent(string.Join("\n", words), Encoding.UTF8, "text/plain"));
        response.EnsureSuccessStatusCode();
    }

    public async Task DeleteStopWordsAsync(string language)
    {
        var response = await _httpClient.DeleteAsync(StopWordsUri(language));
        response.EnsureSuccessStatusCode();
    }

    private static string StopWordsUri(string language) => $"resources/stopwords?language_routing={Uri.EscapeDataString(language)}";
}
