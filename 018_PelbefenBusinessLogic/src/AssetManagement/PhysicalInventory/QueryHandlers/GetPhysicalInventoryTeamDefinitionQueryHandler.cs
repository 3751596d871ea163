/*
 * Fetches one team definition by id through the repository's GetTeam. It returns it wrapped as a
 * DataAccessResult of PhysicalInventoryTeamDefinitionDto, replacing the base single-item handling.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.QueryHandlers;

public class GetPhysicalInventoryTeamDefinitionQueryHandler : GetQueryHandler<GetPhysicalInventoryTeamDefinitionQuery, PhysicalInventoryTeamDefinition>
{
    public GetPhysicalInventoryTeamDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Base hook. Handle below reads the same repository through the context property instead of
    /// this method.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.PhysicalInventory.PhysicalInventoryTeamDefinition> GetReadDAORepository()
    {
        return _context.PhysicalInventoryTeamDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventoryTeamDefinitionQuery request, CancellationToken cancellationToken)
    {
        // Only request.Id reaches the repository. The result uses the same DataAccessResult shape
        // as the team list handler.
        return new CommandResult(new DataAccessResult<PhysicalInventoryTeamDefinitionDto>(await _context.PhysicalInventoryTeamDefinitionRepository.GetTeam(request.Id)));
    }
}
