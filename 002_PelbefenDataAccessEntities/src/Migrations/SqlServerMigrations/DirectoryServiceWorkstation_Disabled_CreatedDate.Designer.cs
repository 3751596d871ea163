using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260319104059_DirectoryServiceWorkstation_Disabled_CreatedDate")]
    public partial class DirectoryServiceWorkstation_Disabled_CreatedDate : Migration
    {
    }
}
