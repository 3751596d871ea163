/*
 * Creates a rule condition that compares the type of an issue's last comment against a list of
 * comment type IDs. The IDs are serialized in IssueLastCommentTypeConditionParams as the right
 * operand. The left operand is the fixed path "IssueLastComment.CommentTypeId". The inherited
 * overload handles the assembled entity.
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

public class CreateIssueLastCommentTypeRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueLastCommentTypeRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateIssueLastCommentTypeRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // The condition type is the IssueLastCommentType enum member stored as int. Name, operator
        // and rule ID are copied from the request unchanged.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueLastComment.CommentTypeId",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentTypeConditionParams()
            {
	            IssueCommentTypeIds = request.IssueCommentTypeIds
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentType
        };

	    // The parent condition ID and parent result go to the base overload alongside the entity.
	    return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
		    cancellationToken);
    }
}
