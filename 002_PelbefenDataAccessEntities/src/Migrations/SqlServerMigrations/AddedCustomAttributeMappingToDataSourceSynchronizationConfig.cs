/*
 * An Entity Framework Core migration for the SQL Server context that adds a nullable text column,
 * CustomAttributeMapping, to the DataSourceSynchronizationConfig table on upgrade and removes it
 * on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Models.MSSQLEntityContext))]
    [Migration("20260227091706_AddedCustomAttributeMappingToDataSourceSynchronizationConfig")]
    public partial class AddedCustomAttributeMappingToDataSourceSynchronizationConfig : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows simply receive NULL, so no default
            // value is needed on a populated table.
            migrationBuilder.AddColumn<string>(
                name: "CustomAttributeMapping",
                table: "DataSourceSynchronizationConfig",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it, so rolling back and reapplying
            // leaves every row with NULL.
            migrationBuilder.DropColumn(
                name: "CustomAttributeMapping",
                table: "DataSourceSynchronizationConfig");
        }
    }
}
