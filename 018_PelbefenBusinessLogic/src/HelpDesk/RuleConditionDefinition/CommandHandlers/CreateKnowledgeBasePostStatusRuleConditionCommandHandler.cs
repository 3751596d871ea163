/*
 * Maps a CreateKnowledgeBasePostStatusRuleConditionCommand onto a rule condition entity with the
 * literal left operand PostStatus.Id. The right operand is the command's status id list serialized
 * as JSON. The entity is handed, with the parent condition id and parent result, to the inherited
 * Handle overload.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateKnowledgeBasePostStatusRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateKnowledgeBasePostStatusRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateKnowledgeBasePostStatusRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The operator is copied from the command. Only the status ids reach the JSON, wrapped
            // in KnowledgeBasePostStatusConditionParams.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = "PostStatus.Id",
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new KnowledgeBasePostStatusConditionParams() { StatusIds = request.StatusIds }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostStatus,
                };

            // Returns the base overload's result without further processing.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
