/*
 * Adds a nullable nvarchar(max) column named IncomingMailThreadingStrategyExpression to the SQL
 * Server MailBoxConfiguration table in Up, and removes it again in Down so the schema can be
 * rolled back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260508083432_MailboxConfiguration_AddedIncomingMailThreadingStrategy")]
    public partial class MailboxConfiguration_AddedIncomingMailThreadingStrategy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing mailbox rows need no backfill and hold null in
            // this column.
            migrationBuilder.AddColumn<string>(
                name: "IncomingMailThreadingStrategyExpression",
                table: "MailBoxConfiguration",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes every expression stored in it, so that data is lost on
            // rollback.
            migrationBuilder.DropColumn(
                name: "IncomingMailThreadingStrategyExpression",
                table: "MailBoxConfiguration");
        }
    }
}
