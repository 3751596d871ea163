using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260323120404_UserGroup_DirectoryServiceSynchronizationConfiguration")]
    public partial class UserGroup_DirectoryServiceSynchronizationConfiguration : Migration
    {
    }
}
