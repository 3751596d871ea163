/*
 * Lists Windows disk drive scan records, picking one repository query according to which filter
 * the request carries. The checks run in a fixed order. An agent id is checked first, then a scan
 * id, then a non-empty organizational structure list. With none of these set, GetAllAsync lists
 * without a filter. The request object itself goes to every query, so its other settings reach the
 * repository in all four cases.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

public class GetScanWIndowsDiskDriveListQueryHandler : GetListQueryHandler<GetScanWindowsDiskDriveListQuery, ScanWindowsDiskDrive>, IRequestHandler<GetScanWindowsDiskDriveListQuery, ICommandResult>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public GetScanWIndowsDiskDriveListQueryHandler(DAOContext context, IMapper mapper)
         : base(context, mapper)
    { }

    /// <summary>
    /// Gets the read dao repository.
    /// </summary>
    /// <returns></returns>
    protected override IReadDAORepository<ScanWindowsDiskDrive> GetReadDAORepository()
    {
        return _context.ScanWindowsDiskDriveRepository;
    }

    public override async Task<ICommandResult> Handle(GetScanWindowsDiskDriveListQuery request, CancellationToken cancellationToken)
    {
        // A nullable with a value is never null, so both tests check the same thing. Example:
        // AgentId 7 with ScanId 3 takes this branch alone, and the scan id is ignored.
        if (request.AgentId != null && request.AgentId.HasValue)
        {
            return new CommandResult(await _context.ScanWindowsDiskDriveRepository.GetLastOfAgent(request, request.AgentId.Value));
        }
        else if (request.ScanId != null && request.ScanId.HasValue)
        {
            // Reached only when no agent id was given.
            return new CommandResult(await _context.ScanWindowsDiskDriveRepository.GetByScanId(request, request.ScanId.Value));
        }
        else if (request.FilterOrganizationalStructures != null && request.FilterOrganizationalStructures.Count > 0)
        {
            // Reached only when the list is non-null and has at least one entry. An empty list
            // falls through to the unfiltered query.
            return new CommandResult(await _context.ScanWindowsDiskDriveRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures));
        }
        else
        {
            // Used when no filter is set, and also when the structure list is empty.
            return new CommandResult(await _context.ScanWindowsDiskDriveRepository.GetAllAsync(request));
        }
    }
}
