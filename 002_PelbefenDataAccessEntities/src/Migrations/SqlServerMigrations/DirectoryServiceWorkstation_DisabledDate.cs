namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;


using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


[DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
[Migration("20260320115019_DirectoryServiceWorkstation_DisabledDate")]
public partial class DirectoryServiceWorkstation_DisabledDate : Migration
{
}
