/*
 * EF Core migration for the SQL Server context that adds a nullable datetime2 ArchivedDate column
 * to the Issue table in Up and removes it in Down.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
  using System;

  using Microsoft.EntityFrameworkCore.Infrastructure;
  using Microsoft.EntityFrameworkCore.Migrations;

  using Pelbefen.DataAccess.Entities.Models;

  /// <inheritdoc />
  [DbContext(typeof(MSSQLEntityContext))]
  [Migration("20260213152149_Add_ArchivedDate_to_issue")]
  public partial class Add_ArchivedDate_to_issue : Migration
  {
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      // The column is nullable, so existing Issue rows need no default and hold NULL once it is
      // added.
      _ = migrationBuilder.AddColumn<DateTime>(
        name: "ArchivedDate",
        table: "Issue",
        type: "datetime2",
        nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // Dropping the column discards every stored archive date, so rolling back loses that data.
      _ = migrationBuilder.DropColumn(
        name: "ArchivedDate",
        table: "Issue");
    }
  }
}
#pragma warning restore CA1814 // Prefer jagged arrays over multidimensional
