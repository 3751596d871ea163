#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

using Microsoft.EntityFrameworkCore.Migrations;

/// <inheritdoc />
public partial class Add_currency_To_AttributeDefinition : Migration
{
}
