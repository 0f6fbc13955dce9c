/*
 * Backs the stop word screen, which keeps no database rows. On start it reads each enabled
 * language's list from Optimizely Graph into one in-memory list and gives each word a fresh id.
 * Adds, edits and deletes change that list first, then write each touched language's whole list
 * back through one helper. The language filter narrows what the shared pager pages through.
 */
using Microsoft.AspNetCore.Components;
using OptiGraphExtensions.Entities;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.StopWords.Services;

namespace OptiGraphExtensions.Features.StopWords;

/// <summary>
/// State and actions of the stop word screen, a screen of another version: its store is Optimizely
/// Graph's stop word list of each language. Each change writes the touched lists back to Graph.
/// </summary>
public class StopWordManagementComponentBase : LanguageManagementComponentBase<StopWord>
{
    [Inject]
    protected StopWordGraphService StopWordGraphService { get; set; } = null!;

    /// <summary>
    /// Holds the words of every language. The ids are made on load and live only as long as this
    /// component, since Graph's lists carry only text.
    /// </summary>
    private List<StopWord> _allStopWords = new();

    protected StopWord NewStopWord { get; set; } = new();

    protected StopWord EditingStopWord { get; set; } = new();

    protected bool IsEditing { get; set; }

    protected bool IsDeleting { get; set; }

    /// <summary>
    /// An empty filter shows every language, and the pager counts and pages this filtered view.
    /// </summary>
    protected IEnumerable<StopWord> FilteredStopWords =>
        _allStopWords.Where(w => string.IsNullOrEmpty(SelectedLanguageFilter) || w.Language == SelectedLanguageFilter);

    protected IEnumerable<StopWord> StopWords => CurrentPageItems;

    protected override IEnumerable<StopWord> PagedItems => FilteredStopWords;

    protected override async Task OnInitializedAsync()
    {
        // The base class's OnInitialized, which Blazor runs before this method, has already filled
        // AvailableLanguages. The add form starts on the first enabled language, or on null when
        // none is enabled.
        NewStopWord.Language = AvailableLanguages.FirstOrDefault()?.LanguageCode;
        await LoadStopWords();
    }

    private async Task LoadStopWords()
    {
        IsLoading = true;
        // Cleared first, so a failure part way keeps the words of the languages read so far, next
        // to the error.
        _allStopWords = new();
        try
        {
            foreach (var language in AvailableLanguages)
            {
                // One GET per language, in the order of the enabled languages.
                var words = await StopWordGraphService.GetStopWordsAsync(language.LanguageCode);
                _allStopWords.AddRange(words.Select(w => new StopWord { Id = Guid.NewGuid(), Word = w, Language = language.LanguageCode }));
            }
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Loading stop words from Optimizely Graph failed: {ex.Message}";
        }
        finally
        {
            // Clamped even after a failure, because the list may now be shorter.
            KeepPageInRange();
            IsLoading = false;
        }
    }

    protected async Task CreateStopWord()
    {
        ClearMessages();
        if (string.IsNullOrWhiteSpace(NewStopWord.Word))
        {
            ErrorMessage = "Please enter a stop word.";
            return;
        }

        // The word enters the local list before the write, so the PUT carries it along with the
        // rest of its language's list.
        var stopWord = new StopWord { Id = Guid.NewGuid(), Word = NewStopWord.Word.Trim(), Language = NewStopWord.Language };
        _allStopWords.Add(stopWord);
        NewStopWord.Word = string.Empty;
        await WriteListsToGraph($"Stop word '{stopWord.Word}' was added.", stopWord.Language);
    }

    protected void StartEdit(StopWord stopWord)
    {
        ClearMessages();
        // Edits go to a copy, so the listed word stays unchanged until UpdateStopWord applies
        // them.
        EditingStopWord = new StopWord { Id = stopWord.Id, Word = stopWord.Word, Language = stopWord.Language };
        IsEditing = true;
    }

