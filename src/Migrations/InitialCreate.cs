/*
 * Creates the add-on's four tables as they stood before AddTargetNameToPinnedResults: synonyms,
 * stop words, pinned result collections and their pinned results (without TargetName), and records
 * that model. Down drops them again, results before collections.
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
  /// Its identifier sorts before AddTargetNameToPinnedResults, so it is applied first and reverted
  /// last.
  /// </summary>
  [DbContext(typeof (OptiGraphExtensionsDataContext))]
  [Migration("20251217120000_InitialCreate")]
  public class InitialCreate : Migration
  {
    /// <summary>
    /// Tables without foreign keys are created first and the pinned results table last, because its
    /// foreign key needs the collections table to exist. No Id column gets a database default, so
    /// every insert has to bring its own Guid.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      // Only Id and IsActive are required here; Title, GraphCollectionId, CreatedBy and CreatedAt
      // all accept null.
      migrationBuilder.CreateTable(name: "tbl_OptiGraphExtensions_PinnedResultsCollections", columns: table => new
      {
        Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
        Title = table.Column<string>(type: "nvarchar(max)", nullable: true),
        IsActive = table.Column<bool>(type: "bit", nullable: false),
        GraphCollectionId = table.Column<string>(type: "nvarchar(max)", nullable: true),
        CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
        CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
      }, constraints: table =>
      {
        table.PrimaryKey("PK_tbl_OptiGraphExtensions_PinnedResultsCollections", x => x.Id);
      });
      // Nothing references this table and it references nothing, so its place in Up and Down could
      // change without effect.
      migrationBuilder.CreateTable(name: "tbl_OptiGraphExtensions_StopWords", columns: table => new
      {
        Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
        CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: true),
        CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Language = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Word = table.Column<string>(type: "nvarchar(max)", nullable: true)
      }, constraints: table =>
      {
        table.PrimaryKey("PK_tbl_OptiGraphExtensions_StopWords", x => x.Id);
      });
      // Slot holds the SynonymSlot value as its underlying int, so changing the numbers behind the
      // enum's members would change what existing rows mean. Language is nvarchar(max), which SQL
      // Server cannot use as an index key, so it carries no index.
      migrationBuilder.CreateTable(name: "tbl_OptiGraphExtensions_Synonyms", columns: table => new
      {
        Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
        SynonymItem = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Language = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Slot = table.Column<int>(type: "int", nullable: false),
        CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
        CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
      }, constraints: table =>
      {
        table.PrimaryKey("PK_tbl_OptiGraphExtensions_Synonyms", x => x.Id);
      });
      // Each pinned result belongs to a collection, and deleting the collection deletes its results.
      migrationBuilder.CreateTable(name: "tbl_OptiGraphExtensions_PinnedResults", columns: table => new
      {
        Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
        CollectionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
        Phrases = table.Column<string>(type: "nvarchar(max)", nullable: true),
        TargetKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Language = table.Column<string>(type: "nvarchar(max)", nullable: true),
        Priority = table.Column<int>(type: "int", nullable: false),
        IsActive = table.Column<bool>(type: "bit", nullable: false),
        GraphId = table.Column<string>(type: "nvarchar(max)", nullable: true),
        CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
        CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
      }, constraints: table =>
      {
        table.PrimaryKey("PK_tbl_OptiGraphExtensions_PinnedResults", x => x.Id);
        // CollectionId is not nullable, so each result must name an existing collection, and an
        // insert with an unknown id fails on this constraint.
        table.ForeignKey(
          name: "FK_tbl_OptiGraphExtensions_PinnedResults_tbl_OptiGraphExtensions_PinnedResultsCollections_CollectionId",
          column: x => x.CollectionId,
          principalTable: "tbl_OptiGraphExtensions_PinnedResultsCollections",
          principalColumn: "Id",
          onDelete: ReferentialAction.Cascade);
      });
      // SQL Server does not index foreign key columns by itself. This index serves lookups of a
      // collection's results and the cascade delete that finds them.
      migrationBuilder.CreateIndex(name: "IX_tbl_OptiGraphExtensions_PinnedResults_CollectionId", table: "tbl_OptiGraphExtensions_PinnedResults", column: "CollectionId");
    }

    /// <summary>
    /// Reverting drops every row in the four tables; nothing is copied aside.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // The results go first, since they reference the collections.
      migrationBuilder.DropTable(name: "tbl_OptiGraphExtensions_PinnedResults");
      // These two tables have no relations, so they can sit anywhere in between. The collections
      // must wait until nothing references them.
      migrationBuilder.DropTable(name: "tbl_OptiGraphExtensions_StopWords");
      migrationBuilder.DropTable(name: "tbl_OptiGraphExtensions_Synonyms");
      migrationBuilder.DropTable(name: "tbl_OptiGraphExtensions_PinnedResultsCollections");
    }

    /// <summary>
    /// The model as it stands after Up: AddTargetNameToPinnedResults's model without TargetName.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
      // 128 is SQL Server's identifier limit, and EF shortens generated names that exceed it. The
      // longest name here, the foreign key's at 102 characters, fits unshortened.
      modelBuilder.HasAnnotation("ProductVersion", "6.0.6").HasAnnotation("Relational:MaxIdentifierLength", 128);
      SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);
      // Entities are named by type-name strings rather than by the classes, so this model stays as
      // written however the entity classes change later.
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResult", b =>
      {
        // ValueGeneratedOnAdd on a Guid key lets EF create the Guid on the client when an entity
        // is added, which supplies the Id that the table gives no default for.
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
        // Key and index repeat the PK and IX that Up creates. They must agree with Up, or the
        // recorded model no longer describes the database.
        b.HasKey(new string[1]{ "Id" });
        b.HasIndex(new string[1]{ "CollectionId" });
        RelationalEntityTypeBuilderExtensions.ToTable(b, "tbl_OptiGraphExtensions_PinnedResults");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResultsCollection", b =>
      {
        // The collection has no foreign key or index of its own; its results point at it.
        RelationalPropertyBuilderExtensions.HasColumnType<Guid>(b.Property<Guid>("Id").ValueGeneratedOnAdd(), "uniqueidentifier");
        RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CreatedAt"), "datetime2");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("GraphCollectionId"), "nvarchar(max)");
        RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsActive"), "bit");
        RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Title"), "nvarchar(max)");
        b.HasKey(new string[1]{ "Id" });
        RelationalEntityTypeBuilderExtensions.ToTable(b, "tbl_OptiGraphExtensions_PinnedResultsCollections");
      });
      // StopWord maps only Word and Language besides the audit columns, and it has no Slot.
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
      // The relationship is declared in a second block, once both entity types exist in the model.
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResult", b =>
      {
        // This relationship is required and cascading, matching the non-nullable CollectionId and
        // the Cascade action in Up. Collection and PinnedResults are the navigation names on each
        // side.
        b.HasOne("OptiGraphExtensions.Entities.PinnedResultsCollection", "Collection")
          .WithMany("PinnedResults")
          .HasForeignKey(new string[1]{ "CollectionId" })
          .OnDelete(DeleteBehavior.Cascade)
          .IsRequired();
        b.Navigation("Collection");
      });
      modelBuilder.Entity("OptiGraphExtensions.Entities.PinnedResultsCollection", b =>
      {
        // Registers PinnedResults as the collection side's navigation, the list of a collection's
        // results.
        b.Navigation("PinnedResults");
      });
    }
  }
}
