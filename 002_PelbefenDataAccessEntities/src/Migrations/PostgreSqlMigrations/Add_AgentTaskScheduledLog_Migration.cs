/*
 * Undoes the scheduled agent task logging schema by dropping its two log tables, the action log
 * first and then the scheduled log.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class Add_AgentTaskScheduledLog_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first, so any reference it holds to the scheduled log table is gone before
            // that table is removed.
            migrationBuilder.DropTable(
                name: "AgentTaskScheduledActionLog");

            migrationBuilder.DropTable(
                name: "AgentTaskScheduledLog");
        }
    }
}
