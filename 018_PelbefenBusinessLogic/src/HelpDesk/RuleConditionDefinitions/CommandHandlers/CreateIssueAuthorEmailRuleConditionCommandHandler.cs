/*
 * Builds a condition on the issue author's email address. The listed addresses are serialized as
 * the right operand under a fixed left label, and the entity goes to the base Handle overload with
 * the parent condition id and result.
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
    public class CreateIssueAuthorEmailRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAuthorEmailRuleConditionCommand>
    {
        public CreateIssueAuthorEmailRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAuthorEmailRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is always "AuthorEmail". The request supplies only the name,
            // operator, rule and addresses.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "AuthorEmail",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorEmailConditionParams()
                {
                    AuthorEmails = request.AuthorEmails,
                }),
                RuleId = request.RuleId,
                ConditionType = 39
            };

            // The returned result comes from the base overload.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
