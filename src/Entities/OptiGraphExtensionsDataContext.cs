/*
 * Entity Framework Core context that maps the synonyms, pinned result collections and pinned
 * results to their own tables. The pinned results screen reads and writes collections and results
 * through it.
 */
using Microsoft.EntityFrameworkCore;

namespace OptiGraphExtensions.Entities;

public class OptiGraphExtensionsDataContext : DbContext
{
    public OptiGraphExtensionsDataContext(DbContextOptions<OptiGraphExtensionsDataContext> options)
        : base(options)
    {
    }

    public DbSet<Synonym> Synonyms => Set<Synonym>();

    public DbSet<PinnedResultsCollection> PinnedResultsCollections => Set<PinnedResultsCollection>();

    public DbSet<PinnedResult> PinnedResults => Set<PinnedResult>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Synonym>().ToTable("tbl_OptiGraphExtensions_Synonyms");
        modelBuilder.Entity<PinnedResultsCollection>().ToTable("tbl_OptiGraphExtensions_PinnedResultsCollections");
        modelBuilder.Entity<PinnedResult>(b =>
        {
            b.ToTable("tbl_OptiGraphExtensions_PinnedResults");
            // Each pinned result belongs to one collection through CollectionId. Removing a
            // collection through this context also deletes its pinned results, and the screen's
            // collection delete relies on that.
            b.HasOne(r => r.Collection)
                .WithMany(c => c.PinnedResults)
                .HasForeignKey(r => r.CollectionId)
                .OnDelete(DeleteBehavior.Cascade);
        });
    }
}
