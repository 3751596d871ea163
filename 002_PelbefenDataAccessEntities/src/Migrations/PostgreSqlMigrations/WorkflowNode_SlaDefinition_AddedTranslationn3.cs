namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

using Microsoft.EntityFrameworkCore.Migrations;

public partial class WorkflowNode_SlaDefinition_AddedTranslationn3 : Migration {
}
