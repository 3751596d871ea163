/*
 * Builds an SLA condition on the configuration items related to an issue, then passes it to the
 * inherited Handle overload and returns that call's result. The left operand is the field name
 * from the request. The right operand is JSON holding the chosen configuration item ids. The
 * condition type is the IssueRelatedCIs enum value stored as an int.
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
    public class CreateIssueRelatedCIsSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueRelatedCIsSLAConditionCommand>
    {
        public CreateIssueRelatedCIsSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// No lookup is made here. The ids are stored as sent, wrapped in a params object with the
        /// single ConfigurationItemIds member, and the other fields are copied from the request.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueRelatedCIsSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedCIsConditionParams
                {
                    ConfigurationItemIds = request.ConfigurationItemIds
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueRelatedCIs,
            };

            // The complete entity and the caller's cancellation token go to the inherited
            // overload.
            return await Handle(condition, cancellationToken);
        }
    }
}
