using LinqToDB;
using LinqToDB.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260922130751_PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration")]
    public partial class PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration : Migration
    {
    }
}
