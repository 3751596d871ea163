/*
 * Adds a non-nullable integer AgentCount column to the AgentConditionalGroup table for the SQL
 * Server context, and Down removes it again.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260223123916_Add_AgentConditionalGroup_AgentCount")]
    public partial class Add_AgentConditionalGroup_AgentCount : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills the new column for rows that already exist, since a NOT NULL
            // column needs a value for each of them.
            migrationBuilder.AddColumn<int>(
                name: "AgentCount",
                table: "AgentConditionalGroup",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored AgentCount value, and running Up again
            // brings them back only as 0.
            migrationBuilder.DropColumn(
                name: "AgentCount",
                table: "AgentConditionalGroup");
        }
    }
}
