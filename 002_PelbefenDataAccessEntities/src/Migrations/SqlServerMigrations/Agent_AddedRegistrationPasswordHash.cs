/*
 * Adds a nullable RegistrationPasswordHash column to the Agent table in the SQL Server schema, and
 * Down removes it again, so reverting after Up restores the earlier table shape.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260806093213_Agent_AddedRegistrationPasswordHash")]
    public partial class Agent_AddedRegistrationPasswordHash : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Agent rows stay valid without a value; maxLength 255 matches
            // the nvarchar(255) column type.
            migrationBuilder.AddColumn<string>(
                name: "RegistrationPasswordHash",
                table: "Agent",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored hashes, and running Up again will not bring
            // them back.
            migrationBuilder.DropColumn(
                name: "RegistrationPasswordHash",
                table: "Agent");
        }
    }
}
