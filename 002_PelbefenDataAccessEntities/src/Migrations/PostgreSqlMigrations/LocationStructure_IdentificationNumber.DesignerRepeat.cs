/*
 * Declares an Entity Framework Core migration whose attributes bind it to the PostgreSQL entity
 * context and give the identifier EF Core uses to order and record applied migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using NpgsqlTypes;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Enums;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260722115643_LocationStructure_IdentificationNumber")]
    public partial class LocationStructure_IdentificationNumber : Migration
    {
        /// <summary>
        /// Empty parameterless constructor, which EF Core needs in order to create the migration
        /// when it applies or lists migrations.
        /// </summary>
        public LocationStructure_IdentificationNumber()
        {
        }
    }
}
