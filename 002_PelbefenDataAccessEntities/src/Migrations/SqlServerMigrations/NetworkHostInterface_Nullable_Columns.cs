using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
#nullable disable
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260724125106_NetworkHostInterface_Nullable_Columns")]
    public partial class NetworkHostInterface_Nullable_Columns : Migration
    {
    }
}
