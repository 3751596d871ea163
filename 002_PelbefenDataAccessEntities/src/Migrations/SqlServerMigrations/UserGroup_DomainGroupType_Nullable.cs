using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260630112505_UserGroup_DomainGroupType_Nullable")]
    public partial class UserGroup_DomainGroupType_Nullable : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
