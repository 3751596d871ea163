/*
 * Builds a condition about whether a document-to-person relation exists. Unlike its siblings, it
 * puts the request's parameters into the left operand as JSON. The right operand holds only the
 * expected result. The assembled entity goes to the base Handle overload with the parent linkage.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateExistsDocumentToPersonRelationRuleConditionCommandHandler : CreateConditionCommandHandler<CreateExistsDocumentToPersonRelationRuleConditionCommand>
    {
        public CreateExistsDocumentToPersonRelationRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateExistsDocumentToPersonRelationRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is JSON holding PersonAssignToIssueInContext and DocumentTypeId,
            // not a field name.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new ExistsDocumentToPersonRelationConditionParams()
                {
                    PersonAssignToIssueInContext = request.PersonAssignToIssueInContext,
                    DocumentTypeId = request.DocumentTypeId
                }),
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new { request.ResultValue }),
                RuleId = request.RuleId,
                ConditionType = 67,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
            };
            // LeftOperandAttributeId is also stored, so the attribute link and the JSON left
            // operand are saved side by side.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
