#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260626104155_Add_CRUContractHistory_Reason")]
public partial class Add_CRUContractHistory_Reason : Migration
{
}
