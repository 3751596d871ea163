using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Enumerations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260612094241_NetworkHost_DeviceTypeRecognition")]
public partial class NetworkHost_DeviceTypeRecognition : Migration {
}
