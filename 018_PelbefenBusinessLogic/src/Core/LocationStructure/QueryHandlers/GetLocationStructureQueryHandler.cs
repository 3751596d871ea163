/*
 * Returns a single location structure through the base get handler, supplying only the repository.
 * The alias keeps the entity type distinct from this namespace's name.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using LocationStructureEntity = Pelbefen.Domain.Entities.Organizations.LocationStructure;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.QueryHandlers;

public class GetLocationStructureQueryHandler : GetQueryHandler<GetLocationStructureQuery, LocationStructureEntity>
{

    public GetLocationStructureQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The base query handler reads the structure through this repository.
    /// </summary>
    protected override IReadDAORepository<LocationStructureEntity> GetReadDAORepository()
    {
        return _context.LocationStructureRepository;
    }
}
