/*
 * Builds an issue-priority SLA condition from its command and passes it to the inherited Handle
 * overload that takes an entity, returning that call's result. The left operand is the fixed path
 * "IssuePriority.Id". The chosen priority ids are serialized as JSON into the right operand. The
 * condition type is the IssuePriority enum value stored as an int.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssuePrioritySLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssuePrioritySLAConditionCommand>
    {
        public CreateIssuePrioritySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Only IssuePriorityIds goes into the params object. The name, action type, operator and
        /// SLA definition id come straight from the request.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssuePrioritySLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = "IssuePriority.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams
                {
                    IssuePriorityIds = request.IssuePriorityIds,
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssuePriority
            };

            // The entity is complete when it reaches the inherited overload, along with the
            // caller's cancellation token.
            return await Handle(condition, cancellationToken);
        }
    }
}
