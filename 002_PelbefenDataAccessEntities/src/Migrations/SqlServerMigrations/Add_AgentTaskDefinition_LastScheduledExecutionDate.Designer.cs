using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260413090730_Add_AgentTaskDefinition_LastScheduledExecutionDate")]
public partial class Add_AgentTaskDefinition_LastScheduledExecutionDate : Microsoft.EntityFrameworkCore.Migrations.Migration
{
}
