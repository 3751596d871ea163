/*
 * Builds the JSON request body for adding or updating a workstation resource. It reads each field
 * from the asset repository, keyed by the subject asset id, and sends them as a single-element
 * array.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class ITMAddOrUpdateWorkstationAction : ITMBaseAction
{
    public ITMAddOrUpdateWorkstationAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }

    public override async Task<string?> GetRequestBody()
    {
        ResourceAddOrUpdateParams p = new ResourceAddOrUpdateParams();
        p.Type = 2;
        // Guids are converted to strings, and string lookups fall back to "" so these fields are
        // not left null in the payload.
        p.OUId = (await context.AssetRepository.GetOrganizationalStructureIdByAssetId(subjectId)).ToString() ?? "";
        p.LUId = (await context.AssetRepository.GetLocationStructureIdByAssetId(subjectId)).ToString() ?? "";
        p.Name = await context.AssetRepository.GetAssetName(subjectId) ?? "";
        p.InventoryNo = await context.AssetRepository.GetAssetInventoryNo(subjectId) ?? "";
        p.Description = await context.AssetRepository.GetAssetDescription(subjectId) ?? "";
        // The domain controller name, domain controller address and agent id have no fallback, so
        // a missing value stays null in the JSON.
        p.DomainControllerName = await context.AssetRepository.GetAssetDomainControllerName(subjectId);
        p.DomainControllerAddress = await context.AssetRepository.GetAssetDomainControllerAddress(subjectId);
        p.AgentId = await context.AssetRepository.GetITMAgentIdByAssetId(subjectId);
        p.PelbefenId = (await context.AssetRepository.GetAgentAssetIdByAssetId(subjectId)).ToString() ?? "";


        // The single object is wrapped in a list, so the body is a JSON array of length one.
        return JsonConvert.SerializeObject(new List<ResourceAddOrUpdateParams> { p });

    }
}
