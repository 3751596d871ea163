/*
 * EF Core migration that links each NetworkHost row to at most one SNMP and one Windows
 * credential. Up adds two nullable Guid columns, indexes each, and then ties them by foreign key
 * to the Id of CredentialSNMP and CredentialWindows. Down removes the same objects in reverse
 * dependency order: constraints, then indexes, then columns.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260803080212_Add_NetworkHostEF_SnmpWindowsCredentials")]
    public partial class Add_NetworkHostEF_SnmpWindowsCredentials : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing NetworkHost rows get NULL here and a host may have no SNMP
            // credential.
            migrationBuilder.AddColumn<Guid>(
                name: "CredentialSnmpId",
                table: "NetworkHost",
                type: "uniqueidentifier",
                nullable: true);

            // Same rule for the Windows credential: NULL means none is assigned.
            migrationBuilder.AddColumn<Guid>(
                name: "CredentialWindowsId",
                table: "NetworkHost",
                type: "uniqueidentifier",
                nullable: true);

            // Indexing the foreign key column lets joins and lookups by credential avoid scanning
            // NetworkHost.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHost_CredentialSnmpId",
                table: "NetworkHost",
                column: "CredentialSnmpId");

            migrationBuilder.CreateIndex(
                name: "IX_NetworkHost_CredentialWindowsId",
                table: "NetworkHost",
                column: "CredentialWindowsId");

            // The columns must exist before this constraint is added. No onDelete argument is
            // passed, so deleting a referenced credential is not cascaded to the host.
            migrationBuilder.AddForeignKey(
                name: "FK_NetworkHost_CredentialSNMP_CredentialSnmpId",
                table: "NetworkHost",
                column: "CredentialSnmpId",
                principalTable: "CredentialSNMP",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_NetworkHost_CredentialWindows_CredentialWindowsId",
                table: "NetworkHost",
                column: "CredentialWindowsId",
                principalTable: "CredentialWindows",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // SQL Server won't drop a column that a constraint or index still depends on, so the
            // foreign keys go first.
            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHost_CredentialSNMP_CredentialSnmpId",
                table: "NetworkHost");

            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHost_CredentialWindows_CredentialWindowsId",
                table: "NetworkHost");

            // Indexes are dropped after the constraints and before their columns, for the same
            // dependency reason.
            migrationBuilder.DropIndex(
                name: "IX_NetworkHost_CredentialSnmpId",
                table: "NetworkHost");

            migrationBuilder.DropIndex(
                name: "IX_NetworkHost_CredentialWindowsId",
                table: "NetworkHost");

            // Dropping the columns discards every stored host-to-credential link, and rolling
            // forward again does not restore it.
            migrationBuilder.DropColumn(
                name: "CredentialSnmpId",
                table: "NetworkHost");

            migrationBuilder.DropColumn(
                name: "CredentialWindowsId",
                table: "NetworkHost");
        }
    }
}
