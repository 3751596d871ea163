/*
 * Creates a boolean condition on a bit attribute of the issue reporter's organization. It loads
 * the attribute definition named by LeftOperandAttributeId to label the left operand and stores
 * the attribute id. The command's Value is serialized to JSON as the right operand. The entity
 * goes, with the parent condition id and parent result, to the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueReporterOrganizationBitConditionCommandHandler : CreateConditionCommandHandler<CreateIssueReporterOrganizationBitRuleConditionCommand>
    {
        public CreateIssueReporterOrganizationBitConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueReporterOrganizationBitRuleConditionCommand request, CancellationToken cancellationToken)
        {
            var attr = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();

            // The operator is always "IS" rather than taken from the command. The label is the
            // attribute name followed by "(Boolean)", so an attribute named Active gives
            // "Active(Boolean)". The id must be set and must match an attribute, or .Value or
            // attr.Name throws.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = attr.Name + "(Boolean)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams()
                {
                    Value = request.Value
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationBitAttribute,
            };
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
