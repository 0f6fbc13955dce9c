/*
 * Renders the pinned results management screen with bUnit and drives it through element ids and
 * button texts. Each outcome is checked in two places: GraphStandIn's in-memory Collections and
 * Items, and a fresh context reading the screen's SQLite file. SelectCollection and
 * AddPinnedResult are the shared steps. Every test selects a collection before adding results to
 * it. ScreenTest gives each test an empty Graph and a new database.
 */
using Bunit;
using Graph;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using OptiGraphExtensions.Features.PinnedResults;
using Xunit;

namespace OptiGraphExtensions.Tests;

public class PinnedResultsScreenTests : ScreenTest
{
    [Fact]
    public async Task CreatedCollectionAndPinnedResultAreInGraphAndTheDatabase()
    {
        var screen = RenderScreen<PinnedResultsManagementComponent>();
        await screen.Find("#newCollectionTitle").InputAsync(new ChangeEventArgs { Value = "Featured" });
        // Pressing Enter in the title box creates the collection; the other tests use the primary
        // button for the same step.
        await screen.Find("#newCollectionTitle").KeyPressAsync(new KeyboardEventArgs { Key = "Enter" });
        var graphCollection = Assert.Single(Graph.Collections.Values);
        Assert.Equal("Featured", graphCollection.Title);

        await SelectCollection(screen, "Featured");
        // The phrases travel as one comma-separated string, and Graph stores them unchanged.
        await AddPinnedResult(screen, "garden, hose", "0fd630f1-f29d-4da9-953f-48f1a09f76b5");

        // Graph keys its items by the Graph collection id. The database row links back through
        // GraphCollectionId and GraphId.
        var graphItem = Assert.Single(Graph.Items[graphCollection.Id!].Values);
        Assert.Equal("garden, hose", graphItem.Phrases);
        using var database = ReadDatabase();
        var collection = database.PinnedResultsCollections.Include(c => c.PinnedResults).Single();
        Assert.Equal(graphCollection.Id, collection.GraphCollectionId);
        Assert.Equal(graphItem.Id, Assert.Single(collection.PinnedResults).GraphId);
    }

    [Fact]
    public async Task SyncFromGraphBringsInCollectionsAndTheirItems()
    {
        // Seeded in Graph only, so the database starts empty and everything in it must come from
        // the sync.
        var graphCollection = Graph.AddCollection("From Graph", true);
        var graphItem = Graph.AddItem(graphCollection.Id!, new PinnedItem(null, "hose", "key-1", "en", 2, true))!;
        var screen = RenderScreen<PinnedResultsManagementComponent>();

        // The first Sync from Graph button imports the collections. After a collection is
        // selected, the last such button imports that collection's items.
        await screen.FindAll("button").First(b => b.TextContent.Contains("Sync from Graph")).ClickAsync(new MouseEventArgs());
        await SelectCollection(screen, "From Graph");
        await screen.FindAll("button").Last(b => b.TextContent.Contains("Sync from Graph")).ClickAsync(new MouseEventArgs());
        // Renaming in Graph and syncing again checks that the existing row is updated. The Single
        // call below fails if the sync adds a second row.
        Graph.Collections[graphCollection.Id!] = graphCollection with { Title = "Renamed" };
        await screen.FindAll("button").First(b => b.TextContent.Contains("Sync from Graph")).ClickAsync(new MouseEventArgs());

        using var database = ReadDatabase();
        var collection = database.PinnedResultsCollections.Include(c => c.PinnedResults).Single();
        Assert.Equal("Renamed", collection.Title);
        var pinnedResult = Assert.Single(collection.PinnedResults);
        Assert.Equal((graphItem.Id, "hose", "key-1"), (pinnedResult.GraphId, pinnedResult.Phrases, pinnedResult.TargetKey));
    }

    [Fact]
    public async Task DeletingACollectionRemovesItsResultsHereAndInGraph()
    {
        var screen = RenderScreen<PinnedResultsManagementComponent>();
        await screen.Find("#newCollectionTitle").InputAsync(new ChangeEventArgs { Value = "Featured" });
        await screen.Find("button.epi-button--primary").ClickAsync(new MouseEventArgs());
        await SelectCollection(screen, "Featured");
        await AddPinnedResult(screen, "garden", "key-1");
        await AddPinnedResult(screen, "hose", "key-2");

        // Deletes the only collection row. ScreenTest answers the confirm prompt with yes, and
        // both results go with the collection, in Graph and in the database.
        await screen.Find("tbody tr button.epi-button--danger").ClickAsync(new MouseEventArgs());

        Assert.Empty(Graph.Collections);
        Assert.Empty(Graph.Items);
        using var database = ReadDatabase();
        Assert.Empty(database.PinnedResultsCollections);
        Assert.Empty(database.PinnedResults);
        // With no collection left, the screen falls back to its selection prompt.
        Assert.Contains("Please select a collection", screen.Markup);
    }

    [Fact]
    public async Task EmptyTitlePhrasesOrTargetKeyAreRefused()
    {
        var screen = RenderScreen<PinnedResultsManagementComponent>();
        await screen.Find("button.epi-button--primary").ClickAsync(new MouseEventArgs());
        Assert.Equal("Please enter a collection title.", Error(screen));
        Assert.Empty(Graph.Collections);

        await screen.Find("#newCollectionTitle").InputAsync(new ChangeEventArgs { Value = "Featured" });
        await screen.Find("button.epi-button--primary").ClickAsync(new MouseEventArgs());
        await SelectCollection(screen, "Featured");
        // A whitespace-only target key counts as empty, and so do empty phrases on the next call.
        await AddPinnedResult(screen, "garden", " ");
        Assert.Equal("Please enter the search phrases and the target key.", Error(screen));
        await AddPinnedResult(screen, "", "key-1");
        Assert.Equal("Please enter the search phrases and the target key.", Error(screen));
        // The collection exists in Graph but holds no items, so neither refused add reached Graph.
        Assert.Empty(Graph.Items.Single().Value);
        using var database = ReadDatabase();
        Assert.Empty(database.PinnedResults);
    }

    private static async Task SelectCollection(IRenderedComponent<PinnedResultsManagementComponent> screen, string title)
    {
        // Finds the option by its visible title, then sends that option's value attribute as the
        // select's change.
        var option = screen.FindAll("#collectionSelector option").Single(o => o.TextContent.Trim() == title);
        await screen.Find("#collectionSelector").ChangeAsync(new ChangeEventArgs { Value = option.GetAttribute("value") });
    }

    private static async Task AddPinnedResult(IRenderedComponent<PinnedResultsManagementComponent> screen, string phrases, string targetKey)
    {
        await screen.Find("#newPhrases").ChangeAsync(new ChangeEventArgs { Value = phrases });
        await screen.Find("#newTargetKey").ChangeAsync(new ChangeEventArgs { Value = targetKey });
        // The language is fixed to en for every result added through this helper.
        await screen.Find("#newLanguage").ChangeAsync(new ChangeEventArgs { Value = "en" });
        await screen.FindAll("button").Single(b => b.TextContent.Contains("Add Pinned Result")).ClickAsync(new MouseEventArgs());
    }
}
