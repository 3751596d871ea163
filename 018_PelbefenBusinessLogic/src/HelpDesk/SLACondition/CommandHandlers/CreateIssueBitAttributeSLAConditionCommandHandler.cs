/*
 * Builds a boolean-attribute SLA condition. It first loads the attribute definition named by
 * LeftOperandAttributeId, then passes the finished entity to the inherited Handle overload. The
 * left operand is the attribute's name with "(Boolean)" appended. The attribute id is also stored
 * alongside it. The operator is always "IS", whatever the request holds. The right operand is JSON
 * holding the single boolean value.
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
    public class CreateIssueBitAttributeSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueBitAttributeSLAConditionCommand>
    {
        public CreateIssueBitAttributeSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueBitAttributeSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must have a value, or .Value throws. The lookup must also
            // return a definition, because its Name is read on the next statement.
            var bitAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = $"{bitAttribute.Name}(Boolean)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams
                {
                    Value = request.Value
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueBitAttribute
            };

            return await Handle(condition, cancellationToken);
        }
    }
}
