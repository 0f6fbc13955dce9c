/*
 * Tests the synonym screen. Synonyms are first saved to the SQLite database and reach GraphStandIn
 * only when a sync runs. Graph keys its synonym lists as lower-case language and slot, such as
 * sv/two. A sync for sv also leaves an empty list under sv/one.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using OptiGraphExtensions.Entities;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Features.Synonyms;
using Xunit;

namespace OptiGraphExtensions.Tests;

public class SynonymScreenTests : ScreenTest
{
    [Fact]
    public async Task AddedSynonymReachesGraphWhenItsLanguageIsSynced()
    {
        var screen = RenderScreen<SynonymManagementComponent>();
        await screen.Find("#newSynonymLanguage").ChangeAsync(new ChangeEventArgs { Value = "sv" });
        // Slot Two appears as the lower-case two in Graph's key.
        await screen.Find("#newSynonymSlot").ChangeAsync(new ChangeEventArgs { Value = "Two" });
        await screen.Find("#newSynonym").InputAsync(new ChangeEventArgs { Value = "bil, auto" });
        await screen.Find("#newSynonym").KeyPressAsync(new KeyboardEventArgs { Key = "Enter" });

        await screen.Find("#languageFilter").ChangeAsync(new ChangeEventArgs { Value = "sv" });
        // Syncs sv only, so no en list is created in Graph.
        await screen.Find("button[title='Sync synonyms for the selected language only']").ClickAsync(new MouseEventArgs());

        Assert.Equal(new[] { "bil, auto" }, Graph.Synonyms["sv/two"]);
        Assert.Empty(Graph.Synonyms["sv/one"]);
        Assert.False(Graph.Synonyms.ContainsKey("en/two"));
        using var database = ReadDatabase();
        // CreatedBy holds the user name that ScreenTest signs in with through AddAuthorization.
        Assert.Equal("tester", database.Synonyms.Single().CreatedBy);
    }

    [Fact]
    public async Task PagerAndLanguageFilterChooseTheRowsShown()
    {
        using (var database = ReadDatabase())
        {
            // Migrates before seeding, because the migration inside RenderScreen would run too
            // late for these inserts.
            database.Database.Migrate();
            // Twelve rows: s00 in sv and s01 to s11 in en. The first page shows ten, page 2 shows
            // the remaining two, and the sv filter leaves only s00.
            database.Synonyms.AddRange(Enumerable.Range(0, 12).Select(i => new Synonym { SynonymItem = $"s{i:00}", Language = i == 0 ? "sv" : "en" }));
            database.SaveChanges();
        }

        var screen = RenderScreen<SynonymManagementComponent>();
        Assert.Equal(10, screen.FindAll("tbody tr").Count);
        await screen.FindAll("button").Single(b => b.TextContent.Trim() == "2").ClickAsync(new MouseEventArgs());
        Assert.Equal(2, screen.FindAll("tbody tr").Count);
        // Switching the filter to sv shows its single row even though page 2 was selected.
        await screen.Find("#languageFilter").ChangeAsync(new ChangeEventArgs { Value = "sv" });
        Assert.Equal("s00", screen.Find("tbody tr td").TextContent.Trim());
        Assert.Single(screen.FindAll("tbody tr"));
    }

    [Fact]
    public async Task EmptyTextAndRefusedCredentialsShowAnError()
    {
        // PostConfigure applies the wrong secret after binding, so the screen's calls to Graph are
        // refused with 401.
        Services.PostConfigure<OptimizelyGraphSettings>(settings => settings.Secret = "wrong");
        var screen = RenderScreen<SynonymManagementComponent>();

        await screen.Find("#newSynonym").InputAsync(new ChangeEventArgs { Value = "  " });
        await screen.Find("button.epi-button--primary").ClickAsync(new MouseEventArgs());
        // The blank entry is refused before anything is saved, which the database check below
        // confirms.
        Assert.Equal("Please enter a synonym.", Error(screen));
        using (var database = ReadDatabase())
        {
            Assert.Empty(database.Synonyms);
        }

        await screen.Find("button[title^='Sync all synonyms']").ClickAsync(new MouseEventArgs());
        // The error text carries the 401, and Graph has no synonyms, so nothing was written.
        Assert.Contains("401", Error(screen));
        Assert.Empty(Graph.Synonyms);
    }
}
