#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260810132529_Add_ConfigurationItemId_To_IssueCategoryRelationEF")]
    public partial class Add_ConfigurationItemId_To_IssueCategoryRelationEF : Migration
    {
    }
}
