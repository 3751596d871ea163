/*
 * Adds a nullable LastScheduledExecutionDate column to the AgentTaskDefinition table for the SQL
 * Server context, and Down removes it again so the migration can be rolled back.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260413090730_Add_AgentTaskDefinition_LastScheduledExecutionDate")]
    public partial class Add_AgentTaskDefinition_LastScheduledExecutionDate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows get NULL and no default value is
            // needed; datetime2 stores the DateTime values.
            migrationBuilder.AddColumn<DateTime>(
                name: "LastScheduledExecutionDate",
                table: "AgentTaskDefinition",
                type: "datetime2",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any dates already stored in it.
            migrationBuilder.DropColumn(
                name: "LastScheduledExecutionDate",
                table: "AgentTaskDefinition");
        }
    }
}
