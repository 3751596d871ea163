/*
 * Creates a condition on a custom numeric attribute of an issue. It first loads the attribute
 * definition named by LeftOperandAttributeId to build the left operand label. It then stores the
 * attribute id, the command's operator and the JSON-serialized threshold in a new entity. That
 * entity goes, with the parent condition id and parent result, to the inherited Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueNumericAttributeRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueNumericAttributeRuleConditionCommand>
    {
        public CreateIssueNumericAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueNumericAttributeRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must hold a value, since .Value on an empty nullable throws
            // InvalidOperationException. It must also match an attribute, because otherwise
            // FirstOrDefault yields null and reading attr.Name throws.
            var attr = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();

            // The label is the attribute name followed by "(Numeric)", so an attribute named Cost
            // gives "Cost(Numeric)". The id itself is kept separately in LeftOperandAttributeId.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = attr.Name + "(Numeric)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams()
                {
                    ThresholdValue = request.ThresholdValue
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomNumericAttribute,
            };
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
