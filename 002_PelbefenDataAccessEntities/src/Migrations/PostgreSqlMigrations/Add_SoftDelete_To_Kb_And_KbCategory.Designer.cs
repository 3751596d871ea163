using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260724111737_Add_SoftDelete_To_Kb_And_KbCategory")]
    public partial class Add_SoftDelete_To_Kb_And_KbCategory : Migration
    {
    }
}
