/*
 * Builds a condition on the issue author's cost center. The request's Values list is serialized as
 * the right operand under a fixed left label, and the entity goes to the base Handle overload with
 * the parent linkage.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueAuthorCCRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAuthorCCRuleConditionCommand>
    {
        public CreateIssueAuthorCCRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAuthorCCRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is always "AuthorCostCenter"; no attribute id or field name from
            // the request is used.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "AuthorCostCenter",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorCostCenterConditionParams()
                {
                    Values = request.Values
                }),
                RuleId = request.RuleId,
                ConditionType = 47
            };

            // Parent condition id and result pass through unchanged.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
