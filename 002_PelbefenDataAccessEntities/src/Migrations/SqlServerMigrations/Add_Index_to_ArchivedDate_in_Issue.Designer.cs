using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260216075437_Add_Index_to_ArchivedDate_in_Issue")]
    public partial class Add_Index_to_ArchivedDate_in_Issue : Migration
    {
        /// <summary>
        /// EF Core creates migrations through a public parameterless constructor, so this one must
        /// stay public and take no arguments.
        /// </summary>
        public Add_Index_to_ArchivedDate_in_Issue()
        {
            
        }
    }
}
