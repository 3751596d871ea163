using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260728095419_Add_HttpRequestActionQueue_RetryPolicy")]
public partial class Add_HttpRequestActionQueue_RetryPolicy : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.AddColumn<DateTime>(
            name: "NextExecutionDate",
            table: "HttpRequestActionQueue",
            type: "timestamp without time zone",
            nullable: true);

        migrationBuilder.AddColumn<int>(
            name: "RetryCount",
            table: "HttpRequestActionQueue",
            type: "integer",
            nullable: false,
            defaultValue: 0);

        migrationBuilder.AddColumn<string>(
            name: "RetryForStatuses",
            table: "HttpRequestActionQueue",
            type: "text",
            nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "NextExecutionDate",
            table: "HttpRequestActionQueue");

        migrationBuilder.DropColumn(
            name: "RetryCount",
            table: "HttpRequestActionQueue");

        migrationBuilder.DropColumn(
            name: "RetryForStatuses",
            table: "HttpRequestActionQueue");
    }
}
