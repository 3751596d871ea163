/*
 * Answers the network list query by returning only one infrastructure element's networks when the
 * request carries VIElementId, and by deferring to the inherited list handling against the
 * VNetwork repository when it does not.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVNetworkListQueryHandler(DAOContext context, IMapper mapper) 
    : GetListQueryHandler<GetVNetworkListQuery, VNetwork>(context, mapper), IRequestHandler<GetVNetworkListQuery, ICommandResult>
{
    protected override IReadDAORepository<VNetwork> GetReadDAORepository() => _context.VNetworkRepository;

    public override async Task<ICommandResult> Handle(GetVNetworkListQuery request, CancellationToken cancellationToken)
    {
        if(request.VIElementId.HasValue)
        {
            var networks = await _context.VNetworkRepository.GetAllForVIElement(request.VIElementId.Value);
            // The result is built with Data and CommandStatus set directly, so the status is OK
            // even when the element has no networks.
            return new CommandResult { 
                Data = networks, 
                CommandStatus = ResultStatus.OK 
            };
        }
        
        // Fall back to default
        return await base.Handle(request, cancellationToken);
    }
}
