using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260928131734_ContactEF_DirectoryServiceSynchronizationConfiguration_Disabled")]
    public partial class ContactEF_DirectoryServiceSynchronizationConfiguration_Disabled : Migration
    {
    }
}
