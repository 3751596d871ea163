#pragma warning disable 1591

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20260323091727_UserGroup_Disabled")]
    public partial class UserGroup_Disabled : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
