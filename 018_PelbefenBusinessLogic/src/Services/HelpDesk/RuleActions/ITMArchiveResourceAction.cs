/*
 * Builds the request body for archiving a resource. It looks up the agent asset id linked to the
 * subject asset and sends it as the only field of a one-element JSON array.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ITMArchiveResourceAction : ITMBaseAction
    {
        public ITMArchiveResourceAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public override async Task<string?> GetRequestBody()
        {
            ArchiveResourceParams p = new ArchiveResourceParams();
            // The subject id is an asset id, and what gets sent is the agent asset id mapped from
            // it, not the subject id itself.
            p.PelbefenId = (await context.AssetRepository.GetAgentAssetIdByAssetId(subjectId)).ToString() ?? "";

            return JsonConvert.SerializeObject(new List<ArchiveResourceParams> { p });
        }
    }
}
