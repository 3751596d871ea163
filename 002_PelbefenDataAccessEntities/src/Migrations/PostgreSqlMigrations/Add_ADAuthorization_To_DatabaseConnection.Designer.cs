using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260421103503_Add_ADAuthorization_To_DatabaseConnection")]
    public partial class Add_ADAuthorization_To_DatabaseConnection : Migration
    {
    }
}
