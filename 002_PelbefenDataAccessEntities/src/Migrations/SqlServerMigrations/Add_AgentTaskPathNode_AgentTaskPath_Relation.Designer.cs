using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260304145852_Add_AgentTaskPathNode_AgentTaskPath_Relation")]
    public partial class Add_AgentTaskPathNode_AgentTaskPath_Relation : Migration
    {
    }
}
