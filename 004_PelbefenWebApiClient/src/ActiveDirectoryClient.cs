using AutoMapper;
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Provides methods for retrieving Active Directory object attributes and organizational structure via an HTTP client
    /// and AutoMapper integration.
    /// </summary>
    /// <remarks>It abstracts the details of HTTP communication and response handling, allowing callers to work
    /// with strongly typed DTOs. All methods are asynchronous. The backend service is addressed at
    /// "api/settings/activedirectories".</remarks>
    public class ActiveDirectoryClient(WebApiClient client, IMapper mapper)
    {
        private const string routeUri = $"api/settings/activedirectories";

        public async Task<ApiResponse<DirectoryNodeDto?>> GetOrganizationalStructure(string @base, Guid domainControllerId, bool skipProperties = false, bool skipChildren = false)
        {
            // Sets the timeout on the shared HttpClient while it has not sent a request yet, which
            // also affects every later request made through it.
            try
            {
                client.httpClient.Timeout = TimeSpan.FromMinutes(10);
            }
            catch (InvalidOperationException)
            {
                // The client has already sent a request, so its timeout can no longer change.
            }
            // The base path travels as LDAPPath, and the two flags are always sent because bools
            // are never null.
            var url = $"{routeUri}/GetOrganizationalStructure".SetQueryParams(new
            {
                LDAPPath = @base,
                DomainControllerId = domainControllerId,
                SkipProperties = skipProperties,
                SkipChildren = skipChildren
            }, NullValueHandling.Remove);
            
            return await client.GetAsync<DirectoryNodeDto?>(url);
        }

        public async Task<ApiResponse<DirectoryNodeDto?>> GetDirecoryTreeAsync(string @base, Guid domainControllerId)
        {
            // Sends no skip flags, unlike GetOrganizationalStructure, and keeps the current
            // timeout.
            var url = $"{routeUri}/GetDirectoryTree".SetQueryParams(new
            {
                LDAPPath = @base,
                DomainControllerId = domainControllerId
            }, NullValueHandling.Remove);
            var result = await client.GetAsync<DirectoryNodeDto?>(url);

            return result;
        }

        public async Task<ApiResponse<DirectoryNodeDto?>> GetAsync(string? dn, Guid domainControllerId)
        {
            // dn goes in the "base" parameter the API binds; when null it is left out.
            var url = routeUri.SetQueryParams(new { @base = dn, domainControllerId }, NullValueHandling.Remove);
            var result = await client.GetAsync<DirectoryNodeDto?>(url);
            return result;
        }

        /// <summary>
        /// Asynchronously retrieves all attribute definitions associated with the specified Active Directory class
        /// schema.
        /// </summary>
        /// <param name="domainControllerId">The unique identifier of the domain controller from which to query class attributes.</param>
        /// <param name="schemaClass">The Active Directory schema class whose attribute definitions are to be retrieved.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of attribute definitions
        /// for the specified schema class.</returns>
        public async Task<List<DomainSchemaAttributeDto>> GetActiveDirectoryClassAttributes(Guid domainControllerId, ADSchemaClass schemaClass)
        {
            var queryParams = new GetActiveDirectoryClassAttributesQuery() { DomainControllerId = domainControllerId, SchemaClass = schemaClass };

            // Null members of the query object are left out of the URL.
            var url = $"{routeUri}/GetActiveDirectoryClassAttributes".SetQueryParams(queryParams, NullValueHandling.Remove);
            // Calls the raw HttpClient instead of the wrapper, so the response is turned into a
            // DTO list by ApiResponse.CreateAsync with the mapper.
            var response = await client.httpClient.GetAsync(url);
            // Relies on a cast from the ApiResponse to the list, which leaves failure handling to
            // that conversion.
            return (List<DomainSchemaAttributeDto>)await ApiResponse.CreateAsync<List<DomainSchemaAttributeDto>>(response, mapper);
        }
    }
}
