using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260529120745_Add_LocationStructureAttributeValue")]
public partial class Add_LocationStructureAttributeValue : Migration
{
}
