/*
 * Creates a PostgreSQL table of per-definition, per-task-type enabled flags, and removes it on
 * rollback. Up runs raw SQL with IF NOT EXISTS guards, so it does nothing if the table or index
 * already exists. Down drops the table.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20260410090733_Add_AgentTaskDefinitionType_Policy")]
    public partial class Add_AgentTaskDefinitionType_Policy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The composite key allows one row per definition and task type name. Enabled defaults
            // to true when an insert leaves it out. Cascade delete removes a definition's policy
            // rows along with the definition.
            migrationBuilder.Sql(@"
                CREATE TABLE IF NOT EXISTS ""AgentTaskDefinitionTypePolicies"" (
                    ""AgentTaskDefinitionId"" uuid NOT NULL,
                    ""TaskTypeName"" text NOT NULL,
                    ""Enabled"" boolean NOT NULL DEFAULT true,
                    CONSTRAINT ""PK_AgentTaskDefinitionTypePolicies""
                        PRIMARY KEY (""AgentTaskDefinitionId"", ""TaskTypeName""),
                    CONSTRAINT ""FK_AgentTaskDefinitionTypePolicies_AgentTaskDefinitions_AgentTaskDefinitionId""
                        FOREIGN KEY (""AgentTaskDefinitionId"")
                        REFERENCES ""AgentTaskDefinitions"" (""Id"")
                        ON DELETE CASCADE
                );

                CREATE INDEX IF NOT EXISTS ""IX_AgentTaskDefinitionTypePolicies_AgentTaskDefinitionId""
                    ON ""AgentTaskDefinitionTypePolicies"" (""AgentTaskDefinitionId"");
            ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // PostgreSQL drops the table's index and constraints with it. IF EXISTS keeps the
            // rollback from failing when the table is absent.
            migrationBuilder.Sql(@"DROP TABLE IF EXISTS ""AgentTaskDefinitionTypePolicies"";");
        }
    }
}
