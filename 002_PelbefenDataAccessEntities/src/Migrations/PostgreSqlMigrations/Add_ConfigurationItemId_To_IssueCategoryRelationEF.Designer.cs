using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
public partial class Add_ConfigurationItemId_To_IssueCategoryRelationEF : Migration
{
}
