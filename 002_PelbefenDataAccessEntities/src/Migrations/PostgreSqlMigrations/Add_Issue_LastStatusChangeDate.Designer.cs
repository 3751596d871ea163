using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260722072513_Add_Issue_LastStatusChangeDate")]
public partial class Add_Issue_LastStatusChangeDate : Migration
{
}
