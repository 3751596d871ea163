/*
 * Creates a RuleConditionDefinition from an UpdateIssueAssigneeGroupConditionCommand and hands it
 * to the inherited entity-based Handle overload, returning that result. No left operand is set.
 * Both the group id list and the IsNotAssigned flag are packed into one JSON right operand.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueAssigneeGroupConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAssigneeGroupConditionCommand>
    {

        public UpdateIssueAssigneeGroupConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueAssigneeGroupConditionCommand request, CancellationToken cancellationToken)
        {
            // UserAssigneeGroupIds and IsNotAssigned are serialized together in
            // IssueAssigneeGroupConditionParams, so changing either one rewrites the whole
            // RightOperandValue string.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams() { UserAssigneeGroupIds = request.UserAssigneeGroupIds, IsNotAssigned = request.IsNotAssigned })
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