    protected async Task UpdateStopWord()
    {
        ClearMessages();
        if (string.IsNullOrWhiteSpace(EditingStopWord.Word))
        {
            ErrorMessage = "Please enter a stop word.";
            return;
        }

        // Found by its session id. CancelEdit only clears the flag, so EditingStopWord can still
        // be read below.
        var stopWord = _allStopWords.FirstOrDefault(w => w.Id == EditingStopWord.Id);
        CancelEdit();
        if (stopWord != null)
        {
            // Kept so that a language change rewrites both lists, the old one without the word and
            // the new one with it; moving a word from "en" to "sv" puts both lists.
            var previousLanguage = stopWord.Language;
            stopWord.Word = EditingStopWord.Word.Trim();
            stopWord.Language = EditingStopWord.Language;
            await WriteListsToGraph($"Stop word '{stopWord.Word}' was updated.", previousLanguage, stopWord.Language);
        }
    }

    protected void CancelEdit()
    {
        IsEditing = false;
    }

    protected async Task DeleteStopWord(Guid id)
    {
        ClearMessages();
        var stopWord = _allStopWords.FirstOrDefault(w => w.Id == id);
        if (stopWord != null)
        {
            // The page is clamped before the write, because the list has shrunk.
            _allStopWords.Remove(stopWord);
            KeepPageInRange();
            await WriteListsToGraph($"Stop word '{stopWord.Word}' was deleted.", stopWord.Language);
        }
    }

    protected async Task SyncStopWordsForSelectedLanguage()
    {
        ClearMessages();
        IsSyncing = true;
        // With no filter selected the language is null, and the helper drops it, so no list is
        // written.
        await WriteListsToGraph($"Stop words for {GetLanguageDisplayName(SelectedLanguageFilter)} were synced to Optimizely Graph.", SelectedLanguageFilter);
        IsSyncing = false;
    }

    protected async Task SyncStopWordsToOptimizelyGraph()
    {
        ClearMessages();
        IsSyncing = true;
        // Puts every enabled language's list, and an empty list sends an empty body.
        await WriteListsToGraph("All stop words were synced to Optimizely Graph.", AvailableLanguages.Select(l => l.LanguageCode).ToArray());
        IsSyncing = false;
    }

    protected async Task DeleteAllStopWordsFromGraph()
    {
        ClearMessages();
        // Nothing is deleted until a language is chosen.
        if (string.IsNullOrEmpty(SelectedLanguageFilter))
        {
            return;
        }

        IsDeleting = true;
        try
        {
            await StopWordGraphService.DeleteStopWordsAsync(SelectedLanguageFilter);
            // Local words go only after Graph confirms the delete, so a failure leaves the list as
            // it is shown.
            _allStopWords.RemoveAll(w => w.Language == SelectedLanguageFilter);
            KeepPageInRange();
            SuccessMessage = $"All stop words for {GetLanguageDisplayName(SelectedLanguageFilter)} were deleted from Optimizely Graph.";
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Deleting stop words from Optimizely Graph failed: {ex.Message}";
        }
        finally
        {
            IsDeleting = false;
        }
    }

    /// <summary>
    /// Puts each named language's list to Graph. When Graph refuses, the screen reloads what Graph
    /// holds, so that it does not show words that Graph lacks.
    /// </summary>
    private async Task WriteListsToGraph(string successMessage, params string?[] languages)
    {
        try
        {
            // OfType drops null languages, and Distinct writes each language once; for example, an
            // edit that keeps "en" puts "en" one time.
            foreach (var language in languages.OfType<string>().Distinct())
            {
                // Each PUT sends the language's full list, not just the changed word.
                await StopWordGraphService.PutStopWordsAsync(language, _allStopWords.Where(w => w.Language == language).Select(w => w.Word));
            }

            SuccessMessage = successMessage;
        }
        catch (HttpRequestException ex)
        {
            // The reload comes before the message, so the write error replaces any error that the
            // reload itself set.
            await LoadStopWords();
            ErrorMessage = $"Writing stop words to Optimizely Graph failed: {ex.Message}";
        }
    }
}
