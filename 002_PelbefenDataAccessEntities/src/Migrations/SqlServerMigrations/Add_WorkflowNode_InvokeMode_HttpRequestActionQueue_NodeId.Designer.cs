using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    public partial class Add_WorkflowNode_InvokeMode_HttpRequestActionQueue_NodeId : Migration
    {
    }
}
