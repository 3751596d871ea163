using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260706113802_Add_CRUContract_CRUSystemNumber_OxOrdinalNumber")]
    public partial class Add_CRUContract_CRUSystemNumber_OxOrdinalNumber : Migration
    {
    }
}
