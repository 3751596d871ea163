/*
 * Handles the custom attribute list query by returning every VCustomAttribute the repository
 * holds, wrapped in a CommandResult, instead of running the inherited list handling.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVCustomAttributeListQueryHandler(DAOContext context, IMapper mapper) 
    : GetListQueryHandler<GetVCustomAttributeListQuery, VCustomAttribute>(context, mapper), IRequestHandler<GetVCustomAttributeListQuery, ICommandResult>
{
    protected override IReadDAORepository<VCustomAttribute> GetReadDAORepository() => _context.VCustomAttributeRepository;

    /// <summary>
    /// Nothing in the request narrows the result: neither its fields nor the cancellation token are
    /// passed on, so each call reads the whole set through GetAllAsync.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetVCustomAttributeListQuery request, CancellationToken cancellationToken)
    {
        // All statuses, keep admin management flexible.
        return new CommandResult(await GetReadDAORepository().GetAllAsync());
    }
}
