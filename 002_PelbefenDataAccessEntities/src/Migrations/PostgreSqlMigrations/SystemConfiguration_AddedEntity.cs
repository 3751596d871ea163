using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using NpgsqlTypes;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1861

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class SystemConfiguration_AddedEntity : Migration
    {
    }
}
