#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations {
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260414134216_Add_AgentTaskScheduledLog_Migration")]
    public partial class Add_AgentTaskScheduledLog_Migration : Migration {
    }
}
