/*
 * An EF Core migration for the PostgreSQL context that lets each NetworkHost row optionally point
 * to one CredentialSNMP row and one CredentialWindows row. Up adds two nullable uuid columns,
 * indexes them, and then ties them to each credential table's Id with foreign keys. Down removes
 * the same objects, each key and index before its column.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260803080555_Add_NetworkHostEF_SnmpWindowsCredentials")]
    public partial class Add_NetworkHostEF_SnmpWindowsCredentials : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing NetworkHost rows pass the migration with null here, meaning
            // the host has no SNMP credential.
            migrationBuilder.AddColumn<Guid>(
                name: "CredentialSnmpId",
                table: "NetworkHost",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CredentialWindowsId",
                table: "NetworkHost",
                type: "uuid",
                nullable: true);

            // One index per credential column, so finding the hosts that use a given credential,
            // and the key check run when a credential row is deleted, need not scan NetworkHost.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHost_CredentialSnmpId",
                table: "NetworkHost",
                column: "CredentialSnmpId");

            migrationBuilder.CreateIndex(
                name: "IX_NetworkHost_CredentialWindowsId",
                table: "NetworkHost",
                column: "CredentialWindowsId");

            // No onDelete is given, so the builder's default NoAction applies and the database
            // refuses to delete a credential that a host still references.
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
            // Dropping the columns below discards every stored credential link, so rolling back
            // loses that data.
            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHost_CredentialSNMP_CredentialSnmpId",
                table: "NetworkHost");

            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHost_CredentialWindows_CredentialWindowsId",
                table: "NetworkHost");

            migrationBuilder.DropIndex(
                name: "IX_NetworkHost_CredentialSnmpId",
                table: "NetworkHost");

            migrationBuilder.DropIndex(
                name: "IX_NetworkHost_CredentialWindowsId",
                table: "NetworkHost");

            migrationBuilder.DropColumn(
                name: "CredentialSnmpId",
                table: "NetworkHost");

            migrationBuilder.DropColumn(
                name: "CredentialWindowsId",
                table: "NetworkHost");
        }
    }
}
