/*
 * Backs the pinned results screen. It lists the collections from the database, loads the pinned
 * results of the one the user selects, and pages them through the shared pager. Each create or
 * delete calls Optimizely Graph first and touches the database only after that call returns, so an
 * HTTP failure from Graph shows an error and leaves the database unchanged. The two sync actions
 * fetch Graph's collections or the selected collection's items, match them to local rows by Graph
 * id, add the missing ones and overwrite the rest. LoadCollections and LoadPinnedResults refresh
 * the lists after each change.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.EntityFrameworkCore;
using OptiGraphExtensions.Entities;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.PinnedResults.Services;

namespace OptiGraphExtensions.Features.PinnedResults;

/// <summary>
/// State and actions of the pinned results screen. Creating or deleting a collection or a pinned
/// result does it in Optimizely Graph as well, and keeps Graph's id; the two sync actions bring what
/// Graph holds into the database.
/// </summary>
public class PinnedResultsManagementComponentBase : ManagementComponentBase<PinnedResult>
{
    [Inject]
    protected OptiGraphExtensionsDataContext DataContext { get; set; } = null!;

    [Inject]
    protected PinnedResultsGraphService PinnedResultsGraphService { get; set; } = null!;

    /// <summary>
    /// Loaded by a tracked query, so the sync and the delete work on these very objects and
    /// SaveChangesAsync writes what they change. The list is kept in title order.
    /// </summary>
    protected List<PinnedResultsCollection> Collections { get; set; } = new();

    /// <summary>
    /// Form model for a new collection. It is never saved itself: its trimmed title and flag are
    /// copied into a fresh entity, and it is reset after a successful create.
    /// </summary>
    protected PinnedResultsCollection NewCollection { get; set; } = new() { IsActive = true };

    /// <summary>
    /// Null when nothing is selected, after the selected collection is deleted, or when the select
    /// sends a value that is not a Guid.
    /// </summary>
    protected Guid? SelectedCollectionId { get; set; }

    /// <summary>
    /// Every pinned result of the selected collection, ordered by priority and then by phrases;
    /// PinnedResults is the current page cut from it.
    /// </summary>
    protected List<PinnedResult> AllPinnedResults { get; set; } = new();

    protected IEnumerable<PinnedResult> PinnedResults => CurrentPageItems;

    protected override IEnumerable<PinnedResult> PagedItems => AllPinnedResults;

    /// <summary>
    /// Form model for a new pinned result, starting at priority 1 and active, and reset to the same
    /// defaults after each successful add.
    /// </summary>
    protected PinnedResult NewPinnedResult { get; set; } = new() { Priority = 1, IsActive = true };

    protected bool IsEditingPinnedResult { get; set; }

    protected PinnedResult EditingPinnedResult { get; set; } = new();

    /// <summary>
    /// Looked up in the loaded list, so it is null both when nothing is selected and when the
    /// selected id is no longer among the loaded collections.
    /// </summary>
    private PinnedResultsCollection? SelectedCollection => Collections.FirstOrDefault(c => c.Id == SelectedCollectionId);

    protected override async Task OnInitializedAsync()
    {
        await LoadCollections();
    }

    private async Task LoadCollections()
    {
        IsLoading = true;
        Collections = await DataContext.PinnedResultsCollections.OrderBy(c => c.Title).ToListAsync();
        IsLoading = false;
    }

    private async Task LoadPinnedResults()
    {
        IsLoading = true;
        AllPinnedResults = await DataContext.PinnedResults
            .Where(r => r.CollectionId == SelectedCollectionId)
            .OrderBy(r => r.Priority).ThenBy(r => r.Phrases)
            .ToListAsync();
        // The reloaded list may be shorter. For example, 11 results shown on page 2 of 10 drop to
        // 10 after a delete, so the page is clamped back to 1.
        KeepPageInRange();
        IsLoading = false;
    }

    protected async Task CreateCollection()
    {
        ClearMessages();
        if (string.IsNullOrWhiteSpace(NewCollection.Title))
        {
            ErrorMessage = "Please enter a collection title.";
            return;
        }

        try
        {
            // Trimmed once and used for Graph, the database row and the message, so all three
            // agree.
            var title = NewCollection.Title.Trim();
            // If Graph fails here, nothing is added to the context and the form keeps its input.
            var graphCollectionId = await PinnedResultsGraphService.CreateCollectionAsync(title, NewCollection.IsActive);
            // The row keeps Graph's id, and the collection sync uses that id to recognise this
            // collection instead of adding it again.
            DataContext.PinnedResultsCollections.Add(new PinnedResultsCollection
            {
                Title = title,
                IsActive = NewCollection.IsActive,
                GraphCollectionId = graphCollectionId,
                CreatedBy = await GetUserNameAsync(),
                CreatedAt = DateTime.UtcNow
            });
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Collection '{title}' was created.";
            NewCollection = new PinnedResultsCollection { IsActive = true };
            await LoadCollections();
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Creating the collection in Optimizely Graph failed: {ex.Message}";
        }
    }

    protected async Task ConfirmAndDeleteCollection(Guid collectionId)
    {
        // Cancelling the browser's confirm dialog leaves the messages and the data untouched.
        if (!await ConfirmDelete())
        {
            return;
        }

        ClearMessages();
        var collection = Collections.First(c => c.Id == collectionId);
        try
        {
            // A collection with no Graph id is removed only from the database.
            if (collection.GraphCollectionId != null)
            {
                await PinnedResultsGraphService.DeleteCollectionAsync(collection.GraphCollectionId);
            }

            // The cascade configured in the data context deletes the collection's pinned results
            // with it.
            DataContext.PinnedResultsCollections.Remove(collection);
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Collection '{collection.Title}' and its pinned results were deleted.";
            // Clearing the selection and its list keeps the screen from showing the results of a
            // collection that no longer exists.
            if (SelectedCollectionId == collectionId)
            {
                SelectedCollectionId = null;
                AllPinnedResults = new();
            }

            await LoadCollections();
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Deleting the collection in Optimizely Graph failed: {ex.Message}";
        }
    }

    protected async Task SyncCollectionsFromOptimizelyGraph()
    {
        ClearMessages();
        IsSyncing = true;
        try
        {
            // A Graph collection that is already stored counts as updated even when none of its
            // values changed.
            int added = 0, updated = 0;
            // The whole list is fetched before the loop, so a failed fetch leaves the context
            // unchanged.
            foreach (var graphCollection in await PinnedResultsGraphService.GetCollectionsAsync())
            {
                // Matching is by Graph id against the loaded list. Local rows with no Graph id
                // never match, and local rows that Graph no longer has are left as they are.
                var collection = Collections.FirstOrDefault(c => c.GraphCollectionId == graphCollection.Id);
                if (collection == null)
                {
                    collection = new PinnedResultsCollection
                    {
                        GraphCollectionId = graphCollection.Id,
                        CreatedBy = await GetUserNameAsync(),
                        CreatedAt = DateTime.UtcNow
                    };
                    DataContext.PinnedResultsCollections.Add(collection);
                    added++;
                }
                else
                {
                    updated++;
                }

                // Applied to new and matched rows alike, so Graph's title and active flag
                // overwrite local values.
                collection.Title = graphCollection.Title;
                collection.IsActive = graphCollection.IsActive;
            }

            // One save writes every addition and change together.
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Synced collections from Optimizely Graph: {added} added, {updated} updated.";
            await LoadCollections();
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Syncing collections from Optimizely Graph failed: {ex.Message}";
        }
        finally
        {
            // Clears the flag after a success and after a caught failure alike.
            IsSyncing = false;
        }
    }

    protected async Task OnCollectionChanged(ChangeEventArgs e)
    {
        ClearMessages();
        // An empty or non-Guid value clears the selection, and the page goes back to 1 before the
        // reload.
        SelectedCollectionId = Guid.TryParse(e.Value?.ToString(), out var collectionId) ? collectionId : null;
        CurrentPage = 1;
        await LoadPinnedResults();
    }

    protected async Task CreatePinnedResult()
    {
        ClearMessages();
        var collection = SelectedCollection;
        // Nothing is added without a selected collection that has a Graph id, since the item is
        // created inside that Graph collection.
        if (collection?.GraphCollectionId == null)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(NewPinnedResult.Phrases) || string.IsNullOrWhiteSpace(NewPinnedResult.TargetKey))
        {
            ErrorMessage = "Please enter the search phrases and the target key.";
            return;
        }

        try
        {
            // The entity is built first so that Graph and the database get the same trimmed
            // values.
            var pinnedResult = new PinnedResult
            {
                CollectionId = collection.Id,
                Phrases = NewPinnedResult.Phrases.Trim(),
                TargetKey = NewPinnedResult.TargetKey.Trim(),
                Language = NewPinnedResult.Language?.Trim(),
                Priority = NewPinnedResult.Priority,
                IsActive = NewPinnedResult.IsActive,
                CreatedBy = await GetUserNameAsync(),
                CreatedAt = DateTime.UtcNow
            };
            // Graph receives the item with a null id and returns the id it assigned. That id is
            // stored as GraphId so that delete and sync can find the item. If the call fails, the
            // entity is never added.
            pinnedResult.GraphId = await PinnedResultsGraphService.CreateItemAsync(
                collection.GraphCollectionId,
                new GraphPinnedItem(null, pinnedResult.Phrases, pinnedResult.TargetKey, pinnedResult.Language, pinnedResult.Priority, pinnedResult.IsActive));
            DataContext.PinnedResults.Add(pinnedResult);
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Pinned result for '{pinnedResult.Phrases}' was added.";
            NewPinnedResult = new PinnedResult { Priority = 1, IsActive = true };
            await LoadPinnedResults();
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Adding the pinned result in Optimizely Graph failed: {ex.Message}";
        }
    }

    protected async Task DeletePinnedResult(Guid pinnedResultId)
    {
        ClearMessages();
        // Taken from the loaded list, whose entities the context tracks, so Remove below deletes
        // that row.
        var pinnedResult = AllPinnedResults.First(r => r.Id == pinnedResultId);
        try
        {
            var graphCollectionId = SelectedCollection?.GraphCollectionId;
            // Graph is asked to delete only when both the collection's and the item's Graph ids
            // are known; otherwise the row is removed only from the database.
            if (graphCollectionId != null && pinnedResult.GraphId != null)
            {
                await PinnedResultsGraphService.DeleteItemAsync(graphCollectionId, pinnedResult.GraphId);
            }

            DataContext.PinnedResults.Remove(pinnedResult);
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Pinned result for '{pinnedResult.Phrases}' was deleted.";
            await LoadPinnedResults();
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Deleting the pinned result in Optimizely Graph failed: {ex.Message}";
        }
    }

    protected async Task SyncPinnedResultsFromOptimizelyGraph()
    {
        ClearMessages();
        var collection = SelectedCollection;
        if (collection?.GraphCollectionId == null)
        {
            return;
        }

        IsSyncing = true;
        try
        {
            int added = 0, updated = 0;
            // The items are fetched in full before the loop, so a failed fetch changes nothing
            // locally.
            foreach (var item in await PinnedResultsGraphService.GetItemsAsync(collection.GraphCollectionId))
            {
                // Matched by Graph id among the selected collection's loaded results. Items that
                // exist only in Graph are added, and local rows that Graph lacks stay.
                var pinnedResult = AllPinnedResults.FirstOrDefault(r => r.GraphId == item.Id);
                if (pinnedResult == null)
                {
                    pinnedResult = new PinnedResult
                    {
                        CollectionId = collection.Id,
                        GraphId = item.Id,
                        CreatedBy = await GetUserNameAsync(),
                        CreatedAt = DateTime.UtcNow
                    };
                    DataContext.PinnedResults.Add(pinnedResult);
                    added++;
                }
                else
                {
                    updated++;
                }

                // Graph's values overwrite the local ones on both new and matched rows.
                pinnedResult.Phrases = item.Phrases;
                pinnedResult.TargetKey = item.TargetKey;
                pinnedResult.Language = item.Language;
                pinnedResult.Priority = item.Priority;
                pinnedResult.IsActive = item.IsActive;
            }

            // One save writes the whole sync.
            await DataContext.SaveChangesAsync();
            SuccessMessage = $"Synced pinned results from Optimizely Graph: {added} added, {updated} updated.";
            await LoadPinnedResults();
        }
        catch (HttpRequestException ex)
        {
            ErrorMessage = $"Syncing pinned results from Optimizely Graph failed: {ex.Message}";
        }
        finally
        {
            IsSyncing = false;
        }
    }
}
