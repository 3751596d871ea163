/*
 * Builds a condition on the issue author's manager. The chosen person ids are serialized as the
 * right operand under a fixed left label, and the entity goes to the base Handle overload with the
 * parent condition id and parent result.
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
    public class CreateIssueAuthorManagerRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAuthorManagerRuleConditionCommand>
    {
        public CreateIssueAuthorManagerRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAuthorManagerRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is always "AuthorManager". The operator comes from the request
            // without being checked.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "AuthorManager",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorManagerConditionParams()
                {
                    PersonIds = request.PersonIds
                }),
                RuleId = request.RuleId,
                ConditionType = 46
            };

            // The base overload's result is returned unchanged.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
