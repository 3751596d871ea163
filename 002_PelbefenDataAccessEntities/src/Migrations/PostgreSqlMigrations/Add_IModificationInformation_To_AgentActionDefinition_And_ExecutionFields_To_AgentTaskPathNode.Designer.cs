using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260402081711_Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode")]
    public partial class Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
