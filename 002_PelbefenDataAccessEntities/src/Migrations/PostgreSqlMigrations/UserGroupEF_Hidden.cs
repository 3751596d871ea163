using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [Migration("20261005072925_UserGroupEF_Hidden")]
    public partial class UserGroupEF_Hidden : Migration
    {
    }
}
