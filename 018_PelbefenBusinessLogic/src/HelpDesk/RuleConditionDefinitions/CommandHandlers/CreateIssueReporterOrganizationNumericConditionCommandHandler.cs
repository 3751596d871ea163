/*
 * Creates a numeric-attribute condition for the reporter's organization. The attribute is loaded
 * only to read its name, which becomes the left operand with a "(Numeric)" suffix. The attribute
 * ID is stored alongside it, and the threshold is serialized to JSON as the right operand. The
 * type is fixed to IssueReporterOrganizationNumericAttribute, and the definition is passed with
 * its parent link to the inherited Handle overload.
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
    public class CreateIssueReporterOrganizationNumericConditionCommandHandler : CreateConditionCommandHandler<CreateIssueReporterOrganizationNumericRuleConditionCommand>
    {
        public CreateIssueReporterOrganizationNumericConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationNumericRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The cast requires a non-null LeftOperandAttributeId, and the attribute must exist
            // because its Name is read without a null check. For example, an attribute named
            // "Employees" yields "Employees(Numeric)".
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync((Guid)request.LeftOperandAttributeId)).Data.FirstOrDefault();

            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = $"{operandAttribute.Name}(Numeric)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams
                {
                    ThresholdValue = request.ThresholdValue
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationNumericAttribute
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
