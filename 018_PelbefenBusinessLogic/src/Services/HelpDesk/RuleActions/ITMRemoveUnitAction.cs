/*
 * Builds a removal request for an organizational or location unit. It tags the unit with a type
 * found by checking which structure repository contains the subject id.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ITMRemoveUnitAction : ITMBaseAction
    {
        public ITMRemoveUnitAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public override async Task<string?> GetRequestBody()
        {
            UnitRemoveActionParams p = new UnitRemoveActionParams();
            p.Deleted = true;
            // Here the subject id is sent as is, not mapped to an agent asset id as in the asset
            // actions.
            p.PelbefenId = subjectId.ToString() ?? "";

            // The organizational check runs first, so an id found in both repositories gets Type
            // 1. If the id is found in neither, Type is never assigned here.
            if (await context.OrganizationalStructuresRepository.ExistsWithIgnoreQueryFilters(subjectId))
            {
                p.Type = 1;
            }
            else if (await context.LocationStructureRepository.ExistsWithIgnoreQueryFilters(subjectId))
            {
                p.Type = 2;
            }


            return JsonConvert.SerializeObject(new List<UnitRemoveActionParams> { p });
        }
    }
}
