/*
 * Builds the JSON request body for an organizational-structure subject. It loads the unit by
 * subjectId without change tracking and applies the same "ITM Root" prefix rule as the location
 * action when more than one own organization exists. It copies the unit's directory-service DN and
 * object id. It asks the repository separately for the domain controller name and address, and
 * serializes one UnitAddOrUpdateActionParams with Type 1 in a list.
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

public class ITMAddOrUpdateOuAction : ITMBaseAction
{
    // constructor
    public ITMAddOrUpdateOuAction(Guid subjectId, ITMActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }
    public async override Task<string> GetRequestBody()
    {
        var ouRes = await context.OrganizationalStructuresRepository.GetAsNoTrackingAsync(subjectId);
        var ou = ouRes.Data.FirstOrDefault();
        
        List<Guid> ourOrgs = await context.OrganizationsRepository.GetOrganizationIdsBySystemTypeCode(OrganizationTypeCode.OurOrganization);

        // Type is 1 here, while the location-unit body uses 2. The path prefix works the same way:
        // with two own organizations, "Sales" becomes "ITM Root \ Sales". The domain controller
        // name and address come from two further awaited repository calls, both keyed by subjectId
        // rather than by ou.
        UnitAddOrUpdateActionParams unit = new UnitAddOrUpdateActionParams
        {
            Type = 1,
            FullPath = ourOrgs.Count > 1 ? $"ITM Root \\ {ou.FullPathName}" : ou.FullPathName ?? "",
            LdapPath = ou.DirectoryServiceDn,
            GUID = ou.DirectoryServiceObjectId,
            DomainControllerName = await context.OrganizationalStructuresRepository.GetDomainControllerName(subjectId),
            DomainControllerAddress = await context.OrganizationalStructuresRepository.GetDomainControllerAddress(subjectId),
            PelbefenId = subjectId.ToString() ?? ""
        };
        
        return Newtonsoft.Json.JsonConvert.SerializeObject( new List<UnitAddOrUpdateActionParams>{ unit });
    }
}
