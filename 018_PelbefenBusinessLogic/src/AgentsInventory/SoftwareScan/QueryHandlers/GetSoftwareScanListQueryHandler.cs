/*
 * Answers the software scan list query. With an AgentId it reads that agent's scans through the
 * ScanSoftware repository; otherwise it leaves the request to the inherited list handling of the
 * GetListQueryHandler base.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.SoftwareScan.QueryHandlers
{
    /// <summary>
    /// Lists software scans: an agent's scans newest first, or all scans.
    /// </summary>
    public class GetSoftwareScanListQueryHandler :
        GetListQueryHandler<GetSoftwareScanListQuery, Domain.Entities.AgentsInventory.SoftwareScan.ScanSoftware>,
        IRequestHandler<GetSoftwareScanListQuery, ICommandResult>
    {
        public GetSoftwareScanListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The repository given to the base class. It is the same one the agent branch in Handle
        /// reads directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AgentsInventory.SoftwareScan.ScanSoftware> GetReadDAORepository()
        {
            return _context.ScanSoftware;
        }

        public async override Task<ICommandResult> Handle(GetSoftwareScanListQuery request, CancellationToken cancellationToken)
        {
            if (request.AgentId != null)
                return new CommandResult(await _context.ScanSoftware.GetAllForAgentAsync(request.AgentId.Value, request));
            // Without an AgentId the request goes unchanged to base.Handle, so any change to the
            // unfiltered listing belongs in the base handler.
            return await base.Handle(request, cancellationToken);
        }
    }
}
