namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

using Microsoft.EntityFrameworkCore.Migrations;

/// <inheritdoc />
public partial class AttributeDefinition_Removed : Migration {
}
