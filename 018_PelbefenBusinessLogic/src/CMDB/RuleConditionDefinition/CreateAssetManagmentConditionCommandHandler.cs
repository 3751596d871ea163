/*
 * Creates an asset-management text-field rule condition. The condition type is chosen from the
 * request's field name, and the searched phrase is stored as JSON in the right operand. Handle
 * tests the field name for the AssetName, AssetModel and AssetVendor enum names in that order and
 * takes the first one found inside it. If none is found, the type is left null. The built entity
 * then goes to the base Handle overload together with the parent condition id and result.
 */
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;
using System.Threading.Tasks;
using System.Threading;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
        public class CreateAssetManagmentConditionCommandHandler : CreateConditionCommandHandler<CreateAssetManagmentTextFieldConditionCommand>
        {

            public CreateAssetManagmentConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
            {

            }

            public override async Task<ICommandResult> Handle(CreateAssetManagmentTextFieldConditionCommand request, CancellationToken cancellationToken)
            {
                // Stays null when the field name contains none of the three enum names, so the
                // entity carries no condition type.
                Pelbefen.Shared.Helpdesk.RuleConditionType? t = null;

                // Matching is by case-sensitive substring, so a field name such as
                // "AssetNameExtended" selects AssetName. Because the first hit wins, the order of
                // these checks decides the result when a name holds more than one enum name. A
                // null FieldName throws here.
                if (request.FieldName.Contains(Pelbefen.Shared.Helpdesk.RuleConditionType.AssetName.ToString() ?? ""))
                {
                    t = Pelbefen.Shared.Helpdesk.RuleConditionType.AssetName;
                }
                else if (request.FieldName.Contains(Pelbefen.Shared.Helpdesk.RuleConditionType.AssetModel.ToString() ?? ""))
                {
                    t = Pelbefen.Shared.Helpdesk.RuleConditionType.AssetModel;
                }
                else if (request.FieldName.Contains(Pelbefen.Shared.Helpdesk.RuleConditionType.AssetVendor.ToString() ?? ""))
                {
                    t = Pelbefen.Shared.Helpdesk.RuleConditionType.AssetVendor;
                }

                // The cast to a nullable int lets the no-match case stay null instead of becoming
                // zero.
                Domain.Entities.HelpDesk.RuleConditionDefinition newCond = new Domain.Entities.HelpDesk.RuleConditionDefinition
                {
                    Name = request.Name,
                    LeftOperandValue = request.FieldName,
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new AssetTextFieldConditionParams { SearchedPhrase = request.SearchedPhrase }),
                    RuleId = request.RuleId,
                    ConditionType = (int?)t,
                };

                return await Handle(newCond, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
            }
        }
    
}
