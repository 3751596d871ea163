using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
public partial class Add_ModificationInformation_To_CRUContractEF : Migration
{
}
