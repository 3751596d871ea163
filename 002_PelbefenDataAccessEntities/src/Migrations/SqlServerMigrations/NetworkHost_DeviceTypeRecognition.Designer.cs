namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    using Pelbefen.DataAccess.Entities.Models;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260612094013_NetworkHost_DeviceTypeRecognition")]
    public partial class NetworkHost_DeviceTypeRecognition : Migration
    {
    }
}
