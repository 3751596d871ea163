using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
	/// <inheritdoc />
	public partial class Add_IssueDueDateManual : Migration
	{
	}
}
