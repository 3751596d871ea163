namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

using Microsoft.EntityFrameworkCore.Migrations;

public partial class Issue_AddedEmailThreadId : Migration
	{
	}
