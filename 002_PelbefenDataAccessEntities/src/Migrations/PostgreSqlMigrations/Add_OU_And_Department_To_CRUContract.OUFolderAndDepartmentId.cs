/*
 * Schema migration for the rbacpersistence.CRUContracts table: Up renames DepartmentName to
 * OUFolderId and adds a nullable DepartmentId column, and Down undoes both steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260615064625_Add_OU_And_Department_To_CRUContract")]
    public partial class Add_OU_And_Department_To_CRUContract : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming keeps each row's stored value, so existing department names now sit under
            // OUFolderId.
            migrationBuilder.RenameColumn(
                name: "DepartmentName",
                schema: "rbacpersistence",
                table: "CRUContracts",
                newName: "OUFolderId");

            // Nullable, so existing rows take the new column without a default and start as null.
            migrationBuilder.AddColumn<string>(
                name: "DepartmentId",
                schema: "rbacpersistence",
                table: "CRUContracts",
                type: "varchar(36)",
                unicode: false,
                maxLength: 36,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback discards every stored DepartmentId value.
            migrationBuilder.DropColumn(
                name: "DepartmentId",
                schema: "rbacpersistence",
                table: "CRUContracts");

            // Values written under OUFolderId reappear as DepartmentName.
            migrationBuilder.RenameColumn(
                name: "OUFolderId",
                schema: "rbacpersistence",
                table: "CRUContracts",
                newName: "DepartmentName");
        }
    }
}
