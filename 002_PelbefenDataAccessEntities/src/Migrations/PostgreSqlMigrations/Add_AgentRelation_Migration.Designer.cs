using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260219100855_Add_AgentRelation_Migration")]
    public partial class Add_AgentRelation_Migration : Migration
    {
    }
}
