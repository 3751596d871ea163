/*
 * Updates an asset text-field rule condition. The command's Id, name and operator are copied onto
 * a new RuleConditionDefinition, and the searched phrase is serialized to JSON as the right
 * operand. The entity is then passed to the inherited update handler.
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
    public class UpdateAssetManagmentConditionCommandHandler : UpdateConditionCommandHandler<UpdateAssetManagmentTextFieldConditionCommand>
    {
        #region Constructors

        public UpdateAssetManagmentConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(UpdateAssetManagmentTextFieldConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // LeftOperandValue, RuleId and ConditionType are not set here, so those properties
            // stay at their defaults on this object. Only the phrase lives in the right operand.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new AssetTextFieldConditionParams()
                    { SearchedPhrase = request.SearchedPhrase }),
            };

            // The inherited update handler's result is returned as is.
            return await Handle(entity, cancellationToken);
        }

        #endregion Methods
    }
}
