/*
 * Reads directory data from Microsoft Graph: a user's manager, all users, all administrative units
 * and the user members of one unit. Each method builds a fresh Graph client from the inherited
 * credentials. The list methods then follow OdataNextLink page by page, appending each page to the
 * first page's list until no link remains or a page comes back without a value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Pelbefen.Shared.Credentials;

namespace Pelbefen.ExternalCommunication.MicrosoftGraph
{
    public class MicrosoftGraphDirectoryService : MicrosoftGraphService
    {
        public MicrosoftGraphDirectoryService(MicrosoftOAuthCredentialData credentials) : base(credentials) { }

        public async Task<User> GetManager(string userId)
        {
            var graphClient = await GetGraphClientAsync();
            try
            {
                return await graphClient.Users[userId].Manager.GetAsync() as User;
            }
            catch (ODataError odataError)
            {
                // A user with no manager makes Graph answer with this error code, which becomes a
                // null result; every other OData error is rethrown unchanged.
                if (odataError.Error?.Code == "Request_ResourceNotFound")
                {
                    return null;
                }
                throw;
            }
        }
        public async Task<List<User>> GetUsers()
        {
            var graphClient = await GetGraphClientAsync();
            var response = await graphClient.Users.GetAsync();
            // Null means the first page had no value; a later page without a value only stops
            // paging, so the caller gets the users gathered so far.
            if (response?.Value == null)
                return null;
            var users = response.Value;
            while (response.OdataNextLink is not null)
            {
                response = await graphClient.Users.WithUrl(response.OdataNextLink).GetAsync();
                if (response?.Value == null)
                    break;
                users.AddRange(response.Value);
            }
            return users;
        }
        public async Task<List<AdministrativeUnit>> GetAdministrativeUnits()
        {
            var graphClient = await GetGraphClientAsync();
            var response = await graphClient.Directory.AdministrativeUnits.GetAsync();
            if (response?.Value == null)
                return null;

            var aus = response.Value;
            while (response.OdataNextLink is not null)
            {
                response = await graphClient.Directory.AdministrativeUnits.WithUrl(response.OdataNextLink).GetAsync();
                if (response?.Value == null)
                    break;

                aus.AddRange(response.Value);
            }

            return aus;
        }

        public async Task<List<User>> GetMembersAsync(string auId)
        {
            var graphClient = await GetGraphClientAsync();
            var response = await graphClient.Directory.AdministrativeUnits[auId].Members.GetAsync();
            // Only User objects are kept and other directory objects in the unit are dropped, so a
            // page of 5 members that includes 2 non-user objects adds 3 users.
            var members = response?.Value?.OfType<User>().ToList();
            // Unlike the other list methods, a missing first page gives an empty list rather than
            // null.
            if (members == null)
                return [];
            while (response.OdataNextLink is not null)
            {
                response = await graphClient.Directory.AdministrativeUnits[auId].Members.WithUrl(response.OdataNextLink).GetAsync();
                if (response?.Value == null)
                    break;
                members.AddRange(response.Value?.OfType<User>() ?? []);
            }

            return members;

        }
    }
}
