/*
 * Updates roles through the inherited UpdateCommandHandler, with two additions: the role's
 * RolePermissions are also loaded, and the role's cached permission entry is evicted before the
 * update runs.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Web.DTO.CMDB.Role.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Role.CommandHandlers;

internal class UpdateRoleCommandHandler : UpdateCommandHandler<UpdateRoleCommand, Domain.Entities.Roles.Role>
{

    private readonly IMemoryCache memoryCache;
    public UpdateRoleCommandHandler(DAOContext context, IMapper mapper, IMemoryCache memoryCache) 
        : base(context, mapper) { this.memoryCache = memoryCache; }

    protected override ICRUDDAORepository<Domain.Entities.Roles.Role> GetCRUDDAORepository()
        => _context.Roles;

    /// <summary>
    /// Asks the inherited update to load RolePermissions together with the role.
    /// </summary>
    protected override IEnumerable<string> AdditionalIncludes
        => new[] { "RolePermissions" };

    public override Task<ICommandResult> Handle(UpdateRoleCommand request, CancellationToken cancellationToken)
    {
        // Eviction happens before the update, so it happens even if the update then fails. Any
        // eviction error is ignored.
        try { memoryCache.Remove($"role_{request.Id}_permissions"); }
        catch { }
        return base.Handle(request, cancellationToken);
    }
}
