/*
 * Updates an asset-state form attribute condition. Handle builds a partial entity that sets only
 * the id, name, operator and the JSON of the selected state ids. It then passes that entity to the
 * overload inherited from the base update handler.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    public class UpdateAssetStateFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateAssetStateFormAttributeConditionCommand>
    {
        public UpdateAssetStateFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        { }

        public override Task<ICommandResult> Handle(UpdateAssetStateFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // ConditionType, LeftOperandValue and FormAttributeId are left unset here, so only the
            // four assigned values come from the request.
            var fac = new Pelbefen.Domain.Entities.Forms.FormAttributeCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new AssetStateConditionParams() { AssetStateIds = request.AssetStateIds })
            };

            return Handle(fac, cancellationToken);
        }
    }
}
