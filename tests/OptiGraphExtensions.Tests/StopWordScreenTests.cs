/*
 * Drives the stop word screen against GraphStandIn's StopWords dictionary, which maps a language
 * to its word list. Tests seed that dictionary before rendering, so the screen loads those words.
 * Assertions read Graph directly to see what the screen sent, and read the table rows to see what
 * it shows.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using OptiGraphExtensions.Features.StopWords;
using Xunit;

namespace OptiGraphExtensions.Tests;

public class StopWordScreenTests : ScreenTest
{
    [Fact]
    public async Task WordAddedWithEnterIsInGraphsListForItsLanguage()
    {
        // Only sv is seeded. The new word must be appended after och and no en entry may appear,
        // so adding writes to the chosen language only.
        Graph.StopWords["sv"] = ["och"];
        var screen = RenderScreen<StopWordManagementComponent>();
        await screen.Find("#newStopWordLanguage").ChangeAsync(new ChangeEventArgs { Value = "sv" });
        await screen.Find("#newStopWord").InputAsync(new ChangeEventArgs { Value = "att" });
        await screen.Find("#newStopWord").KeyPressAsync(new KeyboardEventArgs { Key = "Enter" });

        Assert.Equal(new[] { "och", "att" }, Graph.StopWords["sv"]);
        Assert.False(Graph.StopWords.ContainsKey("en"));
        // Two rows, one for the seeded word and one for the new word.
        Assert.Equal(2, screen.FindAll("tbody tr").Count);
    }

    [Fact]
    public async Task EscapeCancelsEditDeleteAllEmptiesTheLanguageAndEmptyWordIsRefused()
    {
        Graph.StopWords["en"] = ["the", "a"];
        Graph.StopWords["sv"] = ["och"];
        var screen = RenderScreen<StopWordManagementComponent>();

        await screen.FindAll("button[title='Edit']")[0].ClickAsync(new MouseEventArgs());
        await screen.Find("tbody input").InputAsync(new ChangeEventArgs { Value = "an" });
        // Escape leaves edit mode without saving. The edit input disappears and Graph keeps the
        // original en list.
        await screen.Find("tbody input").KeyDownAsync(new KeyboardEventArgs { Key = "Escape" });
        Assert.Empty(screen.FindAll("tbody input"));
        Assert.Equal(new[] { "the", "a" }, Graph.StopWords["en"]);

        await screen.Find("#newStopWord").InputAsync(new ChangeEventArgs { Value = " " });
        await screen.Find("#newStopWord").KeyPressAsync(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal("Please enter a stop word.", Error(screen));

        await screen.Find("#languageFilter").ChangeAsync(new ChangeEventArgs { Value = "en" });
        // The title prefix selector picks the delete-all button. With the filter on en, it removes
        // the whole en key and leaves sv as it was.
        await screen.Find("button[title^='Delete all stop words']").ClickAsync(new MouseEventArgs());
        Assert.False(Graph.StopWords.ContainsKey("en"));
        Assert.Equal(new[] { "och" }, Graph.StopWords["sv"]);
        Assert.Empty(screen.FindAll("tbody tr"));
    }
}
