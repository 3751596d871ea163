using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260724100001_Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization")]
public partial class Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization : Migration {
}
