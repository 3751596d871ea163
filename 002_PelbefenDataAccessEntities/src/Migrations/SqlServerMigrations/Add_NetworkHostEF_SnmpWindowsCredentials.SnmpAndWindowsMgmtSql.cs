/*
 * Adds nine SNMP and Windows management columns to the SQL Server NetworkHost table with raw ALTER
 * TABLE statements, and Down drops them again. Every NOT NULL column gets a DEFAULT, and SQL
 * Server names that default constraint itself. So Down calls DropDefaultConstraint to find and
 * drop a column's constraint by lookup before dropping that column. Nullable columns have no
 * default and are dropped directly.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260803080212_Add_NetworkHostEF_SnmpWindowsCredentials")]
    public partial class Add_NetworkHostEF_SnmpWindowsCredentials : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DEFAULT lets SQL Server add this NOT NULL column to a table that already has rows,
            // and fills each existing host with 2.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [EFSnmpVersion] int NOT NULL DEFAULT 2;");

            // Nullable with no DEFAULT, so existing hosts get NULL here.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [EFSnmpCommunityRO] nvarchar(100) NULL;");

            // Fills every existing host with 2.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [EFSnmpTimeoutSeconds] int NOT NULL DEFAULT 2;");

            // Existing hosts start with Windows management off (0), so no host gets it turned on
            // by this change.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [WindowsMgmtEnabled] bit NOT NULL DEFAULT 0;");

            // Nullable, so existing rows get NULL until credentials are stored.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [WindowsMgmtUsernameEncrypted] nvarchar(500) NULL;");

            // Allows 1000 characters, twice the 500 of the encrypted username column.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [WindowsMgmtPasswordEncrypted] nvarchar(1000) NULL;");

            // Existing hosts get 0, so HTTPS stays off for them.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [WindowsMgmtUseHttps] bit NOT NULL DEFAULT 0;");

            // Existing hosts get 30 here, not the 2 used for the SNMP timeout.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [WindowsMgmtOperationTimeout] int NOT NULL DEFAULT 30;");

            // Nullable with no DEFAULT, so existing hosts hold NULL.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] ADD [WindowsMgmtWinRmPort] int NULL;");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards the values stored in these columns, including any saved
            // credentials.
            DropDefaultConstraint(migrationBuilder, "EFSnmpVersion");
            // The constraint drop must run first, because SQL Server refuses to drop a column that
            // a default constraint still depends on.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [EFSnmpVersion];");

            // Up gave this column no DEFAULT, so there is no constraint to remove.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [EFSnmpCommunityRO];");

            DropDefaultConstraint(migrationBuilder, "EFSnmpTimeoutSeconds");
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [EFSnmpTimeoutSeconds];");

            DropDefaultConstraint(migrationBuilder, "WindowsMgmtEnabled");
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [WindowsMgmtEnabled];");

            // No DEFAULT was added for this column, so it is dropped without a constraint lookup.
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [WindowsMgmtUsernameEncrypted];");

            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [WindowsMgmtPasswordEncrypted];");

            DropDefaultConstraint(migrationBuilder, "WindowsMgmtUseHttps");
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [WindowsMgmtUseHttps];");

            // The 30 default added in Up is a constraint like the others and must go before the
            // column.
            DropDefaultConstraint(migrationBuilder, "WindowsMgmtOperationTimeout");
            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [WindowsMgmtOperationTimeout];");

            migrationBuilder.Sql("ALTER TABLE [NetworkHost] DROP COLUMN [WindowsMgmtWinRmPort];");
        }

        private static void DropDefaultConstraint(MigrationBuilder migrationBuilder, string column)
        {
            // Sent as one batch so that @name, declared at the start, is still in scope for the IF
            // and the dynamic EXEC. QUOTENAME brackets the found name inside that statement.
            migrationBuilder.Sql(
                "DECLARE @name sysname; " +
                "SELECT @name = [d].[name] FROM [sys].[default_constraints] [d] " +
                "INNER JOIN [sys].[columns] [c] ON [d].[parent_column_id] = [c].[column_id] AND [d].[parent_object_id] = [c].[object_id] " +
                "WHERE [d].[parent_object_id] = OBJECT_ID(N'[NetworkHost]') AND [c].[name] = N'" + column + "'; " +
                "IF @name IS NOT NULL EXEC(N'ALTER TABLE [NetworkHost] DROP CONSTRAINT ' + QUOTENAME(@name) + N';');");
        }
    }
}
