using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260402081444_Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode")]
    public partial class Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode : Migration
    {
    }
}
