/*
 * SQL Server variant of EntityContext that passes tenant, person, language and tenancy settings to
 * the base context and adjusts the connection in OnConfiguring. Without supplied options it falls
 * back to a fixed development connection; in multi-database tenancy it rewrites the configured
 * connection to a per-tenant database.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared;
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class MSSQLEntityContext : EntityContext
    {
        public MSSQLEntityContext() : base() { }

        public MSSQLEntityContext(DbContextOptions<EntityContext> options, Guid webhostRuntimeId, Guid dralaDexId, Guid? personId, LanguageCode languageCode, DatabaseTenancyMode tenancyMode)
            : base(options, webhostRuntimeId, dralaDexId, personId, languageCode, tenancyMode)
        {

        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // When options are already configured and tenancy is not multi-database, neither
            // branch runs, so base.OnConfiguring is not called.
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseSqlServer("Server=203.0.113.16\\SQL2012LAB;Database=DralaDex_Development_4;User=appuser;Password=<password>;");

                base.OnConfiguring(optionsBuilder);
            }
            else if (TenancyMode == DatabaseTenancyMode.MultiTenant_MultiDatabase)
            {
                // Reads the connection string set by the caller's UseSqlServer call; GetExtension
                // throws if no SQL Server extension is present.
                var baseConnection = optionsBuilder.Options.GetExtension<Microsoft.EntityFrameworkCore.SqlServer.Infrastructure.Internal.SqlServerOptionsExtension>();
                var sqlBuilder = new SqlConnectionStringBuilder(baseConnection.ConnectionString);
                // Appends the tenant key, so catalog Main becomes Main_<DralaDexId>.
                sqlBuilder.InitialCatalog = ($"{sqlBuilder.InitialCatalog}_{DralaDexId}");

                optionsBuilder.UseSqlServer(sqlBuilder.ConnectionString, options =>
                {
                    options.EnableRetryOnFailure();
                    options.UseCompatibilityLevel(110);

                });
                base.OnConfiguring(optionsBuilder);
            }
        }
    }
}
