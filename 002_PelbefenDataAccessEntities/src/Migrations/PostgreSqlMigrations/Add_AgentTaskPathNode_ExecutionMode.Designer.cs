#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Pelbefen.DataAccess.Entities.Models;

    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260414122044_Add_AgentTaskPathNode_ExecutionMode")]
    /// <inheritdoc />
    public partial class Add_AgentTaskPathNode_ExecutionMode : Migration
    {
    }
}
