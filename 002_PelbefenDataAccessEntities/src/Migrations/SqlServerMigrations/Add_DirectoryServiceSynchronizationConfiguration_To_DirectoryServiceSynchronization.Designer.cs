using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260724095515_Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization")]
    public partial class Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization : Migration
    {

    }
}
