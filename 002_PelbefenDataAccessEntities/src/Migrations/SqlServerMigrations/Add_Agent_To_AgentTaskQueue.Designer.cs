namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    public partial class Add_Agent_To_AgentTaskQueue : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
