/*
 * Resolves a signed-in user's roles and permission codes through two cache layers: a per-request
 * entry in HttpContext.Items over a shared IMemoryCache entry keyed by tenant, login and identity
 * claims. On a miss, the value is loaded from the tenant database. Disabled, removed or unknown
 * users resolve to UserAuthorization.Inactive, which is cached like an active result. The file
 * also builds web-host audit records and arranges Entity Framework entity types into a tree of
 * foreign-key dependents.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Web.API.Models;
using System.Security.Claims;

namespace Pelbefen.Web.API.Helpers;

public class UserAuthorizationService
{
    private readonly IMemoryCache memoryCache;
    private readonly DAOContextFactory contextFactory;
    private readonly AuthorizationOptions authorizationOptions;
    /// <summary>
    /// A private object instance used as the Items key cannot collide with any string key that
    /// other code stores on the request.
    /// </summary>
    private static readonly object HttpContextItemKey = new();

    public UserAuthorizationService(
        IMemoryCache memoryCache,
        DAOContextFactory contextFactory,
        IOptions<AuthorizationOptions> authorizationOptions)
    {
        this.memoryCache = memoryCache;
        this.contextFactory = contextFactory;
        this.authorizationOptions = authorizationOptions.Value;
    }

    public async Task<UserAuthorization?> GetAsync(HttpContext? httpContext)
    {
        if (httpContext is null)
        {
            return null;
        }

        // TryGetValue also hits when a null result was stored, so an unauthenticated request is
        // resolved only once.
        if (httpContext.Items.TryGetValue(HttpContextItemKey, out var value))
        {
            return (UserAuthorization?)value;
        }

        var authorization = await this.GetAsync(httpContext.User);
        httpContext.Items[HttpContextItemKey] = authorization;
        return authorization;
    }

    public Task<UserAuthorization?> GetAsync(ClaimsPrincipal? user)
    {
        // A missing claim or a claim that is not a GUID returns null without touching the cache or
        // the database.
        if (user?.Identity?.IsAuthenticated != true ||
            !Guid.TryParse(user.FindFirst("DralaDexId")?.Value, out var tenantId) ||
            !Guid.TryParse(user.FindFirst("LoginId")?.Value, out var loginId) ||
            !Guid.TryParse(user.FindFirst("IdentityId")?.Value, out var identityId))
        {
            return Task.FromResult<UserAuthorization?>(null);
        }

        var key = $"user_authorization_{tenantId}_{loginId}_{identityId}";
        return this.memoryCache.GetOrCreateAsync(key, factory =>
        {
            // Entries expire a fixed time after creation. A configured value of 0 or below is
            // raised to 1 second, and a value of 300 gives five minutes.
            factory.AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(Math.Max(1, this.authorizationOptions.UserAuthorizationCacheSeconds));
            return this.LoadAsync(tenantId, loginId, identityId);
        });
    }

    private async Task<UserAuthorization> LoadAsync(Guid tenantId, Guid loginId, Guid identityId)
    {
        // The context opens for the tenant taken from the claim and is disposed when the method
        // returns.
        using var context = this.contextFactory.CreateContextForHorizon(tenantId, Shared.LanguageCode.EN_US);
        var login = (await context.UserLoginRepository.GetAsync(loginId)).Data?.FirstOrDefault();
        if (login is null || login.Disabled || login.RemovedDate != null)
        {
            return UserAuthorization.Inactive;
        }

        var identity = (await context.UserIdentityRepository.GetWithPermissionsAsync(identityId)).Data?.FirstOrDefault();
        if (identity is null)
        {
            return UserAuthorization.Inactive;
        }

        // Roles are deduplicated by Id, keeping the first occurrence, so a role reached through
        // several paths counts once.
        var roles = identity
            .GetAllRoles()
            .Where(x => x is not null)
            .DistinctBy(x => x!.Id)
            .ToList();
        // Codes go into a set, so a permission granted by two roles appears once. Roles with null
        // RolePermissions and links with a null Permission are skipped.
        var permissionCodes = roles
            .Where(x => x.RolePermissions is not null)
            .SelectMany(x => x.RolePermissions!)
            .Where(x => x.Permission is not null)
            .Select(x => x.Permission!.Code)
            .ToHashSet();

        // The agent flag is true if any one role has IsAgentServiceDesk set.
        return new UserAuthorization(
            true,
            roles.Select(x => x.Id).ToHashSet(),
            permissionCodes,
            roles.Any(x => x.IsAgentServiceDesk))
        {
            RoleNames = roles.Select(x => x.Name).ToList()
        };
    }
}

public class WebhostRuntime
{
    public WebhostRuntime()
    {
    }

    /// <summary>
    /// Builds the record with the current UTC time, the machine name and the executing assembly's
    /// version. The null-forgiving Version assumes the assembly carries a version, and the record
    /// is returned without being saved here.
    /// </summary>
    public static AuditWebhostRuntime Create(Guid runtimeId, Guid dralaDexId)
    {
        return new AuditWebhostRuntime()
        {
            Id = runtimeId,
            DralaDexId = dralaDexId,
            StartDate = DateTime.UtcNow,
            Host = Environment.MachineName,
            Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version!.ToString()
        };
    }

    public class EntityTypeDependents
    {
        public EntityTypeDependents()
        {

        }

        /// <summary>
        /// This constructor builds only one level of children; Generate is what descends further.
        /// </summary>
        public EntityTypeDependents(Microsoft.EntityFrameworkCore.Metadata.IEntityType entityType, List<Microsoft.EntityFrameworkCore.Metadata.IEntityType> dependents)
        {
            this.EntityType = entityType;
            this.Dependents = dependents.Select(x => new EntityTypeDependents() { EntityType = x }).ToList();
        }

        /// <summary>
        /// Generate mutates avalaibleTypes and matches candidates by name. Each call adds as
        /// children the types that declare foreign keys to dep.EntityType and are still available.
        /// For example, if OrderLine and Invoice reference Order and Payment references Invoice,
        /// Generate(Order) adds OrderLine and Invoice, removes both, then the recursion adds
        /// Payment under Invoice.
        /// </summary>
        public static void Generate(EntityTypeDependents dep, List<Microsoft.EntityFrameworkCore.Metadata.IEntityType> avalaibleTypes)
        {
            var all = dep.EntityType.GetDeclaredReferencingForeignKeys().Select(x => new EntityTypeDependents() { EntityType = x.DeclaringEntityType }).ToList();
            all = all.Where(x => avalaibleTypes.Any(a => a.Name == x.EntityType.Name)).ToList();

            // Every child at this level is removed before any recursion, so a sibling's branch or
            // a deeper level cannot claim it again. A reference cycle ends once its types are used
            // up.
            foreach (var item in all)
            {
                dep.Dependents.Add(item);
                avalaibleTypes.Remove(item.EntityType);
            }

            foreach (var item in all)
            {
                Generate(item, avalaibleTypes);
            }
        }

        public List<EntityTypeDependents> Dependents { get; set; } = [];

        public Microsoft.EntityFrameworkCore.Metadata.IEntityType EntityType { get; set; } = default!;
    }
}
