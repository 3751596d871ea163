/*
 * Creates a rule condition that checks whether a person has any assigned asset. The request's
 * name, field, operator and rule id are copied onto a RuleConditionDefinition. The Value is stored
 * as JSON in RightOperandValue. The base create handler's Handle saves it under the requested
 * parent condition.
 */
using Pelbefen.Shared.Helpdesk;
namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    using AutoMapper;
    using Newtonsoft.Json;
    using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.HelpDesk;
    using Pelbefen.Web.DTO.Core.Person.Commands;
    using Pelbefen.Web.DTO.Common.Commands;

    public class CreatePersonHasAnyAssignAssetConditionCommandHandler : CreateConditionCommandHandler<CreatePersonHasAnyAssignAssetConditionCommand>
    {
        public CreatePersonHasAnyAssignAssetConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreatePersonHasAnyAssignAssetConditionCommand request, CancellationToken cancellationToken)
        {
            // RightOperandValue holds a PersonHasAnyAssignAssetConditionParams serialized with
            // Newtonsoft.Json. ConditionType stores the int of PersonHasAnyAssignAsset, which
            // pairs this row with that params type.
            var ruleCondition = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAnyAssignAssetConditionParams()
                {
                    Value = request.Value
                }),
                RuleId = request.RuleId,
                ConditionType = (int)RuleConditionType.PersonHasAnyAssignAsset
            };

            // The parent condition id and parent result are passed to the base Handle rather than
            // set on the definition here.
            return await this.Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
