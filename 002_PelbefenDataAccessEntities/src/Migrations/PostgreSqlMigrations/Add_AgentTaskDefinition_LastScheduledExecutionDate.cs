/*
 * An Entity Framework Core migration for the PostgreSQL context that adds a nullable
 * LastScheduledExecutionDate column to AgentTaskDefinition in Up and removes it in Down.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260413091000_Add_AgentTaskDefinition_LastScheduledExecutionDate")]
    public partial class Add_AgentTaskDefinition_LastScheduledExecutionDate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column needs no default, so existing rows stay valid and read as
            // null until a value is written.
            migrationBuilder.AddColumn<DateTime>(
                name: "LastScheduledExecutionDate",
                table: "AgentTaskDefinition",
                type: "timestamp without time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so rolling back loses them.
            migrationBuilder.DropColumn(
                name: "LastScheduledExecutionDate",
                table: "AgentTaskDefinition");
        }
    }
}
