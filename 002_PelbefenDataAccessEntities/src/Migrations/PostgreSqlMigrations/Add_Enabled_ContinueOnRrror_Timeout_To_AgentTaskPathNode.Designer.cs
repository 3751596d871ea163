using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations {
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260331104314_Add_Enabled_ContinueOnRrror_Timeout_To_AgentTaskPathNode")]
    public partial class Add_Enabled_ContinueOnRrror_Timeout_To_AgentTaskPathNode : Migration {
    }
}
