using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260922131057_PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration")]
    public partial class PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration : Migration
    {
        /// <summary>
        /// Entity Framework Core creates migrations through reflection, so this type needs a public
        /// parameterless constructor; it sets up no state.
        /// </summary>
        public PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration()
        {
        }
    }
}
