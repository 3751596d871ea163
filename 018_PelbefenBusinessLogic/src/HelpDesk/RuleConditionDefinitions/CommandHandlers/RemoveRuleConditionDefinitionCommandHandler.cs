/*
 * Deletes one rule condition through HelpdeskRuleService and then has the same service recount the
 * actions of the rule that owned the condition. It returns the removed id.
 */
#region

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using AutoMapper;

#endregion 

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class RemoveRuleConditionDefinitionCommandHandler : DeleteCommandHandler<RemoveRuleConditionDefinitionCommand, RuleConditionDefinition>
    {
        public RemoveRuleConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the condition repository to the DeleteCommandHandler base.
        /// </summary>
        protected override ICRUDDAORepository<RuleConditionDefinition> GetCRUDDAORepository()
        {
            return _context.RuleConditionDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveRuleConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The service is created for each call over this handler's own context.
            var helpdeskRuleService = new HelpdeskRuleService(_context);

            // The condition is read before removal so that its RuleId is still known for the
            // recount that follows. This call waits synchronously on the repository task.
            var condition = ((Pelbefen.DataAccess.Core.Repositories.RuleConditionDefinitionDAORepository)_context.RuleConditionDefinitionRepository).GetAsync(request.Id).Result.Data.FirstOrDefault();

            await helpdeskRuleService.RemoveCondition(request.Id);
            // Runs only after RemoveCondition has completed, which keeps the recount after the
            // removal.
            await helpdeskRuleService.UpdateActionsCountAsync(condition.RuleId);
            
            return new CommandResult(request.Id);
        }
    }
}
