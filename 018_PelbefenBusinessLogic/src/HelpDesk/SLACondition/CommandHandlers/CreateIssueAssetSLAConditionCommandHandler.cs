/*
 * Builds an asset SLA condition from its command and passes it to the inherited Handle overload
 * that takes an entity, returning that call's result. The left operand is whatever field name the
 * request supplies, not a fixed path. The selected asset ids are stored as JSON in the right
 * operand, and the condition type is the Asset enum value stored as an int.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueAssetSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueAssetSLAConditionCommand>
    {
        public CreateIssueAssetSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The operator is copied from the request without checks. Only AssetIds goes into the
        /// params object, so the stored JSON holds that single list.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueAssetSLAConditionCommand request, CancellationToken cancellationToken)
        {
            Pelbefen.Domain.Entities.HelpDesk.SLACondition condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssetConditionParams
                {
                    AssetIds = request.AssetIds
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.Asset,
            };

            // The entity is fully built before this call, so the inherited overload gets a
            // complete condition and the same cancellation token.
            return await Handle(condition, cancellationToken);
        }
    }
}
