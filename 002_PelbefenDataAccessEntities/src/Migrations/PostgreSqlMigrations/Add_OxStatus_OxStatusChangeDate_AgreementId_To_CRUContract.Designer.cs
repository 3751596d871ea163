using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class Add_OxStatus_OxStatusChangeDate_AgreementId_To_CRUContract : Migration
    {
    }
}
