/*
 * Builds an issue-approval condition from a field name and operator alone. The right operand
 * carries no parameters. The entity goes to the base Handle overload together with the parent
 * condition id and result.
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
    public class CreateIssueApprovalRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueApprovalRuleConditionCommand>
    {
        public CreateIssueApprovalRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueApprovalRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand comes straight from request.FieldName, so whatever the caller sends
            // is stored as the field being tested.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RuleId = request.RuleId,
                RightOperandValue = JsonConvert.SerializeObject(new { }),
                ConditionType = 44
            };

            // The base overload receives the entity and the parent linkage, and its result is
            // returned unchanged.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
