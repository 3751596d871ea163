/*
 * Creates an issue urgency condition. The left operand is the constant "IssueUrgency.Id", the
 * chosen urgency IDs are serialized to JSON as the right operand, and the type is fixed to
 * IssueUrgency. The built definition, with the parent condition ID and parent result, is passed to
 * the inherited Handle overload, whose result is returned.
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
    public class CreateIssueUrgencyConditionCommandHandler : CreateConditionCommandHandler<CreateIssueUrgencyRuleConditionCommand>
    {
        public CreateIssueUrgencyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueUrgencyRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // No validation happens here. An empty or null urgency ID list is serialized and
            // stored as given, and since the left operand is a literal, no field name is read from
            // the command.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "IssueUrgency.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueUrgencyConditionParams
                {
                    IssueUrgencyIds = request.IssueUrgencyIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueUrgency
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
