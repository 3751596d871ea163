using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260319135220_Add_PeriodicCheckEnabled_To_WorkflowConditions")]
    public partial class Add_PeriodicCheckEnabled_To_WorkflowConditions : Migration
    {
    }
}
