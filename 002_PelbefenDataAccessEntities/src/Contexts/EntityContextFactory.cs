using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Contexts;

/// <summary>
/// Makes EntityContexts on the configured database: a SQL Server context when the provider is
/// "MSSQL", a PostgreSQL context otherwise. The tenancy mode is process-wide.
/// </summary>
public class EntityContextFactory
{
    private const string SqlServerProvider = "MSSQL";

    private readonly string _provider;
    private readonly DbContextOptions<EntityContext> _options;

    /// <summary>
    /// Tenancy mode of every context this process makes. It is part of the model cache key, since
    /// the query filters the model gets depend on it.
    /// </summary>
    public static DatabaseTenancyMode TenancyMode { get; private set; } = DatabaseTenancyMode.MultiTenant_SingleDatabase;

    public Guid WebhostRuntimeId { get; }

    public EntityContextFactory(Guid webhostRuntimeId, string connectionString, string provider, DatabaseTenancyMode tenancyMode, ReferenceDataChangeInterceptor? referenceDataChangeInterceptor)
    {
        WebhostRuntimeId = webhostRuntimeId;
        TenancyMode = tenancyMode;
        _provider = provider;

        var builder = new DbContextOptionsBuilder<EntityContext>();
        if (IsSqlServer)
            builder.UseSqlServer(connectionString);
        else
            builder.UseNpgsql(connectionString);
        builder.ReplaceService<IModelCacheKeyFactory, TenancyModelCacheKeyFactory>();
        if (referenceDataChangeInterceptor != null)
            builder.AddInterceptors(referenceDataChangeInterceptor);
        _options = builder.Options;
    }

    private bool IsSqlServer => string.Equals(_provider, SqlServerProvider, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Switches a single-tenant process to tenants sharing one database, as when a second tenant
    /// is created. Other modes are left as they are.
    /// </summary>
    public static void EnableMultitenancy()
    {
        if (TenancyMode == DatabaseTenancyMode.SingleTenant_SingleDatabase)
            TenancyMode = DatabaseTenancyMode.MultiTenant_SingleDatabase;
    }

    /// <summary>
    /// A context for one tenant and, when personId is given, one person, whose changes it stamps.
    /// </summary>
    public EntityContext CreateContext(Guid dralaDexId, Guid? personId, LanguageCode languageCode)
    {
        return IsSqlServer
            ? new MSSQLEntityContext(_options, WebhostRuntimeId, dralaDexId, personId, languageCode, TenancyMode)
            : new PostgreSQLEntityContext(_options, WebhostRuntimeId, dralaDexId, personId, languageCode, TenancyMode);
    }

    /// <summary>
    /// A context of no tenant and no person: with an empty DralaDexId the query filters leave every
    /// tenant's rows in.
    /// </summary>
    public EntityContext CreateContextForSystem()
    {
        return CreateContext(Guid.Empty, null, default);
    }

    /// <summary>
    /// Caches one model per context type and tenancy mode.
    /// </summary>
    private sealed class TenancyModelCacheKeyFactory : IModelCacheKeyFactory
    {
        public object Create(DbContext context, bool designTime)
            => (context.GetType(), (context as EntityContext)?.TenancyMode, designTime);
    }
}
