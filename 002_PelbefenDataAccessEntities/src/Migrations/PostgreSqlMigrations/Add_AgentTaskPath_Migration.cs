/*
 * Creates three PostgreSQL tables for task paths: AgentTaskPath rows with an optional name and
 * description, AgentTaskPathNode rows that may point at an AgentActionDefinition, and
 * AgentTaskPathNodeConnection rows that join a parent node to a child node as a directed edge.
 * Every table also carries a DralaDexId. Up creates the node table before the connection table
 * because the connection foreign keys need it to exist already. It then indexes each foreign key
 * column. Down drops the tables in the reverse order of those dependencies.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260226150356_Add_AgentTaskPath_Migration")]
    public partial class Add_AgentTaskPath_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every table has a required DralaDexId with Restrict, so a horizon cannot be
            // deleted while any path, node or link still points at it.
            migrationBuilder.CreateTable(
                name: "AgentTaskPath",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Description = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    Name = table.Column<string>(type: "character varying(1024)", maxLength: 1024, nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // Ids are client-supplied uuids with no database default, so callers must set
                    // Id before inserting. Both text columns allow null, and Description has the
                    // smaller limit of 255 characters against 1024 for Name.
                    table.PrimaryKey("PK_AgentTaskPath", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AgentTaskPath_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Nothing in this table references AgentTaskPath, and AgentTaskPath has no node
            // column, so this schema stores no link between a path and its nodes.
            migrationBuilder.CreateTable(
                name: "AgentTaskPathNode",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AgentActionDefinitionId = table.Column<Guid>(type: "uuid", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskPathNode", x => x.Id);
                    // The constraint name ends in "~" because the full generated name is 66
                    // characters, over PostgreSQL's 63-character identifier limit. With no
                    // onDelete the action is NoAction, so an action definition still used by a
                    // node cannot be deleted.
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNode_AgentActionDefinition_AgentActionDefiniti~",
                        column: x => x.AgentActionDefinitionId,
                        principalTable: "AgentActionDefinition",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNode_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each row is one directed edge from ParentNodeId to ChildNodeId, and both ends are
            // required. No unique constraint or check is declared, so the same pair may be stored
            // twice and a node may connect to itself.
            migrationBuilder.CreateTable(
                name: "AgentTaskPathNodeConnection",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ParentNodeId = table.Column<Guid>(type: "uuid", nullable: false),
                    ChildNodeId = table.Column<Guid>(type: "uuid", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskPathNodeConnection", x => x.Id);
                    // Both node foreign keys use NoAction, so a node cannot be deleted while any
                    // edge names it as parent or child. Its edges must be removed first.
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNodeConnection_AgentTaskPathNode_ChildNodeId",
                        column: x => x.ChildNodeId,
                        principalTable: "AgentTaskPathNode",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNodeConnection_AgentTaskPathNode_ParentNodeId",
                        column: x => x.ParentNodeId,
                        principalTable: "AgentTaskPathNode",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AgentTaskPathNodeConnection_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // PostgreSQL does not index referencing columns by itself. These indexes keep lookups
            // by foreign key fast, along with the delete checks on DralaDex, AgentActionDefinition
            // and node rows.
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

            // Separate child and parent indexes let edges be found in either direction.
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
            // AgentTaskPath has no dependants, so it can be dropped first.
            migrationBuilder.DropTable(
                name: "AgentTaskPath");

            // The connection table must be dropped before AgentTaskPathNode, because its two node
            // foreign keys would otherwise block dropping that table.
            migrationBuilder.DropTable(
                name: "AgentTaskPathNodeConnection");

            migrationBuilder.DropTable(
                name: "AgentTaskPathNode");
        }
    }
}
