using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    public partial class Add_Regex_To_AttributeDefinition : Migration
    {
    }
}
