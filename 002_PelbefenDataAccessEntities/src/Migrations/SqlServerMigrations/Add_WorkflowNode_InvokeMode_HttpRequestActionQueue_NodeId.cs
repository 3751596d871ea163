/*
 * Entity Framework Core migration for SQL Server. Up adds an int InvokeMode column to WorkflowNode
 * and a nullable uniqueidentifier NodeId column to HttpRequestActionQueue. Down drops both
 * columns.
 */
using System;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260430063513_Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId")]
    public partial class Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of 0 is what lets it be added to a table
            // that already has rows; each existing row gets 0.
            migrationBuilder.AddColumn<int>(
                name: "InvokeMode",
                table: "WorkflowNode",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Nullable, so existing queue rows keep NULL and need no backfill.
            migrationBuilder.AddColumn<Guid>(
                name: "NodeId",
                table: "HttpRequestActionQueue",
                type: "uniqueidentifier",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored InvokeMode values are lost; running Up again resets every row to 0.
            migrationBuilder.DropColumn(
                name: "InvokeMode",
                table: "WorkflowNode");

            migrationBuilder.DropColumn(
                name: "NodeId",
                table: "HttpRequestActionQueue");
        }
    }
}
