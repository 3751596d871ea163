using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260508083432_MailboxConfiguration_AddedIncomingMailThreadingStrategy")]
    public partial class MailboxConfiguration_AddedIncomingMailThreadingStrategy : Migration
    {
    }
}
