/*
 * Updates an existing rule condition that checks whether a person has any assigned asset. The
 * request's Id, name, field, operator and rule id are copied onto a RuleConditionDefinition. The
 * Value is serialized to JSON in RightOperandValue. The base update handler's Handle performs the
 * save.
 */
namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    using AutoMapper;
    using Newtonsoft.Json;
    using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.HelpDesk;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.Person.Commands;

    public class UpdatePersonHasAnyAssignAssetConditionCommandHandler : UpdateConditionCommandHandler<UpdatePersonHasAnyAssignAssetConditionCommand>
    {
        public UpdatePersonHasAnyAssignAssetConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdatePersonHasAnyAssignAssetConditionCommand request, CancellationToken cancellationToken)
        {
            // Unlike the create handler, this leaves ConditionType at its default on this object.
            // No parent condition id or parent result is passed either.
            var ruleCondition = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAnyAssignAssetConditionParams()
                {
                    Value = request.Value
                }),
                RuleId = request.RuleId,
            };

            // The Id set above identifies which stored condition the base update targets.
            return await this.Handle(ruleCondition, cancellationToken);
        }
    }
}
