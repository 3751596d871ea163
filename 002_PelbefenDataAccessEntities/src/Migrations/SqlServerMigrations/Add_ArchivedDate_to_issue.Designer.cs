#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
public partial class Add_ArchivedDate_to_issue : Migration
{
}
