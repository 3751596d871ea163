/*
 * EF Core migration for the SQL Server context that adds a non-unique index on the Issue table's
 * ArchivedDate column in Up and drops it again in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260216075437_Add_Index_to_ArchivedDate_in_Issue")]
    public partial class Add_Index_to_ArchivedDate_in_Issue : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_Issue_ArchivedDate",
                table: "Issue",
                column: "ArchivedDate");
        }

        /// <summary>
        /// Down finds the index by the name given in Up, so both names must stay identical; the
        /// column and its data are left untouched.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Issue_ArchivedDate",
                table: "Issue");
        }
    }
}
