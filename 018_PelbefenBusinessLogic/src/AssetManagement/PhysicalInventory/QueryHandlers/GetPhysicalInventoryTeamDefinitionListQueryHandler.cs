/*
 * Returns the team definition list by wrapping what the repository's GetTeamList yields in a
 * DataAccessResult of PhysicalInventoryTeamDefinitionDto. It bypasses both the base list handling
 * and the mapper.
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

public class GetPhysicalInventoryTeamDefinitionListQueryHandler : GetListQueryHandler<GetPhysicalInventoryTeamDefinitionListQuery, PhysicalInventoryTeamDefinition>
{
    public GetPhysicalInventoryTeamDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<PhysicalInventoryTeamDefinition> GetReadDAORepository()
    {
        return _context.PhysicalInventoryTeamDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventoryTeamDefinitionListQuery request, CancellationToken cancellationToken)
    {
        // The request is not passed to GetTeamList, so nothing the query carries shapes the
        // result. The DataAccessResult is built directly around the repository output rather than
        // by mapping entities.
        return new CommandResult(new DataAccessResult<PhysicalInventoryTeamDefinitionDto>(await _context.PhysicalInventoryTeamDefinitionRepository.GetTeamList()));
    }
}
