using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260810132837_Add_ConfigurationItemId_To_IssueCategoryRelationEF")]
public partial class Add_ConfigurationItemId_To_IssueCategoryRelationEF : Migration
{
}
