using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260706114116_Add_CRUContract_CRUSystemNumber_OxOrdinalNumber")]
    public partial class Add_CRUContract_CRUSystemNumber_OxOrdinalNumber : Migration
    {
    }
}
