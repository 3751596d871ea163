using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class Add_NetworkHostEF_SnmpWindowsCredentials : Migration
    {
    }
}
