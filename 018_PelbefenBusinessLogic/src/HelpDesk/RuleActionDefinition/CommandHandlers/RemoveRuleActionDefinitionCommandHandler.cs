/*
 * Deletes a rule action definition after detaching it from the workflow nodes that reference it.
 * Handle loads the nodes for the action, clears RuleActionId on each one and stages the edit. It
 * then removes the definition and commits once, so the node edits and the delete go through the
 * same commit call.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionDefinition.CommandHandlers
{
    public class RemoveRuleActionDefinitionCommandHandler : DeleteCommandHandler<RemoveRuleActionDefinitionCommand, Domain.Entities.HelpDesk.RuleActionDefinition>
    {
        public RemoveRuleActionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionDefinition> GetCRUDDAORepository()
        {
            return _context.RuleActionDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveRuleActionDefinitionCommand request, CancellationToken cancellationToken)
        {
            //nullify all workflow nodes from deleted rule action
            var nodes = (await _context.WorkflowNodeRepository.GetAllForAction(request.Id)).Data;
            // With no matching nodes the loop does nothing and only the delete is staged. Clearing
            // first means the reference is dropped rather than left pointing at the removed
            // action.
            foreach(var node in nodes)
            {
                node.RuleActionId = null;
                await _context.WorkflowNodeRepository.EditAsync(node);
            }

            await GetCRUDDAORepository().RemoveAsync(request.Id);
            await _context.CommitAsync();
            // Returns the requested ID as the command result.
            return new CommandResult(request.Id);
        }
    }
}
