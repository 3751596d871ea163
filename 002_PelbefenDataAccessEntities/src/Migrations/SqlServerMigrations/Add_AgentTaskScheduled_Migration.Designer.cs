using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260324105226_Add_AgentTaskScheduled_Migration")]
    public partial class Add_AgentTaskScheduled_Migration : Migration
    {
    }
}
