using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    public partial class Add_IssueHttpRequestHistory_StatusCode : Migration
    {

    }
}
