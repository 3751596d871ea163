/*
 * Creates the PostgreSQL table that stores one row per network interface, with its address,
 * status, traffic counters and capability fields, linked to both a NetworkHost row and a DralaDex
 * row. Entity Framework Core finds the migration through its Migration attribute and runs Up
 * against the schema of PostgreSQLEntityContext. Up first creates the table with its primary key
 * and both foreign keys, then adds an index on each foreign key column. The two foreign keys act
 * differently on delete, so which parent row is removed decides whether child interfaces vanish or
 * the delete is refused.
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
    [Migration("20260629113642_NetworkHostNetworkInterface")]
    public partial class NetworkHostNetworkInterface : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The DralaDex and NetworkHost tables must already exist, because the foreign
            // keys below point at them. Byte properties map to smallint since PostgreSQL has no
            // one-byte integer type.
            migrationBuilder.CreateTable(
                name: "NetworkHostInterface",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    IPAddress = table.Column<int>(type: "integer", nullable: false),
                    InterfaceName = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    MACAddress = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    Description = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    Status = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    NetworkInterfaceType = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    LinkLayerAddress = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    OperationalStatus = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    Subnetmask = table.Column<int>(type: "integer", nullable: false),
                    SubnetPrefixLength = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    Speed = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    ReceiveBytes = table.Column<long>(type: "bigint", nullable: true),
                    SentBytes = table.Column<long>(type: "bigint", nullable: true),
                    BitConnections = table.Column<byte>(type: "smallint", nullable: true),
                    Mtu = table.Column<int>(type: "integer", nullable: true),
                    SupportsMulticast = table.Column<byte>(type: "smallint", nullable: false),
                    Ipv4MtuConfig = table.Column<byte>(type: "smallint", nullable: false),
                    Ipv4MtuOperational = table.Column<bool>(type: "boolean", nullable: false),
                    Ipv6Functional = table.Column<bool>(type: "boolean", nullable: false),
                    VendorSpecificParameters = table.Column<short>(type: "smallint", nullable: true),
                    PerformanceOneSecondsUsage = table.Column<short>(type: "smallint", nullable: true),
                    Defaultgateway = table.Column<short>(type: "smallint", nullable: true),
                    Estimatedthroughput = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    MacAddressClass = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    InterfaceNameClass = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false),
                    NetworkHostId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // The Id column has no database default, so each insert must carry its own
                    // Guid. Two interfaces with the same Id are rejected by this key.
                    table.PrimaryKey("PK_NetworkHostInterface", x => x.Id);
                    // Restrict makes deleting a DralaDex row fail while any interface still
                    // references it, so those interfaces must be removed or repointed first.
                    // Because the column is non-nullable, every interface needs an existing
                    // DralaDex row when it is inserted.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterface_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade means that deleting a NetworkHost row also deletes every interface
                    // row pointing at it, in the same statement. For example, removing a host with
                    // three interfaces removes those three rows too. The DralaDex Restrict rule
                    // does not block this, because it only guards deletes of DralaDex rows. Since
                    // NetworkHostId is non-nullable, each interface must belong to an existing
                    // host when it is inserted.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterface_NetworkHost_NetworkHostId",
                        column: x => x.NetworkHostId,
                        principalTable: "NetworkHost",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PostgreSQL does not index referencing columns on its own. Without this index, every
            // DralaDex delete must scan this table to enforce the Restrict check.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterface_DralaDexId",
                table: "NetworkHostInterface",
                column: "DralaDexId");

            // The index is non-unique, so a host can own any number of interfaces. It lets the
            // cascade find a host's interface rows without reading the whole table. It also speeds
            // up loading all interfaces of one host.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterface_NetworkHostId",
                table: "NetworkHostInterface",
                column: "NetworkHostId");
        }
    }
}
