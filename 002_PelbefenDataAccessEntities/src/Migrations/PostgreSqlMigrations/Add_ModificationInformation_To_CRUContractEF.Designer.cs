#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260629123411_Add_ModificationInformation_To_CRUContractEF")]
    public partial class Add_ModificationInformation_To_CRUContractEF : Migration
    {
    }
}
