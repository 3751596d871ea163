/*
 * Serves the inline grid listing of location structures. The request is passed unchanged to the
 * repository's grid query, and the rows are wrapped in a DataAccessResult typed for
 * LocationStructureGridInlineDto.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.QueryHandlers;

/// <summary>
/// Also declares IRequestHandler explicitly for this query type alongside the GetListQueryHandler
/// base.
/// </summary>
public class GetLocationStructureGridInLineListQueryHandler : GetListQueryHandler<GetLocationStructureGridInLineListQuery, Domain.Entities.Organizations.LocationStructure>, IRequestHandler<GetLocationStructureGridInLineListQuery, ICommandResult>
{
    public GetLocationStructureGridInLineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the repository to the base handler; the overridden Handle calls it directly.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.LocationStructure> GetReadDAORepository()
    {
        return _context.LocationStructureRepository;
    }

    public override async Task<ICommandResult> Handle(GetLocationStructureGridInLineListQuery request, CancellationToken cancellationToken)
    {
        var result = await _context.LocationStructureRepository.GetAllForGridAsync(request);
        // The wrapper is typed for the grid DTO; the repository's result is passed to its
        // constructor.
        var dtoResult = new DataAccessResult<LocationStructureGridInlineDto>(result);
        return new CommandResult(dtoResult);
    }
}
