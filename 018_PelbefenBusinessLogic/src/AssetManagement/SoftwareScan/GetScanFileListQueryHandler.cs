/*
 * Answers the scan file list query with the scan file detail repository, passing the request,
 * agent id, scan id and organizational-structure filter in one GetAll call. GetReadDAORepository,
 * by contrast, hands the base class the plain scan file repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.SoftwareScan;

public class GetScanFileListQueryHandler : GetListQueryHandler<GetScanFileListQuery, ScanFile>, IRequestHandler<GetScanFileListQuery, ICommandResult>
{
    public GetScanFileListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<ScanFile> GetReadDAORepository()
    {
        return _context.ScanFileRepository;
    }

    /// <summary>
    /// When AgentId is set, the scan id is replaced by null, so a request carrying both gives the
    /// same result as one with the agent id alone.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetScanFileListQuery request, CancellationToken cancellationToken)
    {
        // As for the installed-software list, the agent's latest scan goes before a given scan id.
        return new CommandResult(await _context.ScanFileDetailRepository.GetAll(request, request.AgentId, request.AgentId.HasValue ? null : request.ScanId, request.FilterOrganizationalStructures));
    }
}
