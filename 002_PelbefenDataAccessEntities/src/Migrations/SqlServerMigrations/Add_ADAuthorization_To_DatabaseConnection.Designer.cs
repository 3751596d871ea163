#pragma warning disable CA1510
#pragma warning disable 1591
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260421103337_Add_ADAuthorization_To_DatabaseConnection")]
    public partial class Add_ADAuthorization_To_DatabaseConnection : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
