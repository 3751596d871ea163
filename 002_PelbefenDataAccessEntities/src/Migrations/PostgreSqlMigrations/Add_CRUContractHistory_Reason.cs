#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260626103825_Add_CRUContractHistory_Reason")]
    public partial class Add_CRUContractHistory_Reason : Microsoft.EntityFrameworkCore.Migrations.Migration { }
}
