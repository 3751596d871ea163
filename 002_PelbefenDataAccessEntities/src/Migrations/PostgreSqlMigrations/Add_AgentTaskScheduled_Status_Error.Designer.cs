using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260324124122_Add_AgentTaskScheduled_Status_Error")]
    public partial class Add_AgentTaskScheduled_Status_Error : Migration
    {
    }
}
