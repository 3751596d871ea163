#pragma warning disable CS1591
#pragma warning disable SA1649
#pragma warning disable SA1403

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{

    /// <inheritdoc />
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20260916091702_Person_IsAgentServiceDesk_IsAgentManagement")]
    public partial class Person_IsAgentServiceDesk_IsAgentManagement : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
