/*
 * Maps an UpdateExistsDocumentToPersonRelationRuleConditionCommand onto a RuleConditionDefinition
 * and passes it to the inherited entity-based Handle overload, returning its result. Unlike most
 * handlers in this folder, it fills both operands with JSON, fixes the operator, and also sets
 * RuleId, ConditionType and LeftOperandAttributeId.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    public class UpdateExistsDocumentToPersonRelationRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateExistsDocumentToPersonRelationRuleConditionCommand>
    {

        public UpdateExistsDocumentToPersonRelationRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateExistsDocumentToPersonRelationRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand holds the person-in-context flag and document type id as serialized
            // ExistsDocumentToPersonRelationConditionParams. The right operand is an anonymous
            // object with one member, serialized as {"ResultValue":...}. Operator is always the
            // literal "IS" here, and ConditionType stores the int value of
            // RuleConditionType.IssueExistsDocumentToPersonRelation.
            var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new ExistsDocumentToPersonRelationConditionParams() { PersonAssignToIssueInContext = request.PersonAssignToIssueInContext, DocumentTypeId = request.DocumentTypeId }),
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new { request.ResultValue }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueExistsDocumentToPersonRelation,
                LeftOperandAttributeId = request.LeftOperandAttributeId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
