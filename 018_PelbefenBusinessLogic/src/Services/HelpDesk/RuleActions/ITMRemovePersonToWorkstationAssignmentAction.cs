/*
 * Builds a relation payload that marks a person-to-workstation link as deleted.
 * ContextOfAssignmentPersonToAsset chooses whether the person comes from the ManagedBy or the
 * UsedBy attribute. The remover is taken from asset history.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class ITMRemovePersonToWorkstationAssignmentAction : ITMBaseAction
{
    public ITMRemovePersonToWorkstationAssignmentAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }

    public override async Task<string?> GetRequestBody()
    {
        ResourceRelationAddOrUpdateParams p = new ResourceRelationAddOrUpdateParams();
        p.Type = 1;
        // Only 0 selects ManagedBy, and every other value falls through to UsedBy. The master is
        // the previous (old) holder, because the current value has already been cleared.
        if(_params.ContextOfAssignmentPersonToAsset == 0)
        {
            p.MasterId = (await context.AssetRepository.GetLastOldManagedByIdByAssetId(subjectId)).ToString() ?? "";
            // RemovedBy is whoever made the latest history change to this attribute that left its
            // new value empty.
            p.RemovedBy = await (context.AssetHistoryRepository.GetLastModifiedAttributeWithEmptyNewValueModifiedBy(SystemAttributeCode.AssetManagedBy, subjectId));
        }
        else
        {
            p.MasterId = (await context.AssetRepository.GetLastOldUsedByIdByAssetId(subjectId)).ToString() ?? "";
            p.RemovedBy = await (context.AssetHistoryRepository.GetLastModifiedAttributeWithEmptyNewValueModifiedBy(SystemAttributeCode.AssetUsedBy, subjectId));
        }
        p.SlaveId = (await context.AssetRepository.GetAgentAssetIdByAssetId(subjectId)).ToString() ?? "";
        // Deleted is what makes this body a removal rather than the create or update sent by the
        // matching update action.
        p.Deleted = true;
        return JsonConvert.SerializeObject(new List<ResourceRelationAddOrUpdateParams> { p });
    }
}
