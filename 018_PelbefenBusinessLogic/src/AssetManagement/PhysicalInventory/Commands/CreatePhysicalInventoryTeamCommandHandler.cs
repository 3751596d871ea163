/*
 * Creates an inventory team definition from the request's name, adds one worker link per worker
 * id, then commits both together and returns the new team's id.
 */
using AutoMapper;
using Microsoft.Extensions.Logging.Abstractions;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands
{
    public class CreatePhysicalInventoryTeamCommandHandler : CreateCommandHandler<CreatePhysicalInventoryTeamCommand, PhysicalInventoryTeamDefinition>
    {
        public CreatePhysicalInventoryTeamCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<PhysicalInventoryTeamDefinition> GetCRUDDAORepository()
        {
            return _context.PhysicalInventoryTeamDefinitionRepository;
        }

        public override async Task<Pelbefen.Web.DTO.Common.Commands.ICommandResult> Handle(CreatePhysicalInventoryTeamCommand request, CancellationToken cancellationToken)
        {
            PhysicalInventoryTeamDefinition newTeam = new PhysicalInventoryTeamDefinition() { Name = request.Name };

            await _context.PhysicalInventoryTeamDefinitionRepository.AddAsync(newTeam);

            // Each id in the list produces one PhysicalInventoryTeamWorker row pointing at
            // newTeam.Id. Duplicate ids are not filtered, and an empty list leaves a team with no
            // workers.
            foreach (var workerId in request?.WokerIds)
            {

                await _context.PhysicalInventoryTeamWorkerRepository.AddAsync(new PhysicalInventoryTeamWorker() { PhysicalInventoryTeamDefinitionId = newTeam.Id, WorkerId = workerId });
            }

            // A single commit saves the team and all its worker links in one step.
            await _context.CommitAsync();

            return new Common.Commands.CommandResult(newTeam.Id);
        }
    }
}
