using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260901082035_Add_ProtocolTranslation")]
    public partial class Add_ProtocolTranslation : Migration
    {
    }
}
