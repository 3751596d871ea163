/*
 * Client for contacts on api/core/contacts. The With* methods and ExcludeEmptyMails return the
 * same instance so they can be chained. The GetAll* helpers write one filter onto the instance's
 * _queryDto and then call the base list. Nothing here clears those filters, so a reused instance
 * carries earlier filters into later calls. Two methods instead build their own query objects and
 * URIs for dedicated list endpoints.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using Pelbefen.Web.DTO.Core.Contact.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Contact client 
/// </summary>
public class ContactClient : NewBaseClient<ContactDto, CreateContactCommand, UpdateContactCommand, GetContactListQuery>
{
    public ContactClient(WebApiClient client)
        : base(client, "api/core/contacts")
    {
    }
    /// <summary>
    /// Requests both the values and each value's Attribute, so the nested path is loaded along with
    /// its parent.
    /// </summary>
    public ContactClient WithAttributeValues()
    {
        AddWith("AttributeValues");
		AddWith("AttributeValues.Attribute");
        return this;
	}
	public ContactClient WithOrganizations()
	{
		AddWith("Organizations");
		AddWith("ContactRelation");
		return this;
	}
	public async Task<List<ContactDto>> GetAllForPersonAsync(Guid personId)
    {
        _queryDto.PersonId = personId;
        return await base.GetAllAsync();
    }
    public async Task<List<ContactDto>> GetAllForOrganizationAsync(Guid organizationId)
    {
        // The single id is wrapped in a new one-item list, replacing any ids set earlier.
        _queryDto.OrganizationIds = new List<Guid> { organizationId };
        return await base.GetAllAsync();
    }
    /// <summary>
    /// Unlike the single-organization helper, this keeps the ApiResponse wrapper and forwards the
    /// HTTP request to the base list overload.
    /// </summary>
    public Task<ApiResponse<List<ContactDto>>> GetAllForOrganizationsAsync(Microsoft.AspNetCore.Http.HttpRequest request, List<Guid> organizationIds)
    {
        _queryDto.OrganizationIds = organizationIds;
        return base.GetAllAsync(request);
    }
    public async Task<ApiResponse<List<ContactDto>>> GetAllDirectlyRelatedWithOrganization(Microsoft.AspNetCore.Http.HttpRequest request, Guid organizationId)
    {
        var q = new GetOrganizationDirectlyRelatedContactListQuery();
        q.OrganizationId = organizationId;
        string uri = _routeUri + "/GetOrganizationDirectlyRelatedContactList";
        // Grid parameters are read only from a posted form; for other requests just the
        // organization id is sent. Each present field contributes its first value, and absent ones
        // become null and are dropped.
        if (request.HasFormContentType)
        {
            uri = uri.SetQueryParams(new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
            }, Flurl.NullValueHandling.Remove);
        }

		return await _client.GetAsync<List<ContactDto>>(uri.SetQueryParams(q, Flurl.NullValueHandling.Remove));
	}
    /// <summary>
    /// The flag is set to the given value, so passing false also clears an earlier true.
    /// </summary>
    public ContactClient ExcludeEmptyMails(bool val)
    {
        _queryDto.ExcludeEmptyMails = val;
        return this;
    }
    public async Task<List<ContactDto>> GetAllRelatedToIssue(Guid id, Guid? contextId)
    {
        // A null contextId is written too, replacing any earlier context.
        _queryDto.AssignedToIssueId = id;
        _queryDto.AssignedToIssueContextId = contextId;
        return await base.GetAllAsync();
    }
    public async Task<List<ContactDto>> GetAllNotAssignedToAnyPerson()
    {
        _queryDto.NotAssignedToAnyPerson = true;
        return await base.GetAllAsync();
    }
    public async Task<List<ContactDto>> GetAllNotAssignedToAnyOrganization()
    {
        _queryDto.NotAssignedToAnyOrganization = true;
        return await base.GetAllAsync();
    }
    public async Task<List<ContactDto>> GetAllByPhoneNumberAsync(string phoneNumber)
    {
        _queryDto.PhoneNumber = phoneNumber;
        return await base.GetAllAsync();
    }
    public async Task<ApiResponse<List<DTO.Core.Contact.ContactListInlineDto>>> GetAllForListAsync(Microsoft.AspNetCore.Http.HttpRequest request, Dictionary<string, string> customUrlParameters, List<Guid> organizationIds, List<Guid> contactIds)
    {
        var q = new GetContactForListDataQuery();
        q.OrganizationIds = organizationIds;
        q.ContactIds = contactIds;

        // Grid parameters come from GetDataSourceRequestAsQueryParams here, and request must not
        // be null because its Query is read directly.
        var uri = (_routeUri + "/GetAllForList").SetQueryParams(request.GetDataSourceRequestAsQueryParams(), Flurl.NullValueHandling.Remove);

        if (request.Query.ContainsKey("customFilters"))
        {
            uri = uri.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), Flurl.NullValueHandling.Remove);
        }
        // Caller parameters are set one by one; SetQueryParam replaces an existing key, so a
        // custom key overrides a grid parameter of the same name.
        if (customUrlParameters != null)
        {
            foreach (var ( key, value ) in customUrlParameters)
            {
                uri = uri.SetQueryParam(key, value);
            }
        }
        return await _client.GetAsync<List<DTO.Core.Contact.ContactListInlineDto>>(uri.SetQueryParams(q, Flurl.NullValueHandling.Remove));
    }
}
