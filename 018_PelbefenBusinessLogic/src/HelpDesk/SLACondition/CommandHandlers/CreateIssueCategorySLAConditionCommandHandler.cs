/*
 * Builds an issue-category SLA condition from its command and passes it to the inherited Handle
 * overload that takes an entity, returning that call's result. The left operand is the fixed path
 * "IssueCategory.Id". The chosen category ids are serialized as JSON into the right operand. The
 * condition type is the IssueCategory enum value stored as an int.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueCategorySLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueCategorySLAConditionCommand>
    {
        public CreateIssueCategorySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Name, action type, operator and SLA definition id are copied from the request unchanged.
        /// Only the category ids are wrapped in the params object before serialization.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueCategorySLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = "IssueCategory.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams
                {
                    IssueCategoryIds = request.IssueCategoryIds,
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueCategory
            };

            // The inherited overload receives the fully built entity together with the caller's
            // cancellation token.
            return await Handle(condition, cancellationToken);
        }
    }
}
