/*
 * PostgreSQL variant of EntityContext that turns on Npgsql's legacy timestamp behavior in both
 * constructors and adjusts the connection in OnConfiguring. Without supplied options it falls back
 * to a fixed development connection. In multi-database tenancy it rewrites the configured
 * connection to a per-tenant database, enables retries, and places the migrations history table in
 * the first schema of the search path.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure.Internal;
using Pelbefen.Shared;
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class PostgreSQLEntityContext : EntityContext
    {
        public PostgreSQLEntityContext() : base()
        {
            // AppContext switches are process-wide, so creating any instance sets this for all
            // Npgsql use in the process.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public PostgreSQLEntityContext(DbContextOptions<EntityContext> options, Guid webhostRuntimeId, Guid dralaDexId, Guid? personId, LanguageCode languageCode, DatabaseTenancyMode tenancyMode)
            : base(options, webhostRuntimeId, dralaDexId, personId, languageCode, tenancyMode)
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // When options are configured but tenancy is not multi-database, neither branch runs
            // and base.OnConfiguring is skipped.
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseNpgsql("Host=203.0.113.8;Database=DralaDex_Development;Username=appuser;Password=<password>");
                base.OnConfiguring(optionsBuilder);
            }
            else if (TenancyMode == DatabaseTenancyMode.MultiTenant_MultiDatabase)
            {
                // FindExtension returns null rather than throwing when no Npgsql provider was
                // configured.
                var baseConnection = optionsBuilder.Options.FindExtension<NpgsqlOptionsExtension>();
                var npgsqlBuilder = new NpgsqlConnectionStringBuilder(baseConnection!.ConnectionString);
                // Each tenant gets its own database named after the base one, e.g. "Main" becomes
                // "Main_<DralaDexId>".
                npgsqlBuilder.Database = ($"{npgsqlBuilder.Database}_{DralaDexId}");

                optionsBuilder.UseNpgsql(npgsqlBuilder.ConnectionString, options =>
                {
                    options.EnableRetryOnFailure();

                    // Takes the first search path entry, so tenant,public gives tenant; a null
                    // search path yields no schema and the history table keeps its default
                    // location.
                    string? schemaList = npgsqlBuilder.SearchPath;
                    var schema = schemaList?.Split(',')?[0];

                    if (schema is not null)
                    {
                        options.MigrationsHistoryTable("__EFMigrationsHistory", schema);
                    }
                });
                base.OnConfiguring(optionsBuilder);
            }
        }
    }


}
