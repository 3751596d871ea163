/*
 * Creates a rule condition that checks whether a person has any opened issue. Name, field,
 * operator and rule id are copied from the request. The Value is serialized to JSON in
 * RightOperandValue. The base create handler's Handle persists the definition beneath the given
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
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.Person.Commands;

    public class CreatePersonHasAnyOpenedIssueConditionCommandHandler : CreateConditionCommandHandler<CreatePersonHasAnyOpenedIssueConditionCommand>
    {
        public CreatePersonHasAnyOpenedIssueConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreatePersonHasAnyOpenedIssueConditionCommand request, CancellationToken cancellationToken)
        {
            // The JSON holds a PersonHasAnyOpenedIssueConditionParams. ConditionType is the int of
            // PersonHasAnyOpenedIssue, so the stored type and the serialized params type match.
            var ruleCondition = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAnyOpenedIssueConditionParams()
                {
                    Value = request.Value
                }),
                RuleId = request.RuleId,
                ConditionType = (int)RuleConditionType.PersonHasAnyOpenedIssue
            };

            // The parent condition id and parent result go to the base Handle, not onto the
            // definition object.
            return await this.Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
