using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore.Metadata;
#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class NetworkHostInterfaceConnectionEF : Migration
    {
    }
}
