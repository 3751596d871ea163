using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20261015093115_TablesCryptography_PasswordFieldsIncresedSize")]
    /// <inheritdoc />
    public partial class TablesCryptography_PasswordFieldsIncresedSize : Migration
    {
    }
}
