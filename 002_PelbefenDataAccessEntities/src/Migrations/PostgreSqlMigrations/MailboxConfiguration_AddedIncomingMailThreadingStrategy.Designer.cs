#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260508083644_MailboxConfiguration_AddedIncomingMailThreadingStrategy")]
public partial class MailboxConfiguration_AddedIncomingMailThreadingStrategy : Migration
{
}
