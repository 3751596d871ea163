/*
 * Builds an assignee-group SLA condition from its command and passes it to the inherited Handle
 * overload that takes an entity. The left operand is the fixed path "IssueAssigneeGroup.Id". The
 * right operand is JSON holding both the group ids and the IsNotAssigned flag. This lets one
 * condition test for the chosen groups and also for whether an assignee is set.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueAssigneeGroupSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueAssigneeGroupSLAConditionCommand>
    {
        public CreateIssueAssigneeGroupSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This method is not async. It returns the inherited call's task directly, so the caller
        /// awaits that task and any exception it raises surfaces there.
        /// </summary>
        public override Task<ICommandResult> Handle(CreateIssueAssigneeGroupSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = "IssueAssigneeGroup.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams
                {
                    UserAssigneeGroupIds = request.UserAssigneeGroupIds,
                    IsNotAssigned = request.IsNotAssigned,
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueAssigneeGroup
            };

            return Handle(condition, cancellationToken);
        }
    }
}
