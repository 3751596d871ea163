/*
 * Applies an Entity Framework Core schema change for the SQL Server context, adding three
 * non-nullable int columns to AgentTaskPathNode and nine creation, update and removal audit
 * columns to AgentActionDefinition. Each of the three user-id columns gets an index and a foreign
 * key to UserIdentity.Id. Up adds the columns first, then the indexes, then the keys. Down undoes
 * this in reverse: keys, then indexes, then columns, because a column cannot be dropped while a
 * constraint or index still depends on it.
 */
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20260402081444_Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode")]
    public partial class Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so SQL Server must fill rows that already exist; every
            // existing node receives 1 here, while the two columns that follow start at 0.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionScope",
                table: "AgentTaskPathNode",
                type: "int",
                nullable: false,
                defaultValue: 1);

            // Existing nodes receive 0 for this column.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionSemantics",
                table: "AgentTaskPathNode",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Existing nodes receive 0 for this column as well.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Nullable with no default, so existing definitions hold NULL for this column.
            migrationBuilder.AddColumn<string>(
                name: "CreatedBy",
                table: "AgentActionDefinition",
                type: "nvarchar(max)",
                nullable: true);

            // Nullable so that existing rows, and rows with no known user, can keep NULL; the
            // foreign key added further down accepts NULL and checks only non-null values.
            migrationBuilder.AddColumn<global::System.Guid>(
                name: "CreatedByUserId",
                table: "AgentActionDefinition",
                type: "uniqueidentifier",
                nullable: true);

            // Non-nullable, so existing definitions are filled with 0001-01-01 00:00, the lowest
            // value datetime2 accepts; readers will see that value, not a real creation time, on
            // rows that predate this migration.
            migrationBuilder.AddColumn<global::System.DateTime>(
                name: "CreatedDate",
                table: "AgentActionDefinition",
                type: "datetime2",
                nullable: false,
                defaultValue: new global::System.DateTime(1, 1, 1, 0, 0, 0, 0, global::System.DateTimeKind.Unspecified));

            // The removal columns are all nullable, including RemovedDate, so rows that were never
            // removed carry NULL in each of them.
            migrationBuilder.AddColumn<string>(
                name: "RemovedBy",
                table: "AgentActionDefinition",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<global::System.Guid>(
                name: "RemovedByUserId",
                table: "AgentActionDefinition",
                type: "uniqueidentifier",
                nullable: true);

            // Unlike CreatedDate and UpdatedDate, this date is nullable and gets no default.
            migrationBuilder.AddColumn<global::System.DateTime>(
                name: "RemovedDate",
                table: "AgentActionDefinition",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                table: "AgentActionDefinition",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<global::System.Guid>(
                name: "UpdatedByUserId",
                table: "AgentActionDefinition",
                type: "uniqueidentifier",
                nullable: true);

            // Filled with the same 0001-01-01 value as CreatedDate on existing rows.
            migrationBuilder.AddColumn<global::System.DateTime>(
                name: "UpdatedDate",
                table: "AgentActionDefinition",
                type: "datetime2",
                nullable: false,
                defaultValue: new global::System.DateTime(1, 1, 1, 0, 0, 0, 0, global::System.DateTimeKind.Unspecified));

            // One index per user-id column, named after its table and column; Down drops the
            // indexes by these exact names, so renaming one here means renaming it there too.
            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_CreatedByUserId",
                table: "AgentActionDefinition",
                column: "CreatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_RemovedByUserId",
                table: "AgentActionDefinition",
                column: "RemovedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_UpdatedByUserId",
                table: "AgentActionDefinition",
                column: "UpdatedByUserId");

            // NoAction means deleting a UserIdentity row that is still referenced here fails
            // instead of cascading. Three cascading keys from this table to the same principal
            // would also be rejected by SQL Server as multiple cascade paths.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_CreatedByUserId",
                table: "AgentActionDefinition",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction);

            // Same rule as the key above, applied to the removing user.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_RemovedByUserId",
                table: "AgentActionDefinition",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction);

            // Same rule again, applied to the updating user.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_UpdatedByUserId",
                table: "AgentActionDefinition",
                column: "UpdatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // The keys are dropped first, because SQL Server refuses to drop a column that a
            // foreign key constraint still references.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_CreatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_RemovedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_UpdatedByUserId",
                table: "AgentActionDefinition");

            // The indexes must go before their columns, since a column that an index depends on
            // cannot be dropped.
            migrationBuilder.DropIndex(
                name: "IX_AgentActionDefinition_CreatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropIndex(
                name: "IX_AgentActionDefinition_RemovedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropIndex(
                name: "IX_AgentActionDefinition_UpdatedByUserId",
                table: "AgentActionDefinition");

            // Dropping these columns discards their stored values; running Up again restores only
            // the defaults, not the earlier data.
            migrationBuilder.DropColumn(
                name: "ExecutionScope",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "ExecutionSemantics",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode");

            // The nine audit columns are removed last, after nothing depends on them any more.
            migrationBuilder.DropColumn(
                name: "CreatedBy",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "CreatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedBy",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedDate",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "UpdatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "UpdatedDate",
                table: "AgentActionDefinition");
        }
    }
}
