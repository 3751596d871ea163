#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
	[DbContext(typeof(PostgreSQLEntityContext))]
	[Migration("20260416142711_Added_VulnerabilitiesFlag_to_Agent")]
	public partial class Added_VulnerabilitiesFlag_to_Agent : Migration
	{
	}
}
