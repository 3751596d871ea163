/*
 * Creates a rule condition on issue author parameters. It differs from the sibling handlers in one
 * way: the left operand is not a constant but the request's FieldName, so the caller picks which
 * field is compared. The Values list is serialized into the right operand.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class CreateIssueAuthorParamsRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueAuthorParamsRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateIssueAuthorParamsRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // Because LeftOperandValue comes from request.FieldName, whatever text the command holds
        // there is stored verbatim. The condition type stays IssueAuthorParams whatever field is
        // chosen.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorParamsConditionParams()
            {
                Values = request.Values
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorParams
        };

        // The parent condition ID and parent result are forwarded with the entity to the base
        // overload.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
