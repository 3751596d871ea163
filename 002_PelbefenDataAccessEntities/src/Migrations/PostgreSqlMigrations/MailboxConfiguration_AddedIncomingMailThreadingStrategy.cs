/*
 * EF Core migration for the PostgreSQL entity context that adds one nullable text column to the
 * MailBoxConfiguration table in Up and removes it in Down, so the two steps undo each other's
 * schema change.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260508083644_MailboxConfiguration_AddedIncomingMailThreadingStrategy")]
    public partial class MailboxConfiguration_AddedIncomingMailThreadingStrategy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows receive NULL and the column needs no default value.
            migrationBuilder.AddColumn<string>(
                name: "IncomingMailThreadingStrategyExpression",
                table: "MailBoxConfiguration",
                type: "text",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back permanently discards any values already stored in this column.
            migrationBuilder.DropColumn(
                name: "IncomingMailThreadingStrategyExpression",
                table: "MailBoxConfiguration");
        }
    }
}
