/*
 * Updates an asset type condition by rebuilding only its name, operator and selected asset type
 * ids, then handing it to UpdateConditionCommandHandler.Handle.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        UpdateCITypeConditionCommandHandler: UpdateConditionCommandHandler<UpdateAssetTypeConditionCommand>

    {
        public UpdateCITypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateAssetTypeConditionCommand request,
            CancellationToken cancellationToken)
        {
            // No left operand is set, and the base skips null, so the stored left operand is kept.
            // The ids become a JSON object under AssetTypeIds. LeftOperandAttributeId stays null
            // and is copied as null.
            var useCaseResult = new RuleConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams
                {
                    AssetTypeIds = request.AssetTypeIds
                })
            };

            return await Handle(useCaseResult, cancellationToken);

        }
    }
}
