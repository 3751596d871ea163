#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;
using static Pelbefen.DataAccess.Entities.Models.Interfaces.IVirtualNetwork;
using static Pelbefen.DataAccess.Entities.Models.Interfaces.IVirtualDataStore;
using static Pelbefen.DataAccess.Entities.Models.Interfaces.IVirtualComputingNode;
using static Pelbefen.DataAccess.Entities.Models.Interfaces.IVirtualComputingLink;
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
[Migration("20260330100743_VNetwork_VDataStore_VirtualizationSource")]
public partial class VNetwork_VDataStore_VirtualizationSource : Migration
{
}
