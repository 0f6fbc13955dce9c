/*
 * Removes the stop word table from the schema, and on rollback recreates it empty with its former
 * columns. It runs after AddTargetNameToPinnedResults, so its model snapshot already includes
 * TargetName on pinned results. The snapshot maps only pinned results, collections and synonyms.
 * It keeps the required, cascading link from a collection to its results.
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
  /// Its identifier sorts after AddTargetNameToPinnedResults, so the migrator applies it second and
  /// reverts it first.
  /// </summary>
  [DbContext(typeof (OptiGraphExtensionsDataContext))]
  [Migration("20251217151313_RemoveStopWordsTable")]
  public class RemoveStopWordsTable : Migration
  {
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      // Dropping the table deletes every stored stop word, and nothing in this migration copies
      // them elsewhere first.
      migrationBuilder.DropTable(name: "tbl_OptiGraphExtensions_StopWords");
    }

    /// <summary>
    /// Rollback rebuilds the structure only. The table comes back with no rows, so stop words
    /// deleted by Up are not recovered.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // Column types and nullability match the StopWord mapping in the previous step's snapshot,
      // with only Id required.
      migrationBuilder.CreateTable(name: "tbl_OptiGraphExtensions_StopWords", columns: table => new
      {
        Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
        CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: true),
        CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Language = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Word = table.Column<string>(type: "nvarchar(max)", nullable: true)
      }, constraints: table =>
      {
        // Id is the sole key column, and the constraint name follows the PK_ plus table name
        // pattern.
        table.PrimaryKey("PK_tbl_OptiGraphExtensions_StopWords", x => x.Id);
      });
    }

    /// <summary>
    /// This snapshot matches the previous step's except that StopWord is no longer mapped.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
      modelBuilder.HasAnnotation("ProductVersion", "6.0.6").HasAnnotation("Relational:MaxIdentifierLength", 128);
      SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResult", b =>
      {
        // The Guid key is generated when a row is added.
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("Id").ValueGeneratedOnAdd(), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("CollectionId"), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CreatedAt"), "datetime2");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("GraphId"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsActive"), "bit");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Language"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Phrases"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Priority"), "int");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TargetKey"), "nvarchar(max)");
        // TargetName, added by the previous migration, stays a nullable text column.
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TargetName"), "nvarchar(max)");
        b.HasKey(new string[1]{ "Id" });
        // This index backs the CollectionId foreign key.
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
      // Synonym stores Language and an integer Slot alongside the synonym text. Slot is required,
      // while the text columns are nullable.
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
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResult", b =>
      {
        // Every pinned result needs a collection, and deleting a collection also deletes its
        // results.
        b.HasOne("OptiGraphExtensions.Entities.PinnedResultsCollection", "Collection")
          .WithMany("PinnedResults")
          .HasForeignKey(new string[1]{ "CollectionId" })
          .OnDelete(DeleteBehavior.Cascade)
          .IsRequired();
        b.Navigation("Collection");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResultsCollection", b =>
      {
        b.Navigation("PinnedResults");
      });
    }
  }
}
