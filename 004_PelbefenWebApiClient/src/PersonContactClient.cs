/*
 * Wraps the person-contact endpoints under api/core/personcontacts. Reads come from the inherited
 * read client. Create, assign and remove build routes on the shared base route and send them
 * through the WebApiClient passed in.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.PersonContact.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class PersonContactClient : NewBaseReadClient<ContactDto, BaseQuery>
    {
        public PersonContactClient(WebApiClient client) : base(client, "api/core/personcontacts")
        {

        }

        //Creates a new contact for a person.
        public Task<ApiResponse<ContactDto>> CreateAsync(CreatePersonContactCommand o)
        {
            return _client.PostAsync<ContactDto>($"{_routeUri}", o);
        }

        //Assign a contact to a Person
        public Task<ApiResponse<ContactDto>> AssignAsync(AssignContactToPersonCommand o)
        {
            return _client.PostAsync<ContactDto>($"{_routeUri}/assign", o);
        }

        /// <summary>
        /// Returns only the status code of the delete, so the caller decides what counts as
        /// success. Both ids go into the path, person before contact.
        /// </summary>
        public async Task<HttpStatusCode> RemoveAsync(Guid personId, Guid contactId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/{personId}/{contactId}");
            return response.StatusCode;
        }
    }
}
