/*
 * Narrows the shared CRUD client base to the person absence type route and adds one list call.
 * That call sends a query object built with its defaults as query-string parameters and reads the
 * reply as a list of list-shaped items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.PersonAbsenceType;
using Pelbefen.Web.DTO.Core.PersonAbsenceType.Queries;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Queries;

namespace Pelbefen.Web.ApiClient;

public class PersonAbsenceTypeClient : NewBaseClient<PersonAbsenceTypeDto, CreatePersonAbsenceTypeCommand, UpdatePersonAbsenceTypeCommand, GetPersonAbsenceTypesListQuery>
{
    public PersonAbsenceTypeClient(WebApiClient apiClient) : base(apiClient, "api/core/personAbsenceTypes")
    {
    }

    /// <summary>
    /// Used in place of the inherited list call when the lighter list DTO is wanted rather than
    /// full PersonAbsenceTypeDto objects.
    /// </summary>
    public async Task<List<PersonAbsenceTypeListDto>> GetAllForListAsync()
    {
        GetPersonAbsenceTypesListInLineListQuery request = new();
        // Flurl turns the request object's properties into query parameters, so a
        // default-constructed object still decides which parameters are sent.
        string requestUri = ((_routeUri + "/GetAllForList").SetQueryParams(request)).ToString();
        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // synchronization context.
        return await _client.GetAsync<List<PersonAbsenceTypeListDto>>(requestUri).ConfigureAwait(false);
    }
}
