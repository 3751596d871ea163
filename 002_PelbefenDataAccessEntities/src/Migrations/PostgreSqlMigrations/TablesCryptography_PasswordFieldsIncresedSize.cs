using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
#pragma warning disable CA1869
#pragma warning disable CA1861

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20261015093429_TablesCryptography_PasswordFieldsIncresedSize")]
    public partial class TablesCryptography_PasswordFieldsIncresedSize : Migration
    {
    }
}
