using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260602123212_Add_CRUContract_Disclosure")]
    public partial class Add_CRUContract_Disclosure : Migration
    {
    }
}
