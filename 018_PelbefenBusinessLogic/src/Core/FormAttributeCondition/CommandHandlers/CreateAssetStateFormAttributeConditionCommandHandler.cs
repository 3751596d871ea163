/*
 * Creates a form attribute condition that tests an asset's state. Handle builds the condition
 * entity with the asset-state condition type and the fixed left operand "AssetState.Id". It adds
 * the requested operator and the chosen state ids serialized to JSON as the right operand. It then
 * passes the entity to the overload inherited from the base create handler.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using WebDomain = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    public class CreateAssetStateFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateAssetStateFormAttributeConditionCommand>
    {
        public CreateAssetStateFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        { }

        public override async Task<ICommandResult> Handle(CreateAssetStateFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            var fac = new WebDomain()
            {
                Name = request.Name,
                ConditionType = (int?)Pelbefen.Shared.FormAttributeConditionType.AssetState,
                LeftOperandValue = "AssetState.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new AssetStateConditionParams() { AssetStateIds = request.AssetStateIds }),
                FormAttributeId = request.FormAttributeId
            };

            // The argument is the domain entity rather than the command, so this call resolves to
            // the base entity overload and not to this method.
            return await Handle(fac, cancellationToken);
        }
    }
}
