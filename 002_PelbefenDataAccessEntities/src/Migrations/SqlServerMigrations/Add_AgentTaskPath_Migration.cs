/*
 * Adds the schema for agent task paths: a path table, a node table and a connection table. Each
 * connection row links a parent node to a child node, and every row in all three tables points to
 * a DralaDex row. Up creates the node table before the connection table because the connection
 * foreign keys reference it, then adds a non-unique index on each foreign-key column. Down drops
 * the tables in an order that no remaining foreign key blocks.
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
    [Migration("20260226150144_Add_AgentTaskPath_Migration")]
    public partial class Add_AgentTaskPath_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The path table holds no reference to nodes or connections, so nothing else in this
            // migration depends on it.
            migrationBuilder.CreateTable(
                name: "AgentTaskPath",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    Description = table.Column<string>(type: "nvarchar(1024)", maxLength: 1024, nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskPath", x => x.Id);
                    // Restrict makes the database reject deleting a DralaDex row while any path
                    // still references it. The node and connection tables use the same rule.
                    table.ForeignKey(
                        name: "FK_AgentTaskPath_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // This must run before the connection table is created, because that table's two node
            // foreign keys need AgentTaskPathNode to exist.
            migrationBuilder.CreateTable(
                name: "AgentTaskPathNode",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentActionDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskPathNode", x => x.Id);
                    // AgentActionDefinitionId is nullable, so a node may have no action
                    // definition. With NoAction, deleting a definition that a node still
                    // references fails instead of clearing or removing the node.
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNode_AgentActionDefinition_AgentActionDefinitionId",
                        column: x => x.AgentActionDefinitionId,
                        principalTable: "AgentActionDefinition",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNode_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "AgentTaskPathNodeConnection",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ParentNodeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ChildNodeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskPathNodeConnection", x => x.Id);
                    // A row here is a directed link from ParentNodeId to ChildNodeId, and both ids
                    // are required. No unique index or check constraint is added, so the database
                    // itself accepts the same pair twice or a node linked to itself.
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNodeConnection_AgentTaskPathNode_ChildNodeId",
                        column: x => x.ChildNodeId,
                        principalTable: "AgentTaskPathNode",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    // Both node keys use NoAction, so deleting a node fails while any connection
                    // names it as parent or child. The connections must be deleted first.
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNodeConnection_AgentTaskPathNode_ParentNodeId",
                        column: x => x.ParentNodeId,
                        principalTable: "AgentTaskPathNode",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNodeConnection_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each index below covers a single foreign-key column and is non-unique. It speeds
            // lookups by that column and the reference checks made when a principal row is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPath_DralaDexId",
                table: "AgentTaskPath",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNode_AgentActionDefinitionId",
                table: "AgentTaskPathNode",
                column: "AgentActionDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNode_DralaDexId",
                table: "AgentTaskPathNode",
                column: "DralaDexId");

            // Parent and child get separate indexes, so both a node's outgoing links and its
            // incoming links can be found without a scan.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNodeConnection_ChildNodeId",
                table: "AgentTaskPathNodeConnection",
                column: "ChildNodeId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNodeConnection_DralaDexId",
                table: "AgentTaskPathNodeConnection",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNodeConnection_ParentNodeId",
                table: "AgentTaskPathNodeConnection",
                column: "ParentNodeId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // AgentTaskPath can go first because no other table references it. The connection
            // table must be dropped before AgentTaskPathNode; otherwise its foreign keys would
            // still reference the node table and the drop would fail.
            migrationBuilder.DropTable(
                name: "AgentTaskPath");

            migrationBuilder.DropTable(
                name: "AgentTaskPathNodeConnection");

            migrationBuilder.DropTable(
                name: "AgentTaskPathNode");
        }
    }
}
