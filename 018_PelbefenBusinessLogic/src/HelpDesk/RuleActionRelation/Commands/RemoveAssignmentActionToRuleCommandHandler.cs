/*
 * Detaches one action from a rule under a given parent condition, after confirming that both the
 * rule and the action definition exist. A missing record returns NotFound with a message naming
 * the unknown ID. Otherwise HelpdeskRuleService removes the link and then recounts the rule's
 * actions, and the rule ID is returned in every case.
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
    public class RemoveAssignmentActionToRuleCommandHandler : DeleteCommandHandler<RemoveAssignmentActionToRuleCommand, Domain.Entities.HelpDesk.RuleActionRelation>
    {
        public RemoveAssignmentActionToRuleCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionRelation> GetCRUDDAORepository()
        {
            return _context.RuleActionRelationRepository;
        }

        /// <summary>
        /// Although the class derives from DeleteCommandHandler, Handle never calls the base
        /// delete; the removal goes through the service instead.
        /// </summary>
        public override async Task<ICommandResult> Handle(RemoveAssignmentActionToRuleCommand request, CancellationToken cancellationToken)
        {
            var result = new CommandResult(request.RuleId);

            //Checking if rule exists
            if (!await _context.RuleDefinitionRepository.Exists(request.RuleId))
            {
                result.AddErrorMessage("", $"Rule definition with ID {request.RuleId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            //Checking if rule action definitions exists
            if (!await _context.RuleActionDefinitionRepository.Exists(request.ActionId))
            {
                result.AddErrorMessage("", $"Rule action definition with ID {request.ActionId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            var service = new HelpdeskRuleService(_context);
            // ParentConditionId tells the service which condition branch to remove the action
            // from.
            await service.RemoveAction(request.RuleId, request.ActionId, request.ParentConditionId);
            // The recount runs after RemoveAction, so it sees the state once the link has been
            // removed.
            await service.UpdateActionsCountAsync(request.RuleId);
            return result;
        }
    }
}
