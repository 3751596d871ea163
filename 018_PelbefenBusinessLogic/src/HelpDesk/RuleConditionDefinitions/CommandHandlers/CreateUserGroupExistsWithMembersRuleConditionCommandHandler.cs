/*
 * Builds a new rule condition of type UserGroupExistsWithMembers from a command. It passes the
 * condition, with the parent condition id and parent result, to the inherited Handle overload and
 * returns its result.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        CreateUserGroupExistsWithMembersRuleConditionCommandHandler : CreateConditionCommandHandler<CreateUserGroupExistsWithMembersRuleConditionCommand>
    {
        public CreateUserGroupExistsWithMembersRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateUserGroupExistsWithMembersRuleConditionCommand request,
            CancellationToken cancellationToken)
        {
            // Unlike the dotted path strings in the other create handlers, the left operand here
            // is the bare name UserGroupExistsWithMembers. The right operand is a JSON object
            // whose single field SearchedPhrase carries the request phrase exactly as given, and
            // ConditionType stores the enum member as an int.
            var ruleConditionDefinition = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "UserGroupExistsWithMembers",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new UserGroupExistsWithMembersConditionParams()
                {
                    SearchedPhrase = request.SearchedPhrase
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserGroupExistsWithMembers
            };

            return await Handle(ruleConditionDefinition, request.ParentConditionId,request.ParentConditionResult, cancellationToken);
        }
    }
}
