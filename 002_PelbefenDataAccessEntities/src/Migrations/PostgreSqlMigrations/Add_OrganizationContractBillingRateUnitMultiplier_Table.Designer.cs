using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1861 // Avoid constant arrays as arguments

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20261007114317_Add_OrganizationContractBillingRateUnitMultiplier_Table")]
    public partial class Add_OrganizationContractBillingRateUnitMultiplier_Table : Migration
    {
    }
}
