#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20260320131052_Add_Agent_To_AgentTaskQueue")]
    public partial class Add_Agent_To_AgentTaskQueue : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
