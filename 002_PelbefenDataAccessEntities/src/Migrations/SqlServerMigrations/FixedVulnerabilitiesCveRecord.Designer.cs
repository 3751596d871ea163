#nullable disable
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations{
    /// <seealso cref="Microsoft.EntityFrameworkCore.Migrations.Migration" />
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260408134944_FixedVulnerabilitiesCveRecord")]
    public partial class FixedVulnerabilitiesCveRecord : Migration{
    }
}
