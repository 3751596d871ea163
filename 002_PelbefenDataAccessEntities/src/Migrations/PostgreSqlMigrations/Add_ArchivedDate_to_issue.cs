#pragma warning disable CA1861 // Avoid constant arrays as arguments

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260213152411_Add_ArchivedDate_to_issue")]
    public partial class Add_ArchivedDate_to_issue : Migration
    {
    }
}
