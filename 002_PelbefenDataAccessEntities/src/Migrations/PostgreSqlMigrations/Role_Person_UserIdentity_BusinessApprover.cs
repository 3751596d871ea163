#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class Role_Person_UserIdentity_BusinessApprover : Migration
    {
    }
}
