/*
 * Up builds the storage for contracts as three SQL Server tables: a contract table and two child
 * tables, one for change records and one for party contact details. Each child row belongs to one
 * contract, and every table also points at a DralaDex row. Deleting a contract cascades to its
 * children, while a DralaDex row stays blocked from deletion while anything still refers to it.
 * CRUContract is created first because both child tables declare foreign keys to it. The indexes
 * come last, after every table they cover exists.
 */
#nullable disable
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260525135238_Add_CRU_MigrationTables")]
    public partial class Add_CRU_MigrationTables : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Amount is decimal(18,2), so SQL Server keeps at most 16 digits before the point and
            // rounds to two after it, for example 12.345 is stored as 12.35. ContractTypeId and
            // StatusId are nullable ints with no foreign key or check, so the database accepts
            // null or any integer. Text columns are capped at 255 characters, except Description
            // at 4000. ValidUntil may be null, but SettingsDate may not.
            migrationBuilder.CreateTable(
                name: "CRUContract",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    SettingsDate = table.Column<DateOnly>(type: "date", nullable: false),
                    ContractTypeId = table.Column<int>(type: "int", nullable: true),
                    StatusId = table.Column<int>(type: "int", nullable: true),
                    Reference = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    ContactPerson = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    Amount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    Version = table.Column<int>(type: "int", nullable: false),
                    ValidUntil = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Id has no database default, so every insert must supply the Guid itself.
                    table.PrimaryKey("PK_CRUContract", x => x.Id);
                    // Restrict means a DralaDex row cannot be deleted while any contract
                    // still refers to it. The DralaDex table must already exist before this
                    // migration runs.
                    table.ForeignKey(
                        name: "FK_CRUContract_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each row records one change against a contract. Changelist is unbounded
            // nvarchar(max) and may be null. Type is a plain non-null int with no constraint, so
            // the schema does not limit its values.
            migrationBuilder.CreateTable(
                name: "CRUContractChange",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Type = table.Column<int>(type: "int", nullable: false),
                    ChangeDate = table.Column<DateOnly>(type: "date", nullable: false),
                    Changelist = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CRUContractId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is the row's own Guid. ChangeDate plays no part in the key,
                    // so several changes may share a contract and a date.
                    table.PrimaryKey("PK_CRUContractChange", x => x.Id);
                    // With Cascade, deleting a contract makes SQL Server remove its change rows in
                    // the same statement, whether or not the application has them loaded.
                    table.ForeignKey(
                        name: "FK_CRUContractChange_CRUContract_CRUContractId",
                        column: x => x.CRUContractId,
                        principalTable: "CRUContract",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict keeps a DralaDex from being deleted while changes still point
                    // at it. Cascading from DralaDex here as well would give SQL Server two
                    // cascade paths into this table, one through CRUContract, and it rejects that.
                    // Nothing in the schema ties this DralaDexId to the one on the parent
                    // contract.
                    table.ForeignKey(
                        name: "FK_CRUContractChange_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Holds crisis center, police and fire brigade contact details for a contract. Each
            // detail is a separate nullable nvarchar(max) column with no format check.
            // RiskAndVulnerabilityId is non-null but has no foreign key, so any integer, including
            // 0, is stored as given.
            migrationBuilder.CreateTable(
                name: "CRUContractParty",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CrisisCenter = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CrisisCenterAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CrisisCenterPhone = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CrisisCenterMobile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CrisisCenterEmail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Police = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PoliceAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PolicePhone = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PoliceMobile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PoliceEmail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FireBrigade = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FireBrigadeAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FireBrigadePhone = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FireBrigadeMobile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FireBrigadeEmail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RiskAndVulnerabilityId = table.Column<int>(type: "int", nullable: false),
                    CRUContractId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // No unique constraint on CRUContractId, so one contract may have several
                    // party rows.
                    table.PrimaryKey("PK_CRUContractParty", x => x.Id);
                    // As with change rows, deleting a contract removes its party rows in the
                    // database.
                    table.ForeignKey(
                        name: "FK_CRUContractParty_CRUContract_CRUContractId",
                        column: x => x.CRUContractId,
                        principalTable: "CRUContract",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict is used here for the same two-path reason as on the change table.
                    // The party's DralaDexId is not required to match the contract's.
                    table.ForeignKey(
                        name: "FK_CRUContractParty_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server does not index foreign key columns on its own. This non-unique index
            // serves lookups of contracts by DralaDex, and the Restrict check made when a DralaDex
            // row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_DralaDexId",
                table: "CRUContract",
                column: "DralaDexId");

            // Non-unique, so one contract can have many changes. It also lets the cascade find
            // child rows without scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContractChange_CRUContractId",
                table: "CRUContractChange",
                column: "CRUContractId");

            // Supports the Restrict check from DralaDex into change rows.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContractChange_DralaDexId",
                table: "CRUContractChange",
                column: "DralaDexId");

            // Lets the contract cascade locate party rows.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContractParty_CRUContractId",
                table: "CRUContractParty",
                column: "CRUContractId");

            // Supports the Restrict check from DralaDex into party rows.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContractParty_DralaDexId",
                table: "CRUContractParty",
                column: "DralaDexId");
        }
    }
}
