/*
 * Lists Windows BIOS scan records, using the same filter order as the disk drive list handler. An
 * agent id is checked first, then a scan id, then a non-empty organizational structure list.
 * Otherwise all records are listed. Each branch stores its repository result in one variable, and
 * a single CommandResult wraps that variable at the end. The request object is passed to every
 * query along with the chosen filter value.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

public class GetScanWindowsBiosListQueryHandler : GetListQueryHandler<GetScanWindowsBiosListQuery, ScanWindowsBios>, IRequestHandler<GetScanWindowsBiosListQuery, ICommandResult>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public GetScanWindowsBiosListQueryHandler(DAOContext context, IMapper mapper)
         : base(context, mapper)
    { }

    /// <summary>
    /// Gets the read dao repository.
    /// </summary>
    /// <returns></returns>
    protected override IReadDAORepository<ScanWindowsBios> GetReadDAORepository()
    {
        return _context.ScanWindowsBiosRepository;
    }

    public override async Task<ICommandResult> Handle(GetScanWindowsBiosListQuery request, CancellationToken cancellationToken)
    {
        // Starts as null, but every branch below assigns it, so the returned result always holds
        // the chosen query's output.
        DataAccessResult<ScanWindowsBios> results = null;
        // Example: a request with AgentId 4 and a non-empty structure list takes this branch, and
        // the structure list is ignored.
        if (request.AgentId != null && request.AgentId.HasValue)
        {
            results = await _context.ScanWindowsBiosRepository.GetLastOfAgent(request, request.AgentId.Value);
        }
        else if (request.ScanId != null && request.ScanId.HasValue)
        {
            // Example: ScanId 5 with no agent id lands here, even if a structure list is also set.
            results = await _context.ScanWindowsBiosRepository.GetByScanId(request, request.ScanId.Value);
        }
        else if (request.FilterOrganizationalStructures != null && request.FilterOrganizationalStructures.Count > 0)
        {
            // Needs a non-null list with at least one entry. An empty list goes to GetAllAsync.
            results = await _context.ScanWindowsBiosRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures);
        }
        else
        {
            results = await _context.ScanWindowsBiosRepository.GetAllAsync(request);
        }

        // There is one return point for all four branches, so adding a branch only needs to assign
        // results.
        return new CommandResult(results);
    }
}
