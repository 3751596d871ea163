/*
 * Creates roles through the inherited CreateCommandHandler, pointing it at the context's Roles
 * repository. No role-specific checks or steps are added before or after the inherited create.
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

public class CreateRoleCommandHandler : CreateCommandHandler<CreateRoleCommand, Domain.Entities.Roles.Role>
{
    public CreateRoleCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Roles.Role> GetCRUDDAORepository()
        => _context.Roles;

}
