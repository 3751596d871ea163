/*
 * Deletes a role only after removing what points at it. Handle looks up the role, refuses missing
 * or system roles, unsets it as the default role of every user group that has it, removes its
 * role-permission rows and evicts its cached permissions. Only then does it hand over to the
 * inherited delete.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Role.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Role.CommandHandlers
{
    internal class DeleteRoleCommandHandler : DeleteCommandHandler<DeleteRoleCommand, Domain.Entities.Roles.Role>
    {
        private readonly IMemoryCache memoryCache;
        public DeleteRoleCommandHandler(DAOContext context, IMapper mapper, IMemoryCache memoryCache)
            : base(context, mapper) { this.memoryCache = memoryCache; }

        protected override ICRUDDAORepository<Domain.Entities.Roles.Role> GetCRUDDAORepository()
            => _context.Roles;

        public override async Task<ICommandResult> Handle(DeleteRoleCommand request, CancellationToken cancellationToken)
        {
            var daoResult = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());
            var role = daoResult.Data?.FirstOrDefault();
            // A missing role ends here with NotFound, before anything is changed.
            if (role == null)
                return new CommandResult(ResultStatus.NotFound);
            // Any role with a SystemCode is protected from deletion and answered with
            // Unauthorized.
            if (role.SystemCode != null)
                return new CommandResult(ResultStatus.Unauthorized); //Forbidden
            // Groups that are already removed are included as well, so none of them is left
            // pointing at the deleted role.
            var groups = (await _context.UserGroupRepository.GetAllWithDefaultRoleIncludingRemoved(role.Id)).Data;

            // The null-forgiving operator assumes the repository always returns a list, even if it
            // is empty.
            foreach (var group in groups!)
            {
                group.DefaultRoleId = null;
                group.DefaultRole = null;
                await _context.UserGroupRepository.EditAsync(group);
            }
            await _context.RolePermissions.RemoveByRoleIdAsync(request.Id);
            // The cache key must match the one UpdateRoleCommandHandler evicts. Eviction errors
            // are swallowed so they cannot stop the delete.
            try { memoryCache.Remove($"role_{request.Id}_permissions"); }
            catch { }
            // The inherited delete runs last, once the group references and permission rows are
            // gone.
            return await base.Handle(request, cancellationToken);
        }
    }
}
