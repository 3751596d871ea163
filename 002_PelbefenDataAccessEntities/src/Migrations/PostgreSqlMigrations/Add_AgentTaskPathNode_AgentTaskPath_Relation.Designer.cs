using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    public partial class Add_AgentTaskPathNode_AgentTaskPath_Relation : Migration
    {
    }
}
