using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260625114852_Add_CRUContractHRemoveInformation")]
    public partial class Add_CRUContractHRemoveInformation : Migration
    {
    }
}
