using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260813094206_Add_IssueDueDateSLA")]
public partial class Add_IssueDueDateSLA : Migration
{
}
