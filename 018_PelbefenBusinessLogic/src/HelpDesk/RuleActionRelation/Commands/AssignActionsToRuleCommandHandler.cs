/*
 * Links existing rule action definitions to an existing rule. Handle checks the rule ID and then
 * every action ID, and stops with NotFound at the first one that is missing. Only then does it
 * pass the whole list to HelpdeskRuleService to add the links and recount the rule's actions. The
 * result carries the rule ID on success and on failure alike.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionRelation.Commands
{
    public class AssignActionsToRuleCommandHandler : CreateCommandHandler<AssignActionsToRuleCommand, Domain.Entities.HelpDesk.RuleActionRelation>
    {
        public AssignActionsToRuleCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionRelation> GetCRUDDAORepository()
        {
            return _context.RuleActionRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignActionsToRuleCommand request, CancellationToken cancellationToken)
        {
            // The result is built up front, so each early exit returns the rule ID together with
            // an error message and a status.
            var result = new CommandResult(request.RuleId);

            //Checking if rule exists
            if (!await _context.RuleDefinitionRepository.Exists(request.RuleId))
            {
                result.AddErrorMessage("", $"Rule definition with ID {request.RuleId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            //Checking if rule action definitions exists
            foreach(var actionId in request.ActionIds)
            {
                if (!await _context.RuleActionDefinitionRepository.Exists(actionId))
                {
                    result.AddErrorMessage("", $"Rule action definition with ID {actionId} does not exist!");
                    result.CommandStatus = ResultStatus.NotFound;
                    return result;
                }
            }

            var service = new HelpdeskRuleService(_context);
            await service.AddActions(request.RuleId, request.ActionIds, request.ConditionId, request.RunOnTrue);
            // The recount runs after AddActions, so it sees the newly added links.
            await service.UpdateActionsCountAsync(request.RuleId);
            return result;
        }
    }
}
