/*
 * An EF Core migration for the PostgreSQL context adds a nullable text column,
 * CustomAttributeMapping, to DataSourceSynchronizationConfig, and removes it again on rollback.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260227092023_AddedCustomAttributeMappingToDataSourceSynchronizationConfig")]
public partial class AddedCustomAttributeMappingToDataSourceSynchronizationConfig : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Making the column nullable lets existing rows take null, so no default value is needed.
        migrationBuilder.AddColumn<string>(
            name: "CustomAttributeMapping",
            table: "DataSourceSynchronizationConfig",
            type: "text",
            nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the column discards any mapping values stored in it, so rolling back loses that
        // data.
        migrationBuilder.DropColumn(
            name: "CustomAttributeMapping",
            table: "DataSourceSynchronizationConfig");
    }
}
