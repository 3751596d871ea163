using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260728095755_Add_HttpRequestActionQueue_RetryPolicy")]
    public partial class Add_HttpRequestActionQueue_RetryPolicy : Migration
    {
    }
}
