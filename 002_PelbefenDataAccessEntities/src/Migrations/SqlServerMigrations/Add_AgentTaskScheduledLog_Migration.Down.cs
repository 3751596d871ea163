/*
 * Reverts this Entity Framework Core migration on rollback by dropping its two scheduled-log
 * tables, the action log first and then the scheduled log.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    public partial class Add_AgentTaskScheduledLog_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "AgentTaskScheduledActionLog");

            // Dropping a table also deletes every row in it, so a rollback loses all logged data.
            migrationBuilder.DropTable(
                name: "AgentTaskScheduledLog");
        }
    }
}
