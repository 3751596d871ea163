/*
 * Creates, for SQL Server, a table where each row links two NetworkHostInterface rows and belongs
 * to one DralaDex row, and Down drops that table again. Up declares the columns, primary key and
 * three foreign keys in one CreateTable call, then adds one index per foreign-key column.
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
    [Migration("20260730115606_NetworkHostInterfaceConnectionEF")]
    public partial class NetworkHostInterfaceConnectionEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both interface ids and DralaDexId are required, so a row cannot exist without all
            // three parents, while the CreatedOn and ModifiedOn timestamps may be null.
            migrationBuilder.CreateTable(
                name: "NetworkHostInterfaceConnection",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    NetworkHostInterface1Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    NetworkHostInterface2Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedOn = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedOn = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NetworkHostInterfaceConnection", x => x.Id);
                    // Restrict makes SQL Server refuse to delete a DralaDex row while any
                    // connection row still points at it, so connections must be removed first.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterfaceConnection_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Both interface columns point at the same principal table, and SQL Server
                    // rejects two cascading paths between one pair of tables, so these keys use
                    // Restrict rather than Cascade.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterfaceConnection_NetworkHostInterface_NetworkHostInterface1Id",
                        column: x => x.NetworkHostInterface1Id,
                        principalTable: "NetworkHostInterface",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_NetworkHostInterfaceConnection_NetworkHostInterface_NetworkHostInterface2Id",
                        column: x => x.NetworkHostInterface2Id,
                        principalTable: "NetworkHostInterface",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // These indexes are not unique; they speed up lookups by each foreign key and the
            // reference checks SQL Server runs when a parent row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterfaceConnection_DralaDexId",
                table: "NetworkHostInterfaceConnection",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterfaceConnection_NetworkHostInterface1Id",
                table: "NetworkHostInterfaceConnection",
                column: "NetworkHostInterface1Id");

            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterfaceConnection_NetworkHostInterface2Id",
                table: "NetworkHostInterfaceConnection",
                column: "NetworkHostInterface2Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its keys and indexes, so no separate drop steps are
            // needed, but all connection rows are lost.
            migrationBuilder.DropTable(
                name: "NetworkHostInterfaceConnection");
        }
    }
}
