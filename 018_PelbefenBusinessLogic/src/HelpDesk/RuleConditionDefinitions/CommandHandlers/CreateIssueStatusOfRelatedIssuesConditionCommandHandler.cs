/*
 * Creates a condition on the statuses of an issue's related issues. The left operand is the
 * constant "IssueStatusOfRelatedIssues.Id", and the chosen status IDs are serialized to JSON as
 * the right operand. The type is fixed to IssueStatusOfRelatedIssues. The built definition, the
 * parent condition ID and the parent result are passed to the inherited Handle overload, whose
 * result this handler returns.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueStatusOfRelatedIssuesConditionCommandHandler : CreateConditionCommandHandler<CreateIssueStatusOfRelatedIssuesRuleConditionCommand>
    {
        public CreateIssueStatusOfRelatedIssuesConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueStatusOfRelatedIssuesRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // With a literal left operand, the command's fields decide only the name, operator,
            // status IDs, rule and parent link. An empty or null ID list is serialized and stored
            // as given.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "IssueStatusOfRelatedIssues.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueStatusOfRelatedIssuesConditionParams
                {
                    IssueStatusIds = request.IssueStatusIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatusOfRelatedIssues
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
