using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260724125321_NetworkHostInterface_Nullable_Columns")]
    public partial class NetworkHostInterface_Nullable_Columns : Migration
    {
        public NetworkHostInterface_Nullable_Columns()
        { }
    }
}
