/*
 * Builds an SLA condition about whether the issue's last comment is an internal entry. It then
 * passes the entity to the inherited Handle overload and returns that call's result. The left
 * operand is the fixed string "IssueLastCommentIsInternalEntry", which is a label rather than a
 * path. The right operand is JSON holding the single value from the request. The operator is taken
 * from the request.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueLastCommentIsInternalEntrySLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueLastCommentIsInternalEntrySLAConditionCommand>
    {
        public CreateIssueLastCommentIsInternalEntrySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Name, action type, operator and SLA definition id are copied from the request unchanged.
        /// No lookup is made, so this handler does no database reads of its own before delegating.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueLastCommentIsInternalEntrySLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = "IssueLastCommentIsInternalEntry",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentIsInternalEntryConditionParams 
                { 
                    Value = request.Value
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueLastCommentIsInternalEntry
            };

            // The entity goes to the inherited overload complete, with the caller's cancellation
            // token.
            return await Handle(condition, cancellationToken);
        }
    }
}
