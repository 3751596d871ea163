/*
 * Schema migration for the PostgreSQL entity context: Up adds an optional LastStatusChangeDate
 * timestamp column to the Issue table, and Down removes it so the schema can be rolled back.
 */
#pragma warning disable 108 // CS0108

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20260722072513_Add_Issue_LastStatusChangeDate")]
    public partial class Add_Issue_LastStatusChangeDate : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Being nullable lets existing Issue rows take null with no default value; the column
            // type keeps no time zone offset.
            migrationBuilder.AddColumn<global::System.DateTime>(
                name: "LastStatusChangeDate",
                table: "Issue",
                type: "timestamp without time zone",
                nullable: true);

        }

        protected override void Down(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every value stored in the column.
            migrationBuilder.DropColumn(
                name: "LastStatusChangeDate",
                table: "Issue");

        }
    }
}
#pragma warning restore 108
