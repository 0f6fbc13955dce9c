/*
 * Backs the synonym admin screen. It keeps every synonym row in memory and shows the selected
 * language's rows through the base class's paging. Add, edit and delete each write one row through
 * the data context and then reload the whole table, so the list matches the database after every
 * action. The sync actions read that in-memory list, not the database, and hand each language's
 * rows to SynonymGraphService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.EntityFrameworkCore;
using OptiGraphExtensions.Entities;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.Synonyms.Services;

namespace OptiGraphExtensions.Features.Synonyms;

/// <summary>
/// State and actions of the synonym screen. Synonyms are kept in the site's database and reach
/// Optimizely Graph only through the two sync actions.
/// </summary>
public class SynonymManagementComponentBase : LanguageManagementComponentBase<Synonym>
{
    [Inject]
    protected OptiGraphExtensionsDataContext DataContext { get; set; } = null!;

    [Inject]
    protected SynonymGraphService SynonymGraphService { get; set; } = null!;

    /// <summary>
    /// Holds the rows of all languages in order. Each LoadSynonyms replaces it whole, and both the
    /// filter and the sync read from it.
    /// </summary>
    private List<Synonym> _allSynonyms = new();

    protected SynonymModel NewSynonym { get; set; } = new();

    protected SynonymModel EditingSynonym { get; set; } = new();

    protected bool IsEditing { get; set; }

    protected IEnumerable<SynonymSlot> AvailableSlots => Enum.GetValues<SynonymSlot>();

    /// <summary>
    /// With no language filter every row shows. Otherwise only rows whose Language equals the
    /// filter exactly show, so a row with a null language appears only when no filter is set.
    /// </summary>
    protected IEnumerable<Synonym> FilteredSynonyms =>
        _allSynonyms.Where(s => string.IsNullOrEmpty(SelectedLanguageFilter) || s.Language == SelectedLanguageFilter);

    protected IEnumerable<Synonym> Synonyms => CurrentPageItems;

    protected override IEnumerable<Synonym> PagedItems => FilteredSynonyms;

    protected override async Task OnInitializedAsync()
    {
        // Defaults the add form to the first available language, or to null when none is
        // configured.
        NewSynonym.Language = AvailableLanguages.FirstOrDefault()?.LanguageCode;
        await LoadSynonyms();
    }

    private async Task LoadSynonyms()
    {
        IsLoading = true;
        _allSynonyms = await DataContext.Synonyms
            .OrderBy(s => s.Language).ThenBy(s => s.Slot).ThenBy(s => s.SynonymItem)
            .ToListAsync();
        KeepPageInRange();
        IsLoading = false;
    }

    protected async Task CreateSynonym()
    {
        ClearMessages();
        // Text made only of whitespace is refused. A synonym equal to an existing one is saved as
        // another row.
        if (string.IsNullOrWhiteSpace(NewSynonym.Synonym))
        {
            ErrorMessage = "Please enter a synonym.";
            return;
        }

        var synonym = new Synonym
        {
            SynonymItem = NewSynonym.Synonym.Trim(),
            Language = NewSynonym.Language,
            Slot = NewSynonym.Slot,
            CreatedBy = await GetUserNameAsync(),
            CreatedAt = DateTime.UtcNow
        };
        DataContext.Synonyms.Add(synonym);
        await DataContext.SaveChangesAsync();
        SuccessMessage = $"Synonym '{synonym.SynonymItem}' was added.";
        // Only the text is cleared, so language and slot stay set for the next entry.
        NewSynonym.Synonym = string.Empty;
        await LoadSynonyms();
    }

    protected void StartEdit(Synonym synonym)
    {
        ClearMessages();
        EditingSynonym = new SynonymModel
        {
            Id = synonym.Id,
            Synonym = synonym.SynonymItem,
            Language = synonym.Language,
            Slot = synonym.Slot
        };
        IsEditing = true;
    }

    protected async Task UpdateSynonym()
    {
        ClearMessages();
        if (string.IsNullOrWhiteSpace(EditingSynonym.Synonym))
        {
            ErrorMessage = "Please enter a synonym.";
            return;
        }

        // If the row has been deleted in the meantime, nothing is saved and no message shows, but
        // the edit still closes and the list reloads.
        var synonym = await DataContext.Synonyms.FindAsync(EditingSynonym.Id);
        if (synonym != null)
        {
            synonym.SynonymItem = EditingSynonym.Synonym.Trim();
            synonym.Language = EditingSynonym.Language;
            synonym.Slot = EditingSynonym.Slot;
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Synonym '{synonym.SynonymItem}' was updated.";
        }

        CancelEdit();
        await LoadSynonyms();
    }

    protected void CancelEdit()
    {
        IsEditing = false;
        EditingSynonym = new SynonymModel();
    }

    protected async Task DeleteSynonym(Guid id)
    {
        ClearMessages();
        var synonym = await DataContext.Synonyms.FindAsync(id);
        if (synonym != null)
        {
            DataContext.Synonyms.Remove(synonym);
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Synonym '{synonym.SynonymItem}' was deleted.";
        }

        await LoadSynonyms();
    }

    /// <summary>
    /// Without a language filter this does nothing and shows no message.
    /// </summary>
    protected async Task SyncSynonymsForSelectedLanguage()
    {
        if (!string.IsNullOrEmpty(SelectedLanguageFilter))
        {
            await SyncLanguages(new[] { SelectedLanguageFilter });
        }
    }

    protected async Task SyncSynonymsToOptimizelyGraph()
    {
        await SyncLanguages(AvailableLanguages.Select(l => l.LanguageCode).ToList());
    }

    /// <summary>
    /// Languages are sent one after another. An HTTP failure stops the loop, leaving earlier
    /// languages already replaced in Graph and later ones untouched. Other exceptions pass on, but
    /// the finally block still clears IsSyncing.
    /// </summary>
    private async Task SyncLanguages(IList<string> languages)
    {
        ClearMessages();
        IsSyncing = true;
        try
        {
            foreach (var language in languages)
            {
                // A language with no rows still has all its slots put empty, which clears it in
                // Graph.
                await SynonymGraphService.SyncSynonymsAsync(language, _allSynonyms.Where(s => s.Language == language));
            }

            SuccessMessage = $"Synonyms for {string.Join(", ", languages.Select(GetLanguageDisplayName))} were synced to Optimizely Graph.";
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Syncing synonyms to Optimizely Graph failed: {ex.Message}";
        }
        finally
        {
            IsSyncing = false;
        }
    }

    protected string GetSlotDisplayName(SynonymSlot slot) => $"Slot {slot}";
}
