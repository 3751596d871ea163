/*
 * Updates an asset bit-attribute rule condition. It builds a RuleConditionDefinition carrying the
 * existing Id, the new name, field name and operator, and the requested Value wrapped in JSON,
 * then hands it to the inherited update handler.
 */
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    internal class UpdateAssetBitAttributeRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateAssetBitAttributeRuleConditionCommand>
    {
        #region Constructors

        public UpdateAssetBitAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(UpdateAssetBitAttributeRuleConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // Only Id, Name, both operands and Operator are set. RuleId and ConditionType keep
            // their default values on this object.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new AssetBitAttributeConditionParams()
                    { Value = request.Value }),
            };

            // The update overload takes no parent condition details, unlike the create handlers,
            // and its result is returned directly.
            return await Handle(entity, cancellationToken);
        }

        #endregion Methods
    }
}
