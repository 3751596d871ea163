#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260316120417_Add_AgentTaskDefinition_AgentTaskDefinitionTarget_Migration")]
    public partial class Add_AgentTaskDefinition_AgentTaskDefinitionTarget_Migration : Migration
    {
    }
}
#pragma warning restore CA1814 // Prefer jagged arrays over multidimensional
