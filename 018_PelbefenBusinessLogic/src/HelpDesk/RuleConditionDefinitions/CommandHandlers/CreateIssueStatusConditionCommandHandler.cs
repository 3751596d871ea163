/*
 * Creates an issue status condition. The left operand is the constant "IssueStatus.Id" rather than
 * a field from the command, and the selected status IDs are serialized to JSON as the right
 * operand. The type is fixed to IssueStatus. The built definition is handed, with the parent
 * condition ID and parent result, to the inherited Handle overload, whose result is returned.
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
    public class CreateIssueStatusConditionCommandHandler : CreateConditionCommandHandler<CreateIssueStatusRuleConditionCommand>
    {
        public CreateIssueStatusConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueStatusRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Because the left operand is a literal, the command carries no field name. Editing
            // this string changes what every new status condition stores. A null IssueStatusIds is
            // serialized as JSON null.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "IssueStatus.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams
                {
                    IssueStatusIds = request.IssueStatusIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
