/*
 * Updates a condition on the statuses of related issues. It serializes the chosen status ids as
 * IssueStatusOfRelatedIssuesConditionParams into the right operand and passes the model to the
 * inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueStatusOfRelatedIssuesConditionCommandHandler(DAOContext context, IMapper mapper) :
    UpdateConditionCommandHandler<UpdateIssueStatusOfRelatedIssuesConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueStatusOfRelatedIssuesConditionCommand request,
        CancellationToken cancellationToken)
    {
        // Only Id, Name, Operator and the status id JSON are set. The left operand, RuleId and
        // LeftOperandAttributeId keep their default values.
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusOfRelatedIssuesConditionParams
            {
                IssueStatusIds = request.IssueStatusIds
            })
        };

        return await Handle(model, cancellationToken);
    }
}
