/*
 * Unassigns a profile from an agent by deleting the agent–profile relation row for the pair in the
 * command, leaving the MobileDeviceProfile itself in place. A missing relation is not an error;
 * either way the result carries request.Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class RemoveKioskCommandHandler : DeleteCommandHandler<RemoveKioskCommand, MobileDeviceProfile>
    {

        public RemoveKioskCommandHandler(DAOContext context, IMapper mapper)
           : base(context, mapper)
        {


        }

        public override async Task<ICommandResult> Handle(RemoveKioskCommand request, CancellationToken cancellationToken)
        {
            // GetAgentRelation is keyed by both AgentId and ProfileId, and only the first match is
            // removed.
            var existingRelation = (await _context.MobileDeviceProfileRelationRepository.GetAgentRelation(request.AgentId, request.ProfileId)).Data.FirstOrDefault();
            if(existingRelation != null)
            {
                await _context.MobileDeviceProfileRelationRepository.RemoveAsync(existingRelation.Id);
                // The commit runs only when a relation was removed, so a request that finds no
                // relation writes nothing.
                await _context.CommitAsync();
            }

            return new CommandResult(request.Id);
        }
        protected override ICRUDDAORepository<MobileDeviceProfile> GetCRUDDAORepository()
        {
            return _context.MobileDeviceProfileRepository;
        }
    }

}
