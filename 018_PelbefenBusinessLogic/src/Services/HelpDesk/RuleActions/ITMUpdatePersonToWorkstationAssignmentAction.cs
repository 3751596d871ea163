/*
 * Builds the create or update payload for a person-to-workstation relation. The person is the
 * asset's current ManagedBy or UsedBy holder, chosen by ContextOfAssignmentPersonToAsset. The
 * creator is taken from asset history.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class ITMUpdatePersonToWorkstationAssignmentAction : ITMBaseAction
{
    public ITMUpdatePersonToWorkstationAssignmentAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }

    public override async Task<string?> GetRequestBody()
    {
        ResourceRelationAddOrUpdateParams p = new ResourceRelationAddOrUpdateParams();
        p.Type = 1;
        // Only 0 means ManagedBy. Any other value uses UsedBy, which mirrors the branch in the
        // removal action.
        if(_params.ContextOfAssignmentPersonToAsset == 0)
        {
            p.MasterId = (await context.AssetRepository.GetManagedByIdByAssetId(subjectId)).ToString() ?? "";
            // CreatedBy is the author of the latest history change to this attribute whose new
            // value was not empty, meaning the change that set the current holder.
            p.CreatedBy = await (context.AssetHistoryRepository.GetLastModifiedAttributeWithNotEmptyNewValueModifiedBy(SystemAttributeCode.AssetManagedBy, subjectId));

        }
        else
        {
            p.MasterId = (await context.AssetRepository.GetUsedByIdByAssetId(subjectId)).ToString() ?? "";
            p.CreatedBy = await (context.AssetHistoryRepository.GetLastModifiedAttributeWithNotEmptyNewValueModifiedBy(SystemAttributeCode.AssetUsedBy, subjectId));
        }
        // Deleted is left untouched, which sets this body apart from the removal action.
        p.SlaveId = (await context.AssetRepository.GetAgentAssetIdByAssetId(subjectId)).ToString() ?? "";

        return JsonConvert.SerializeObject(new List<ResourceRelationAddOrUpdateParams> { p });
    }
}
