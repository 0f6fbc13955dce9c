/*
 * Adds a nullable TargetName text column to the pinned results table and records the whole entity
 * model as it stands after that change. Up and Down undo each other, and the EF Core migrator
 * applies them in identifier order. BuildTargetModel issues no SQL. It describes the model as EF
 * sees it once Up has run.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using OptiGraphExtensions.Entities;

#nullable disable

namespace OptiGraphExtensions.Migrations
{
  /// <summary>
  /// Binds the migration to OptiGraphExtensionsDataContext. Its identifier sorts before
  /// RemoveStopWordsTable, so it is applied first and reverted last.
  /// </summary>
  [DbContext(typeof (OptiGraphExtensionsDataContext))]
  [Migration("20251217141051_AddTargetNameToPinnedResults")]
  public class AddTargetNameToPinnedResults : Migration
  {
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      // The column is nullable with no default, so existing rows are kept and get NULL. Code that
      // reads TargetName must allow null on older pinned results.
      migrationBuilder.AddColumn<string>(name: "TargetName", table: "tbl_OptiGraphExtensions_PinnedResults", type: "nvarchar(max)", nullable: true);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // Dropping the column discards every stored target name. Running Up again brings the column
      // back, but only with NULLs.
      migrationBuilder.DropColumn(name: "TargetName", table: "tbl_OptiGraphExtensions_PinnedResults");
    }

    /// <summary>
    /// StopWord is still mapped at this step, so it appears here even though the next migration
    /// removes it.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
      // 128 is the SQL Server identifier length limit, and EF shortens generated key, index and
      // constraint names that would exceed it.
      modelBuilder.HasAnnotation("ProductVersion", "6.0.6").HasAnnotation("Relational:MaxIdentifierLength", 128);
      SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResult", b =>
      {
        // The Guid key is generated when an entity is added, so callers need not supply an Id.
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("Id").ValueGeneratedOnAdd(), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("CollectionId"), "uniqueidentifier");
        // CreatedAt is nullable, but IsActive and Priority are not, so those two always hold a
        // value in every row.
        RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CreatedAt"), "datetime2");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("GraphId"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsActive"), "bit");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Language"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Phrases"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Priority"), "int");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TargetKey"), "nvarchar(max)");
        // This is the column added by Up, nullable like the other text columns.
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TargetName"), "nvarchar(max)");
        b.HasKey(new string[1]{ "Id" });
        // The index backs the CollectionId foreign key, so loading or cascading one collection's
        // results does not scan the whole table.
        b.HasIndex(new string[1]{ "CollectionId" });
        RelationalEntityTypeBuilderExtensions.ToTable(b, "tbl_OptiGraphExtensions_PinnedResults");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResultsCollection", b =>
      {
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("Id").ValueGeneratedOnAdd(), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CreatedAt"), "datetime2");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("GraphCollectionId"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsActive"), "bit");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Title"), "nvarchar(max)");
        b.HasKey(new string[1]{ "Id" });
        RelationalEntityTypeBuilderExtensions.ToTable(b, "tbl_OptiGraphExtensions_PinnedResultsCollections");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.StopWord", b =>
      {
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("Id").ValueGeneratedOnAdd(), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CreatedAt"), "datetime2");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Language"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Word"), "nvarchar(max)");
        b.HasKey(new string[1]{ "Id" });
        RelationalEntityTypeBuilderExtensions.ToTable(b, "tbl_OptiGraphExtensions_StopWords");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.Synonym", b =>
      {
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("Id").ValueGeneratedOnAdd(), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CreatedAt"), "datetime2");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Language"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Slot"), "int");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("SynonymItem"), "nvarchar(max)");
        b.HasKey(new string[1]{ "Id" });
        RelationalEntityTypeBuilderExtensions.ToTable(b, "tbl_OptiGraphExtensions_Synonyms");
      });
      // Relationships are configured in a second block for the same entity, and EF merges both
      // blocks into one entity type.
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResult", b =>
      {
        // Each pinned result must reference an existing collection. Deleting a collection deletes
        // its results too: removing a collection with three results removes four rows.
        b.HasOne("OptiGraphExtensions.Entities.PinnedResultsCollection", "Collection")
          .WithMany("PinnedResults")
          .HasForeignKey(new string[1]{ "CollectionId" })
          .OnDelete(DeleteBehavior.Cascade)
          .IsRequired();
        b.Navigation("Collection");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResultsCollection", b =>
      {
        // This inverse navigation lets a collection expose its pinned results.
        b.Navigation("PinnedResults");
      });
    }
  }
}
