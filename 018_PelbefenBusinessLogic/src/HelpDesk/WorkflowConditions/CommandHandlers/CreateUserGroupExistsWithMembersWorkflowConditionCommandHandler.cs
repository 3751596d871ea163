/*
 * Creates a UserGroupExistsWithMembers condition from its command. Handle carries the command's
 * name, operator, workflow, kind and result settings into a new WorkflowCondition. It wraps
 * SearchedPhrase in UserGroupExistsWithMembersConditionParams and serializes that into
 * RightOperandValue. The base Handle then saves the entity and returns its Id.
 */
using AutoMapper;
using AutoMapper.Configuration.Annotations;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateUserGroupExistsWithMembersWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateUserGroupExistsWithMembersWorkflowConditionCommand>
    {
        public CreateUserGroupExistsWithMembersWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateUserGroupExistsWithMembersWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // Unlike the id-list conditions, the right operand here holds a single searched phrase
            // rather than a list. The left operand is the bare text UserGroupExistsWithMembers
            // instead of a dotted property path.
            var condition = new WorkflowCondition()
            {
                Name = request.Name,
                LeftOperandValue = "UserGroupExistsWithMembers",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new UserGroupExistsWithMembersConditionParams() { SearchedPhrase = request.SearchedPhrase }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserGroupExistsWithMembers,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            // The base Handle assigns the Id and DralaDexId, then adds and commits the
            // condition.
            return await Handle(condition, request, cancellationToken);
        }
    }
}
