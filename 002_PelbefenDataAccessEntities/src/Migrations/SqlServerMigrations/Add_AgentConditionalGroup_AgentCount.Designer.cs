using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260223123916_Add_AgentConditionalGroup_AgentCount")]
    public partial class Add_AgentConditionalGroup_AgentCount : Migration
    {
    }
}
