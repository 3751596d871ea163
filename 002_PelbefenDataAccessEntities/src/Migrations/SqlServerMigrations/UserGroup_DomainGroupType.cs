#nullable disable
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260401095117_UserGroup_DomainGroupType")]
    public partial class UserGroup_DomainGroupType : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
