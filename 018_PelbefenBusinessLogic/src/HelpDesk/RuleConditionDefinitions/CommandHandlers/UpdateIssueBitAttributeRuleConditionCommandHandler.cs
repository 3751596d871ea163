/*
 * Looks up an attribute definition by the request's LeftOperandAttributeId and uses its name to
 * build a boolean RuleConditionDefinition. The definition then goes to the inherited entity-based
 * Handle overload, whose result is returned. This is the only handler here that reads from the
 * shared context before building the entity.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    public class UpdateIssueBitAttributeRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueBitAttributeConditionCommand>
    {

        public UpdateIssueBitAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueBitAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must hold a value, since .Value on an empty nullable throws
            // InvalidOperationException. The lookup must also return an attribute, because its
            // Name is read without a check.
            var leftOperandAttribute = (await this._context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            // The left operand is the attribute name plus a type suffix; an attribute named Urgent
            // gives "Urgent(Boolean)". Operator is always "IS", and the requested Value is
            // serialized as BooleanConditionParams.
            var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = $"{leftOperandAttribute.Name}(Boolean)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams() { Value = request.Value }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
