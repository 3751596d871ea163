using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260511091432_VDataStoreDeviceBackingEF")]
public partial class VDataStoreDeviceBackingEF : Microsoft.EntityFrameworkCore.Migrations.Migration
{
}
