#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using SYRAVIA.DataAccess.Entities.Converters;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Structs;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260216075946_Add_Index_to_ArchivedDate_in_Issue")]
    public partial class Add_Index_to_ArchivedDate_in_Issue : Migration
    {
        /// <summary>
        /// EF Core creates each migration through a public parameterless constructor, so this one
        /// must stay public and take no arguments.
        /// </summary>
        public Add_Index_to_ArchivedDate_in_Issue()
        {
        }
    }
}
