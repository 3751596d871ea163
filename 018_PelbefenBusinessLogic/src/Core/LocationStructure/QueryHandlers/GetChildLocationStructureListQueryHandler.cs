/*
 * Returns the child location structures under request.ParentId, limited by the calling user's data
 * access level. The level comes from UserConditionalGroupService, and the repository query
 * receives the request itself together with the parent id and the computed rights.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.QueryHandlers;

public class GetChildLocationStructureListQueryHandler : GetListQueryHandler<GetChildLocationStructureListQuery, Domain.Entities.Organizations.LocationStructure>
{
    private readonly UserConditionalGroupService _conditionalGroupService;
    public GetChildLocationStructureListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
    {
        _conditionalGroupService = conditionalGroupService;
    }

    /// <summary>
    /// Supplies the repository to the GetListQueryHandler base. Handle is overridden and queries
    /// the repository directly.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.LocationStructure> GetReadDAORepository()
    {
        return _context.LocationStructureRepository;
    }

    public override async Task<ICommandResult> Handle(GetChildLocationStructureListQuery request, CancellationToken cancellationToken)
    {
        // The access level is computed on every call, so changes to the user's groups apply to the
        // next query.
        var userAccessRights = await _conditionalGroupService.GetLocationStructureDataAccessLevel(true);
        // The request object doubles as the query options passed to the repository.
        var result = await _context.LocationStructureRepository.GetAllChildLocationStructureAsync(request, request.ParentId, userAccessRights);
        return new CommandResult(result);
    }
}
