/*
 * Builds the JSON request body for a location-structure subject. It loads the location by
 * subjectId without change tracking and counts the organizations that carry the OurOrganization
 * system type code. It then serializes one UnitAddOrUpdateActionParams with Type 2 inside a list.
 * All other behaviour comes from ITMBaseAction.
 */
using System.Text.Json;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Helpers;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class ITMAddOrUpdateLocUnitAction : ITMBaseAction
{
    // constructor
    public ITMAddOrUpdateLocUnitAction(Guid subjectId, ITMActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }
    public async override Task<string> GetRequestBody()
    {
        var locRes = await context.LocationStructureRepository.GetAsNoTrackingAsync(subjectId);
        var loc = locRes.Data.FirstOrDefault();

        // Only the number of ids matters here: it decides whether FullPath gets a root prefix.
        List<Guid> ourOrgs = await context.OrganizationsRepository.GetOrganizationIdsBySystemTypeCode(OrganizationTypeCode.OurOrganization);

        // With two or more own organizations, a FullPathName of "A \ B" becomes "ITM Root \ A \
        // B". With one or none it is sent as is. The ?? "" guards only that second branch, so a
        // null FullPathName in the prefixed branch gives "ITM Root \ ".
        UnitAddOrUpdateActionParams unit = new UnitAddOrUpdateActionParams
        {
            Type = 2,
            FullPath = ourOrgs.Count > 1 ? $"ITM Root \\ {loc.FullPathName}" : loc.FullPathName ?? "",
            PelbefenId = subjectId.ToString() ?? ""
        };
        
        // The unit is wrapped in a list, so the body is always a JSON array with exactly one
        // element.
        return Newtonsoft.Json.JsonConvert.SerializeObject( new List<UnitAddOrUpdateActionParams>{ unit });
    }
}
