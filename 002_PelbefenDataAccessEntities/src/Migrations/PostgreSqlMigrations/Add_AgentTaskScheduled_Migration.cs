using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
	/// <inheritdoc />
	public partial class Add_AgentTaskScheduled_Migration : Migration
	{
	}
}
