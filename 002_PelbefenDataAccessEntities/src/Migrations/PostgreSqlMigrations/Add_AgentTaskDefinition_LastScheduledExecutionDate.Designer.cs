#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CRR0035

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class Add_AgentTaskDefinition_LastScheduledExecutionDate : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
