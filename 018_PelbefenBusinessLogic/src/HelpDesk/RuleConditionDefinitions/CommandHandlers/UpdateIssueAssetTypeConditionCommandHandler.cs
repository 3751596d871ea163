/*
 * Turns an UpdateIssueAssetTypeConditionCommand into a RuleConditionDefinition and forwards it to
 * the inherited entity-based Handle overload, returning its result unchanged. The request's
 * FieldName is the left operand. The selected AssetTypeIds travel as serialized
 * IssueAssetTypeConditionParams in the right operand.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueAssetTypeConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAssetTypeConditionCommand>
    {

        public UpdateIssueAssetTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueAssetTypeConditionCommand request, CancellationToken cancellationToken)
        {
            // RuleId is not taken from the request. Readers of RightOperandValue must deserialize
            // IssueAssetTypeConditionParams to recover the id list.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssetTypeConditionParams() { AssetTypeIds = request.AssetTypeIds })
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
