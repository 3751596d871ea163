/*
 * Answers the data store list query in two ways: when the request names an infrastructure element,
 * only that element's data stores are returned; otherwise the inherited list handling does the
 * work against the VDataStore repository.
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

public class GetVDataStoreListQueryHandler(DAOContext context, IMapper mapper) 
    : GetListQueryHandler<GetVDataStoreListQuery, VDataStore>(context, mapper), IRequestHandler<GetVDataStoreListQuery, ICommandResult>
{
    protected override IReadDAORepository<VDataStore> GetReadDAORepository() => _context.VDataStoreRepository;

    public override async Task<ICommandResult> Handle(GetVDataStoreListQuery request, CancellationToken cancellationToken)
    {
        // Example: VIElementId set to a host's Guid runs GetAllForVIElement for that Guid;
        // VIElementId null falls through to base.Handle.
        if(request.VIElementId.HasValue)
        {
            var items = await _context.VDataStoreRepository.GetAllForVIElement(request.VIElementId.Value);
            return new CommandResult(items);
        }
        
        // Fall back to default
        return await base.Handle(request, cancellationToken);
    }
}
