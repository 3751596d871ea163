/*
 * Turns a create command into a RuleConditionDefinition for a condition on the workflow stage
 * actions last called on an issue. The chosen stage action ids are serialized to JSON as the right
 * operand, and the left operand is the fixed text "StageActions". The entity then goes, with the
 * command's parent condition id and parent result, to the inherited Handle overload, and its
 * result is returned as the command result.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    public class CreateIssueLastCalledStageActionRuleConditionCommandHandler : CreateConditionCommandHandler<Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueLastCalledStageActionRuleConditionCommand>
    {
        public CreateIssueLastCalledStageActionRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueLastCalledStageActionRuleConditionCommand request, CancellationToken cancellationToken)
        {

            // Name, Operator and RuleId are copied from the command unchanged. ConditionType
            // stores the enum member as its integer value, so renumbering that enum changes what
            // is saved here.
            var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "StageActions",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCalledWorkflowStageActionConditionParams()
                {
                    WorkFlowStageActionIds = request.WorkFlowStageActionIds,
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCalledWorkflowStageAction,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
