/*
 * An Entity Framework Core migration for the PostgreSQL context: Up adds an integer InvokeMode
 * column to WorkflowNode and a nullable uuid NodeId column to HttpRequestActionQueue, and Down
 * drops both again.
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
    [Migration("20260430064257_Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId")]
    public partial class Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, the default of 0 is what fills it on rows that
            // already exist.
            migrationBuilder.AddColumn<int>(
                name: "InvokeMode",
                table: "WorkflowNode",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // Nullable with no default, so existing queue rows get null here.
            migrationBuilder.AddColumn<Guid>(
                name: "NodeId",
                table: "HttpRequestActionQueue",
                type: "uuid",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column in Down discards every stored InvokeMode value.
            migrationBuilder.DropColumn(
                name: "InvokeMode",
                table: "WorkflowNode");

            migrationBuilder.DropColumn(
                name: "NodeId",
                table: "HttpRequestActionQueue");
        }
    }
}
