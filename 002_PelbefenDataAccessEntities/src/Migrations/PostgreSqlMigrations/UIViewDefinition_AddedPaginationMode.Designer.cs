using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260622084751_UIViewDefinition_AddedPaginationMode")]
    public partial class UIViewDefinition_AddedPaginationMode : Migration
    {
        
        /// <summary>
        /// EF Core instantiates migrations by reflection, so this public parameterless constructor
        /// must stay.
        /// </summary>
        public UIViewDefinition_AddedPaginationMode()
        {
        }
    }
}
