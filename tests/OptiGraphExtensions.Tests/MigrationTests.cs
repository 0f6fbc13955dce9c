/*
 * Checks the EF Core migration chain against a temporary SQLite file. It migrates to the latest
 * migration, writes a pinned result and rereads it, then steps the migrator back to named earlier
 * migrations, checking schema and data at each step. The finally block deletes the file whether or
 * not an assertion fails.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using OptiGraphExtensions.Entities;
using Xunit;

namespace OptiGraphExtensions.Tests;

public class MigrationTests
{
    private const string StopWordsTable = "tbl_OptiGraphExtensions_StopWords";

    [Fact]
    public void MigrationChainAppliesAndReverts()
    {
        var path = TestHosts.NewDatabasePath();
        try
        {
            using var context = TestHosts.OpenDatabase(path);
            context.Database.Migrate();
            context.PinnedResultsCollections.Add(new PinnedResultsCollection
            {
                Title = "Featured",
                PinnedResults = { new PinnedResult { Phrases = "garden", TargetKey = "key", TargetName = "Garden hose" } }
            });
            context.SaveChanges();
            // A second context reads the row back from the file instead of from the first
            // context's tracked entities.
            using (var reread = TestHosts.OpenDatabase(path))
            {
                Assert.Equal("Garden hose", reread.PinnedResults.Single().TargetName);
            }

            // The stop-words table is absent at the latest migration but present again after
            // reverting to AddTargetNameToPinnedResults. A later migration therefore drops it, and
            // its down step recreates it empty.
            Assert.DoesNotContain(StopWordsTable, Tables(context));

            var migrator = context.GetService<IMigrator>();
            migrator.Migrate("20251217141051_AddTargetNameToPinnedResults");
            Assert.Contains(StopWordsTable, Tables(context));
            Assert.Equal(0, context.Database.SqlQueryRaw<int>($"SELECT COUNT(*) AS Value FROM {StopWordsTable}").Single());

            // Reverting to InitialCreate removes the TargetName column but keeps the pinned result
            // row, so that down step must preserve existing data.
            migrator.Migrate("20251217120000_InitialCreate");
            Assert.DoesNotContain("TargetName", context.Database.SqlQuery<string>($"SELECT name AS Value FROM pragma_table_info({"tbl_OptiGraphExtensions_PinnedResults"})").ToList());
            Assert.Equal(1, context.Database.SqlQueryRaw<int>("SELECT COUNT(*) AS Value FROM tbl_OptiGraphExtensions_PinnedResults").Single());
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Aliasing the column as Value lets SqlQueryRaw map each row to a plain string.
    /// </summary>
    private static List<string> Tables(DbContext context) =>
        context.Database.SqlQueryRaw<string>("SELECT name AS Value FROM sqlite_master WHERE type = 'table'").ToList();
}
