/*
 * Links a mobile device profile to an agent by running the help-desk rule action built for that
 * purpose, not by writing through the repository this class hands to its base. Handle builds an
 * AssignMobileDeviceProfileAction from the agent id, the profile id and the shared DAOContext,
 * awaits it, then returns the agent id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.CommandHandlers
{
    public class AssignMobileDeviceProfileToAgentCommandHandler : CreateCommandHandler<AssignMobileDeviceProfileToAgentCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfileRelation>
    {
        public AssignMobileDeviceProfileToAgentCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        { }

        protected override ICRUDDAORepository<MobileDeviceProfileRelation> GetCRUDDAORepository()
        {
            return _context.MobileDeviceProfileRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignMobileDeviceProfileToAgentCommand request, CancellationToken cancellationToken)
        {
            // The action gets the handler's own context, so its reads and writes go through the
            // same unit of work the handler was given.
            AssignMobileDeviceProfileAction action = new AssignMobileDeviceProfileAction(request.AgentId, new AssignMobileDeviceProfileActionParams() { ProfileId = request.MobileDeviceProfileId }, _context);

            await action.DoActionAsync();

            // The result carries the agent id, because this handler creates no relation entity
            // whose id it could return.
            return new CommandResult(request.AgentId);
        }
    }
}
