#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class Add_CRUContractHistory : Migration
    {
    }
}
