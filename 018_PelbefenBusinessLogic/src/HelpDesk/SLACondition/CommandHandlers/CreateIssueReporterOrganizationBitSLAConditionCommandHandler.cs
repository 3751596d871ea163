/*
 * Builds a boolean SLA condition on an attribute of the reporter's organization. It first loads
 * the attribute definition named by LeftOperandAttributeId, then passes the entity to the
 * inherited Handle overload. The left operand is the attribute name with "(Boolean)" appended, and
 * the attribute id is stored too. The operator is always "IS". The right operand is JSON holding
 * the boolean value. Only the condition type differs from the issue bit-attribute handler.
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
    public class CreateIssueReporterOrganizationBitSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueReporterOrganizationBitSLAConditionCommand>
    {
        public CreateIssueReporterOrganizationBitSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationBitSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must have a value, or .Value throws. The lookup must also
            // return a definition, since its Name is read below.
            var bitAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                LeftOperandValue = $"{bitAttribute.Name}(Boolean)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams
                {
                    Value = request.Value
                }),
                SLADefinitionId = request.SLADefinitionId,
                ActionType = request.ActionType,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueReporterOrganizationBit
            };

            // The IssueReporterOrganizationBit type, stored as an int, is what separates this
            // condition from an issue bit condition with the same shape.
            return await Handle(condition, cancellationToken);
        }
    }
}
