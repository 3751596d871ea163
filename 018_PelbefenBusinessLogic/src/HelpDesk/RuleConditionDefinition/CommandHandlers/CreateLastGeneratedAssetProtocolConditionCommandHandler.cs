/*
 * Builds a rule condition entity for the last generated asset protocol from a
 * CreateLastGeneratedAssetProtocolConditionCommand. The command's protocol type strings are
 * converted to the ProtocolType enum and serialized, together with two relation flags, as the JSON
 * right operand. The entity then goes to the inherited Handle overload with the parent condition
 * id and parent result.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateLastGeneratedAssetProtocolConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateLastGeneratedAssetProtocolConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateLastGeneratedAssetProtocolConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is the bare identifier LastGeneratedAssetProtocolType from nameof.
            // The operator is taken from the command as sent.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = nameof(RuleConditionConstants.LeftOperands.LastGeneratedAssetProtocolType),
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new LastGeneratedAssetProtocolConditionParams()
                    {
                        SelectedProtocolTypes = request.ProtocolTypes.Select(x => { Enum.TryParse(x, out ProtocolType protocolType); return protocolType; }).ToList(),
                        IsTransferProtocolRelatedToUsedBy = request.IsTransferProtocolRelatedToUsedBy,
                        IsTransferProtocolRelatedToOldUsedBy = request.IsTransferProtocolRelatedToOldUsedBy
                    }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.LastGeneratedAssetProtocol
                };

            // The parent linkage is forwarded, and the base overload's result is returned.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
