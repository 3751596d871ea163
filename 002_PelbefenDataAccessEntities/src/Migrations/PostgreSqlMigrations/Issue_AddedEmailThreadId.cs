/*
 * Adds a nullable text column, EmailThreadId, to the Issue table of the PostgreSQL context and
 * removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260716095623_Issue_AddedEmailThreadId")]
    public partial class Issue_AddedEmailThreadId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column can be added to a table with existing rows, which get
            // null, without a default value.
            migrationBuilder.AddColumn<string>(
                name: "EmailThreadId",
                table: "Issue",
                type: "text",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any thread ids already stored in it.
            migrationBuilder.DropColumn(
                name: "EmailThreadId",
                table: "Issue");
        }
    }
}
