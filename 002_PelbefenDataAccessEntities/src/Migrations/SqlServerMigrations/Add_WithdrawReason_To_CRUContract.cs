/*
 * Registers an EF Core migration for the SQL Server context; EF Core discovers it through the two
 * attributes and uses the id string to order it among that context's migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using Pelbefen.DataAccess.Entities.Models;


namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(MSSQLEntityContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260713074550_Add_WithdrawReason_To_CRUContract")]
    public partial class Add_WithdrawReason_To_CRUContract : Migration
    {
        /// <summary>
        /// EF Core creates migration instances through this parameterless constructor.
        /// </summary>
        public Add_WithdrawReason_To_CRUContract()
        {
        }
    }
}
