#pragma warning disable CS1591

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260320104258_Add_AgentTaskQueue_Migration")]
    public partial class Add_AgentTaskQueue_Migration : Migration
    {
    }
}
