using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260420085129_Add_IssueHttpRequestHistory_StatusCode")]
    public partial class Add_IssueHttpRequestHistory_StatusCode : Migration
    {
    }
}
