using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260430064257_Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId")]
    public partial class Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId : Migration
    {
    }
}
