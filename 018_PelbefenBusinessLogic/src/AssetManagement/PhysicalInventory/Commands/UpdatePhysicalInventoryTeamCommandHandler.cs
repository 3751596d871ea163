/*
 * Updates a physical inventory team definition by passing the request's id, name and worker id
 * list straight to the team repository's Edit call, then reports the id back in a CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;


namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands;

public class UpdatePhysicalInventoryTeamCommandHandler : UpdateCommandHandler<UpdatePhysicalInventoryTeamCommand, PhysicalInventoryTeamDefinition>
{
    public UpdatePhysicalInventoryTeamCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper)
    {
    }

    /// <summary>
    /// Overrides the base update handler's repository hook. Handle below does not call it and uses
    /// the context property directly.
    /// </summary>
    protected override ICRUDDAORepository<PhysicalInventoryTeamDefinition> GetCRUDDAORepository()
    {
        return _context.PhysicalInventoryTeamDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(UpdatePhysicalInventoryTeamCommand request, CancellationToken cancellationToken)
    {
        // The command is never mapped to an entity here, and Edit receives the raw fields as they
        // arrive.
        await _context.PhysicalInventoryTeamDefinitionRepository.Edit(request.Id, request.Name, request.WokerIds);
        return new CommandResult(request.Id);
    }
}
