/*
 * Builds the JSON request body that describes a person. It loads the person by subjectId, then
 * that person's first user login, first contact record, optional domain controller, and first
 * organizational and location structure ids. It combines these into one ResourceAddOrUpdateParams
 * with Type 1 and serializes it inside a list. All queries run one after another without change
 * tracking. The person record is required; the login, contact and domain controller may be
 * missing.
 */
using System.Text.Json;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Users;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities.DataSources;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class ITMAddOrUpdatePersonAction : ITMBaseAction
{
    // constructor
    public ITMAddOrUpdatePersonAction(Guid subjectId, ITMActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }

    public async override Task<string> GetRequestBody()
    {
        var personRes = await context.PersonDAORepository.GetAsNoTrackingAsync(subjectId);
        var person = personRes.Data.FirstOrDefault();

        // Only the first login returned is used, so if there are several, the repository's
        // ordering decides which one is sent.
        var userLoginRes = await context.UserLoginRepository.GetUserLoginsByPersonIdAsNoTracking(person.Id);
        var userLogin = userLoginRes.FirstOrDefault();

        // The first contact supplies the email, phone and address fields. With no contact, all of
        // those fields are serialized as null.
        var contactRes = await context.ContactRepository.GetAllForPersonAsNoTrackingAsync(person.Id);
        var contact = contactRes.Data.FirstOrDefault();
    
        DomainController? domain = null;
        // The domain controller is looked up only when the person references one; otherwise its
        // name and address stay null.
        if (person.DomainControllerId != null)
        domain = await context.DomainControllerRepository.GetAsyncAsNoTracking((Guid)person.DomainControllerId);

        // Both ids are taken as the person's first structure of each kind and are sent as strings
        // in OUId and LUId.
        var orgUnitId = await context.PersonDAORepository.GetFirstOrganizationalStructureId(person.Id);
        var locUnitId = await context.PersonDAORepository.GetFirstLocationStructureId(person.Id);


        // Disabled is true if the person is disabled or the first login is disabled. For example,
        // an enabled person with a disabled login gives true. With no login, only person.Disabled
        // counts. UserAddressPlace repeats AddressCity.
        ResourceAddOrUpdateParams resource = new ResourceAddOrUpdateParams
        {
            Type = 1,
            OUId = orgUnitId.ToString() ?? "",
            LUId = locUnitId.ToString() ?? "",
            LdapPath = person.DirectoryServiceDn,
            GUID = person.DirectoryServiceObjectId,
            Name = person.FullName,
            UserFirstName = person.FirstName,
		    UserLastName = person.LastName,
            Disabled = person.Disabled || (userLogin?.Disabled == true),
            UserLogin = userLogin?.Username,

            UserEmail = contact?.EmailAddress,
            UserMobilePhone = contact?.MobilePhone,
            UserAddressCity = contact?.AddressCity,
            UserAddressPostCode = contact?.AddressZipCode,
            UserAddressStreet = contact?.AddressStreet,
            UserAddressPlace = contact?.AddressCity,
            TelephoneNo = contact?.StationaryPhone,

		    DomainControllerName = domain?.Name,
            DomainControllerAddress = domain?.DomainControllerAddress,
            PelbefenId = subjectId.ToString() ?? ""
        };


        return Newtonsoft.Json.JsonConvert.SerializeObject( new List<ResourceAddOrUpdateParams>{ resource });
    }
}
