/*
 * Returns the available location structure types. Handle ignores the query's contents. It calls
 * the repository's type lookup and wraps the result in a DataAccessResult of
 * LocationStructureTypeDto, which it returns inside a command result. The base list handling and
 * GetReadDAORepository are not used on this path.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.QueryHandlers;

public class GetLocationStructureTypesListQueryHandler : GetListQueryHandler<GetLocationStructureTypesListQuery, Domain.Entities.Organizations.LocationStructure>, IRequestHandler<GetLocationStructureTypesListQuery, ICommandResult>
{
    public GetLocationStructureTypesListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Organizations.LocationStructure> GetReadDAORepository()
    {
        return _context.LocationStructureRepository;
    }

    public override async Task<ICommandResult> Handle(GetLocationStructureTypesListQuery request, CancellationToken cancellationToken)
    {
        // No filter or paging from the request is passed, so the full set of types is always
        // returned.
        var getLocationStructureTypeResult = await _context.LocationStructureRepository.GetLocationStructureTypeAsync();

        // The raw lookup result is wrapped so it travels in the same result container as other
        // list queries.
        var dataAccessResult = new DataAccessResult<LocationStructureTypeDto>(getLocationStructureTypeResult);

        return new CommandResult(dataAccessResult);
    }
}
