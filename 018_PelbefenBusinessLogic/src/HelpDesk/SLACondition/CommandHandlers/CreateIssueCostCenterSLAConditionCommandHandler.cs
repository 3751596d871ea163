/*
 * Builds a cost-center SLA condition from its command and passes it to the inherited Handle
 * overload that takes an entity, returning its result. The left operand is the fixed path
 * "IssueCostCenter.Id". The right operand is JSON holding the chosen cost-center ids. The
 * condition type is the CostCenter enum value stored as an int.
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
    public class CreateIssueCostCenterSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueCostCenterSLAConditionCommand>
    {
        public CreateIssueCostCenterSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Only CostCenterIds goes into the params object. Everything else on the entity is copied
        /// straight from the request.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueCostCenterSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = "IssueCostCenter.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCostCenterConditionParams
                {
                    CostCenterIds = request.CostCenterIds
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.CostCenter,
            };

            // The entity is complete before this call, and the same cancellation token is passed
            // on.
            return await Handle(condition, cancellationToken);
        }
    }
}
