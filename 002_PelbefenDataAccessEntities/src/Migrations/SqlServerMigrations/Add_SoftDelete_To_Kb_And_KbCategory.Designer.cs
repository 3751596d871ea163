#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260724111519_Add_SoftDelete_To_Kb_And_KbCategory")]
    public partial class Add_SoftDelete_To_Kb_And_KbCategory : Migration
    {
    }
}
