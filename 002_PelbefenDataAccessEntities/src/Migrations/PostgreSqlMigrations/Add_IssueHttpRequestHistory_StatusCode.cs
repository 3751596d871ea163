/*
 * Entity Framework Core migration for the PostgreSQL context that adds a required integer
 * StatusCode column to the IssueHttpRequestHistory table and drops it again on rollback.
 */
#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260420085129_Add_IssueHttpRequestHistory_StatusCode")]
    public partial class Add_IssueHttpRequestHistory_StatusCode : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in the table are filled with the default
            // 0 rather than a real status code.
            migrationBuilder.AddColumn<int>(
                name: "StatusCode",
                table: "IssueHttpRequestHistory",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored status code, so running Up again restores
            // only the default 0.
            migrationBuilder.DropColumn(
                name: "StatusCode",
                table: "IssueHttpRequestHistory");
        }
    }
}
