using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <summary>
    /// Change_CRUContractHistory_Subject_Length migration.
    /// </summary>
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260720102706_Change_CRUContractHistory_Subject_Length")]
    public partial class Change_CRUContractHistory_Subject_Length : Migration
    {
    }
}
