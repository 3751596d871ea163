/*
 * Updates an existing rule condition that checks whether a person has any opened issue. The
 * request's Id and fields are copied onto a RuleConditionDefinition, with the Value serialized as
 * JSON in RightOperandValue. Saving is left to the base update handler's Handle.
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

    public class UpdatePersonHasAnyOpenedIssueConditionCommandHandler : UpdateConditionCommandHandler<UpdatePersonHasAnyOpenedIssueConditionCommand>
    {
        public UpdatePersonHasAnyOpenedIssueConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdatePersonHasAnyOpenedIssueConditionCommand request, CancellationToken cancellationToken)
        {
            // ConditionType is not assigned here, unlike in the create handler, so it keeps its
            // default on this object. The parent condition fields are not carried either.
            var ruleCondition = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAnyOpenedIssueConditionParams()
                {
                    Value = request.Value
                }),
                RuleId = request.RuleId,
            };

            // The Id on the definition selects the stored condition that the base update works on.
            return await this.Handle(ruleCondition, cancellationToken);
        }
    }
}
