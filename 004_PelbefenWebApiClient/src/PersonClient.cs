using System.Collections.Generic;
using System.Linq;
using Flurl;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Web.ApiClient;

public class PersonClient : NewBaseClient<PersonDto, CreatePersonCommand, UpdatePersonCommand,
    GetPersonsListQuery>
{
    public PersonClient(WebApiClient apiClient) : base(apiClient, "api/core/persons")
    {
    }

    public PersonClient WithDeputyManagers()
    {
        // The include path is DeputyManagers.Deputy, which loads each deputy along with the
        // manager entry.
        AddWith($"{nameof(PersonDto.DeputyManagers)}.{nameof(DTO.Core.DeputyManager.DeputyManagerDto.Deputy)}");
        return this;
    }


    public PersonClient WithUserIdentity()
    {
        AddWith($"{nameof(PersonDto.UserIdentity)}");
        return this;
    }

    public PersonClient WithUserLogin()
    {
        AddWith($"{nameof(PersonDto.UserIdentity)}.{nameof(DTO.Core.UserIdentity.UserIdentityDto.UserLogin)}");
        return this;
    }

    public PersonClient WithDomainController()
    {
        AddWith($"{nameof(PersonDto.DomainController)}");
        return this;
    }

    public PersonClient WithAttributeValues()
    {
        AddWith($"{nameof(PersonDto.AttributeValues)}");
        // The nested include is written as a literal, so renaming PersonDto.AttributeValues will
        // not update it at compile time.
        AddWith($"AttributeValues.Attribute");
        return this;
    }

    public PersonClient WithOrganizationPerson()
    {
        AddWith($"{nameof(PersonDto.OrganizationPerson)}");
        return this;
    }

    public PersonClient WithContacts()
    {
        AddWith($"{nameof(PersonDto.Contacts)}");
        return this;
    }

    public PersonClient TakeTop(int top)
    {
        // Top is stored on the shared query DTO and applies to every later query made through this
        // instance.
        _queryDto.Top = top;
        return this;
    }

    public PersonClient ForOrganization(Guid organizationId)
    {
        _queryDto.OrganizationId = organizationId;
        return this;
    }

    public PersonClient ForReporterOrganization(Guid reporterOrganizationId)
    {
        _queryDto.ReporterOrganizationId = reporterOrganizationId;
        return this;
    }

    public async Task<List<PersonDto>> GetAllUserGroupMembers(Guid userGroupId)
    {
        // Filters set on the shared query DTO stay for the life of this instance, so a later
        // GetAll… call on the same client also filters by this group.
        _queryDto.MembersUserGroupId = userGroupId;
        return await base.GetAllAsync();
    }

    public async Task<List<PersonDto>> GetAllUserConditionalGroupsMembers(List<Guid> userConditionalGroupIds)
    {
        _queryDto.MemberUserConditionalGroupIds = userConditionalGroupIds;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Returns all persons, that are related to the given document
    /// </summary>
    /// <param name="request"></param>
    /// <param name="documentId"></param>
    /// <returns></returns>
    public async Task<ApiResponse<List<PersonDto>>> GetAllRelatedToDocument(HttpRequest request, Guid documentId)
    {
        // Related and assignable persons come from the same GetAllToDocument route. Only IsRelated
        // tells them apart.
        var query = new GetPersonsToDocumentListQuery { DocumentId = documentId, IsRelated = true };

        Url url = _routeUri + "/GetAllToDocument";
        url = url.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

        return await _client.GetAsync<List<PersonDto>>(url.SetQueryParams(query));
    }

    /// <summary>
    /// Returns all persons, that are available to be settled to the given document
    /// </summary>
    /// <param name="request"></param>
    /// <param name="documentId"></param>
    /// <returns></returns>
    public async Task<ApiResponse<List<PersonDto>>> GetAllAvaiableToAssignToDocument(HttpRequest request,
        Guid documentId)
    {
        // IsRelated = false asks for persons not yet related to the document, using the same route
        // as GetAllRelatedToDocument.
        var query = new GetPersonsToDocumentListQuery { DocumentId = documentId, IsRelated = false };
        Url url = _routeUri + "/GetAllToDocument";
        url = url.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

        return await _client.GetAsync<List<PersonDto>>(url.SetQueryParams(query));
    }


    /// <summary>
    /// Returns all persons, that are available to be settled to the given organization
    /// </summary>
    /// <param name="request"></param>
    /// <param name="organizationId"></param>
    /// <returns></returns>
    public async Task<ApiResponse<List<PersonListDto>>> GetAllAvaiableToAssignToOrganization(HttpRequest request,
        Guid organizationId)
    {
        var query = new GetPersonToOrganizationListQuery
        {
            OrganizationId = organizationId,
            IsRelated = false
        };

        Url url = _routeUri + "/GetAllToOrganization";
        url = url.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

        return await _client.GetAsync<List<PersonListDto>>(url.SetQueryParams(query));
    }

    /// <summary>
    /// Returns all persons, that are related to the given Issue
    /// </summary>
    /// <param name="id"></param>
    /// <param name="contextId"></param>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetAllRelatedToIssue(Guid id, Guid? contextId)
    {
        _queryDto.AssignedToIssueId = id;
        // A null contextId clears a context set by an earlier call, so the issue filter is applied
        // without a context.
        _queryDto.AssignedToIssueContextId = contextId;
        return await base.GetAllAsync();
    }


    /// <summary>
    ///  Returns all persons, that are available to be assigned to a jira issue
    /// </summary>
    /// <param name="projectId"></param>
    /// <param name="search"></param>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetAllAssignableForJiraProject(string projectId, string search)
    {
        var query = new GetAllAssignableForJiraProjectListQuery { ProjectKey = projectId, Search = search };
        return (await _client.GetAsync<List<PersonDto>>((_routeUri + $"/GetAllAssignableForJiraProject").SetQueryParams(query)))!;
    }

    /// <summary>
    /// Returns all persons with the given permission.
    /// </summary>
    /// <param name="permissionCode"></param>
    /// <param name="userGroupId"></param>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetAllWithPermissionCode(PermissionCode permissionCode, Guid? userGroupId = null)
    {
        _queryDto.WithPermissionCode = permissionCode;
        // Passing null clears any group filter set earlier on this instance instead of keeping it.
        _queryDto.MembersUserGroupId = userGroupId;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Returns all persons assignable to a user group
    /// </summary>
    /// <param name="userGroupId"></param>
    /// <returns></returns>
    public async Task<List<PersonListDto>> GetAllUserGroupNoMembers(Guid userGroupId)
    {
        _queryDto.NoMembersUserGroupId = userGroupId;
        // Unlike the other GetAll… helpers, this sends the whole shared query DTO straight to the
        // base route and returns a PersonListDto list. Any filters set earlier on this instance go
        // along with it.
        return (await _client.GetAsync<List<PersonListDto>>(_routeUri.SetQueryParams(_queryDto)))!;
    }

    /// <summary>
    /// Returns all persons that are members of the organization
    /// </summary>
    /// <param name="organizationId"></param>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetAllForOrganization(Guid organizationId)
    {
        _queryDto.OrganizationId = organizationId;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Returns all persons that are members of the organizational structures
    /// </summary>
    /// <param name="organizationalStructureIds"></param>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetAllForOrganizationalStructures(List<Guid> organizationalStructureIds)
    {
        _queryDto.OrganizationalStructureIds = organizationalStructureIds;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Returns all persons that are members of the organization
    /// </summary>
    /// <param name="request"></param>
    /// <param name="organizationId"></param>
    /// <returns></returns>
    public async Task<ApiResponse<List<PersonDto>>> GetAllForOrganization(HttpRequest request, Guid organizationId)
    {
        _queryDto.OrganizationId = organizationId;
        return await base.GetAllAsync(request);
    }

    /// <summary>
    /// Returns all persons that are agents
    /// </summary>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetAllAgents()
    {
        _queryDto.IsAgent = true;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Returns all persons from the conditional groups
    /// </summary>
    /// <param name="conditionalGroupIds"></param>
    /// <returns></returns>
    public async Task<List<PersonDto>> GetPersonsFromConditionalGroup(List<Guid> conditionalGroupIds)
    {
        var query = new GetPersonsFromConditionalGroupQuery { UserConditionalGroupIds = conditionalGroupIds };
        // This returns Content directly, so a failed call gives whatever the response holds rather
        // than throwing here.
        return (await _client.GetAsync<List<PersonDto>>(
            (_routeUri + $"/GetPersonsFromConditionalGroup").SetQueryParams(query))).Content;
    }

    /// <summary>
    /// Gets a person shortData display data by ID
    /// </summary>
    /// <returns></returns>
    public async Task<PersonShortDataDto> GetPersonShortData(Guid personId)
    {
        var query = new GetPersonShortDataQuery
        {
            PersonId = personId
        };
        return (await _client.GetAsync<PersonShortDataDto>(
            (_routeUri + $"/GetPersonShortData").SetQueryParams(query)))!;
    }

    public async Task<List<FileResourceDto>> GetRelatedAttachments(Guid personId)
    {
        var query = new GetAllAssignedAttachmentsToPersonQuery()
        {
            PersonId = personId
        };

        return (await _client.GetAsync<List<FileResourceDto>>(
                (_routeUri + $"/GetAllAssignedAttachments").SetQueryParams(query))
        )!;
    }

    /// <summary>
    /// Updates person preferences
    /// </summary>
    /// <returns></returns>
    public async Task<ApiResponse> UpdatePersonalPreferencesAsync(UpdatePersonalPreferencesCommand command)
    {
        var response = await _client.PutAsync(_routeUri + $"/UpdatePersonalPreferences",
            command);
        // Setting the action type tells callers handling the response that this was an update.
        response.ActionType = ApiActionType.Update;
        return response;
    }

/// <summary>
/// Returns all persons, including a list of absences in the given period (from and to).
/// </summary>
/// <param name="request"></param>
/// <param name="userGroupId"></param>
/// <param name="excludePersonId"></param>
/// <param name="absenceStart"></param>
/// <param name="absenceEnd"></param>
/// <param name="personPermissionCode"></param>
/// <returns></returns>
public virtual async Task<ApiResponse<List<AssignablePersonDto>>> GetAllWithAbsences(
    HttpRequest request,
    Guid? userGroupId,
    Guid? excludePersonId,
    DateTime absenceStart,
    DateTime? absenceEnd,
    PermissionCode? personPermissionCode
)
{
    // The data-source parameters go on a local copy of the route, for this call only.
    var routeUri = _routeUri.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

    if (request.Query.ContainsKey("customFilters"))
    {
        // Only this call and its sibling carry customFilters into the sent request, because the
        // AllWithAbsences segment is appended to routeUri after the parameter has been set on it.
        routeUri = routeUri.SetQueryParam(
            "customFilters",
            request.Query["customFilters"].ToList(),
            NullValueHandling.Remove
        );
    }

    // Appending a path segment to a Url that already has query parameters keeps those parameters,
    // so the data-source and customFilters values end up after the AllWithAbsences segment.
    return await _client.GetAsync<List<AssignablePersonDto>>(
        routeUri
            .AppendPathSegment("AllWithAbsences")
            .SetQueryParams(new GetPersonsWithAbsencesListQuery
            {
                ExcludePersonId = excludePersonId,
                WithPermissionCode = personPermissionCode,
                AbsenceStart = absenceStart,
                AbsenceEnd = absenceEnd,
                UserGroupId = userGroupId
            })
            .ToString()
    );
}
    
/// <summary>
/// Returns all persons, including a list of absences in the given period (from and to)
/// but with a limited set of properties to reduce the response size.
/// </summary>
/// <param name="request"></param>
/// <param name="userGroupId"></param>
/// <param name="excludePersonId"></param>
/// <param name="absenceStart"></param>
/// <param name="absenceEnd"></param>
/// <param name="personPermissionCode"></param>
/// <returns></returns>
public virtual async Task<ApiResponse<List<PersonWithAbsenceInlineDto>>> GetAllWithAbsencesForList(
    HttpRequest request,
    Guid? userGroupId,
    Guid? excludePersonId,
    DateTime absenceStart,
    DateTime? absenceEnd,
    PermissionCode? personPermissionCode
)
{
    // As in GetAllWithAbsences, the data-source parameters go on a local copy of the route.
    var routeUri = _routeUri.SetQueryParams(request.GetDataSourceRequestAsQueryParams());
    
    if (request.Query.ContainsKey("customFilters"))
    {
        routeUri = routeUri.SetQueryParam(
            "customFilters",
            request.Query["customFilters"].ToList(),
            NullValueHandling.Remove
        );
    }

    return await _client.GetAsync<List<PersonWithAbsenceInlineDto>>(
        routeUri
            .AppendPathSegment("AllWithAbsencesForList")
            .SetQueryParams(new GetPersonsWithAbsencesListInlineListQuery
            {
                ExcludePersonId = excludePersonId,
                WithPermissionCode = personPermissionCode,
                AbsenceStart = absenceStart,
                AbsenceEnd = absenceEnd,
                UserGroupId = userGroupId,
            })
            .ToString()
    );
}

    
    /// <summary>
    /// Returns a list of PersonListDto for inline selection.
    /// </summary>
    public async Task<ApiResponse<List<PersonListDto>>> GetAllForList(HttpRequest request, Guid? personId, bool includeDisabled = false, bool appendPersonsByIds = false, Guid? excludedMembersOfUserGroupId = null)
    {
        GetPersonForListDataQuery personForListDataQuery = new();
        // The organisation comes from the shared query DTO, so ForOrganization must be called
        // before this method for the list to be limited to it.
        personForListDataQuery.OrganizationId = _queryDto.OrganizationId;
        personForListDataQuery.PersonId = personId;
        personForListDataQuery.IncludeDisabled = includeDisabled;
        personForListDataQuery.AppendPersonsByIds = appendPersonsByIds;
        personForListDataQuery.ExcludedMembersOfUserGroupId = excludedMembersOfUserGroupId;

        string url = _routeUri + $"/GetListData";
        // Paging, sorting, grouping and filtering are read from the posted form, not the query
        // string, and only the first value of each key is used. A missing key gives null, and
        // Flurl drops null values by default, so that parameter is left out.
        url = url.SetQueryParams(new 
        {
            group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
            page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
            sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
            filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
        });

        // customFilters is written into _routeUri here, but the request is built from url, which
        // was taken from _routeUri before this point. This request therefore goes out without
        // customFilters, while later calls on this instance still carry them.
        if (request.Query.ContainsKey("customFilters"))
        {
            _routeUri = _routeUri.SetQueryParam(
                "customFilters",
                request.Query["customFilters"].ToList(),
                NullValueHandling.Remove
            );
        }

        return await _client.GetAsync<List<PersonListDto>>(url.SetQueryParams(personForListDataQuery));
    }
    
    public async Task<ApiResponse<List<PersonListDto>>> GetAllForTooltip(HttpRequest request, Guid? membersUserGroupId)
    {
        GetPersonForListDataQuery personForListDataQuery = new();
        personForListDataQuery.MembersOfUserGroupId = membersUserGroupId;

        string url = _routeUri + $"/GetListData";
        url = url.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

        // As in GetAllForList, customFilters lands on _routeUri after url was taken from it. It is
        // absent from this request but stays on later ones made through this instance.
        if (request.Query.ContainsKey("customFilters"))
        {
            _routeUri = _routeUri.SetQueryParam(
                "customFilters",
                request.Query["customFilters"].ToList(),
                NullValueHandling.Remove
            );
        }
        
        return await _client.GetAsync<List<PersonListDto>>(url.SetQueryParams(personForListDataQuery));
    }
    
    /// <summary>
    /// Returns a list of PersonListDto for inline selection.
    /// </summary>
    /// <param name="request"></param>
    /// <param name="personIds">Explicitly resolve PersonListDto dataset to list of person ids with additional contacts</param>
    /// <param name="includeDisabled"></param>
    /// <param name="appendPersonsByIds">Append Persons by ids to the filtered list</param>
    /// <returns></returns>
    public async Task<ApiResponse<List<PersonListDto>>> GetAllForList(HttpRequest request, List<Guid> personIds, bool includeDisabled = false, bool appendPersonsByIds = false, Guid? excludedMembersOfUserGroupId = null)
    {
        GetPersonForListDataQuery personForListDataQuery = new();
        // As in the single-id overload, the organisation comes from the shared query DTO, and
        // personIds goes to the back end as a repeated query parameter.
        personForListDataQuery.OrganizationId = _queryDto.OrganizationId;
        personForListDataQuery.PersonIds = personIds;
        personForListDataQuery.IncludeDisabled = includeDisabled;
        personForListDataQuery.AppendPersonsByIds = appendPersonsByIds;
        personForListDataQuery.ExcludedMembersOfUserGroupId = excludedMembersOfUserGroupId;

        string url = _routeUri + $"/GetListData";
        url = url.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

        // As in the other list calls, customFilters is applied to _routeUri rather than url, so it
        // does not reach this request.
        if (request.Query.ContainsKey("customFilters"))
        {
            _routeUri = _routeUri.SetQueryParam(
                "customFilters",
                request.Query["customFilters"].ToList(),
                NullValueHandling.Remove
            );
        }
        
        return await _client.GetAsync<List<PersonListDto>>(url.SetQueryParams(personForListDataQuery));
    }

    public async Task<ApiResponse<List<PersonGridInlineDto>>> GetAllForGrid(
        HttpRequest request,
        DataSourceRequestQueryParams queryParams,
        bool includeDisabled = false,
        Guid? viewDefinitionId = null)
    {
        // Organisation filters are read from the shared query DTO, so ForOrganization or
        // ForReporterOrganization must be called before this method to narrow the grid.
        var query = new GetPersonGridInlineListQuery
        {
            ReporterOrganizationId = _queryDto.ReporterOrganizationId,
            OrganizationId = _queryDto.OrganizationId,
            IncludeDisabled = includeDisabled,
            ViewDefinitionId = viewDefinitionId
        };

        // Includes requested through the With… builder methods are copied onto the grid query, so
        // they take effect only if they were added before this call.
        _queryDto.With?.ForEach(x => query.AddWith(x));

        var url = (_routeUri + $"/GetAllForGrid").SetQueryParams(queryParams);

        if (request.Query.ContainsKey("customFilters"))
        {
            // Unlike the list calls, customFilters is put on the local url here, so this request
            // does carry it, and _routeUri is left unchanged. All values for the key are sent.
            url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
        }

        return await _client.GetAsync<List<PersonGridInlineDto>>(
            url.SetQueryParams(query));
    }

    /// <summary>
    /// Assign documents to a person. If a document is not in the list of documentsIds it will be unassigned.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public Task<ApiResponse> AssignDocuments(AssignDocumentsToPersonCommand c) =>
        _client.PostAsync(_routeUri + $"/AssignDocuments", c);

    /// <summary>
    /// Assign Attachments to a person. If an attachment is not in the list of attachmentsIds it will be unassigned.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public Task<ApiResponse> AssignAttachments(AssignAttachmentsToPersonCommand c) =>
        _client.PostAsync(_routeUri + $"/AssignAttachments", c);

    /// <summary>
    /// Assign OrganizationalStructure to a person.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public Task<ApiResponse> AssignOrganizationalStructure(AssignOrganizationalStructureToPersonCommand c) =>
        _client.PostAsync(_routeUri + $"/AssignOrganizationalStructure", c);

    /// <summary>
    /// Assign LocationStructure to a person.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public Task<ApiResponse> AssignLocationStructure(AssignLocationStructureToPersonCommand c) =>
        _client.PostAsync(_routeUri + $"/AssignLocationStructure", c);

    /// <summary>
    /// Gets first person with the Contact
    /// </summary>
    /// <param name="contactId"></param>
    /// <returns></returns>
    public async Task<Guid?> GetFirstPersonIdByContactId(Guid contactId)
    {
        var query = new GetFirstPersonIdByContactIdQuery { ContactId = contactId };

        var url = _routeUri + $"/GetFirstPersonIdByContactId";

        return (await _client.GetAsync<Guid?>(url.SetQueryParams(query)))!;
    }

    /// <summary>
    /// Get person ids by contact phone number (person phone number from contacts)
    /// </summary>
    /// <param name="phoneNumber"></param>
    /// <returns></returns>
    public async Task<List<Guid>?> GetPersonIdsByContactPhoneNumber(string phoneNumber)
    {
        var query = new GetPersonIdByContactPhoneNumberQuery { phoneNumber = phoneNumber };

        var url = _routeUri + $"/GetPersonIdByContactPhoneNumber";

        return (await _client.GetAsync<List<Guid>>(url.SetQueryParams(query)))!;
    }

    /// <summary>
    /// Get person ids by contact email
    /// </summary>
    /// <param name="email"></param>
    /// <returns></returns>
    public async Task<List<Guid>?> GetPersonIdsByContactEmail(string email)
    {
        var query = new GetPersonIdByContactEmailQuery { email = email };

        var url = _routeUri + $"/GetPersonIdByContactEmail";

        return (await _client.GetAsync<List<Guid>>(url.SetQueryParams(query)))!;
    }

    /// <summary>
    /// Gets first person with the assigned ConfigurationItem
    /// </summary>
    /// <param name="configurationItemId"></param>
    /// <returns></returns>
    public async Task<Guid?> GetPersonIdByConfigurationItemId(Guid configurationItemId)
    {
        var query = new GetPersonIdByConfigurationItemIdQuery { ConfigurationItemId = configurationItemId };

        var url = _routeUri + $"/GetPersonIdByConfigurationItemId";

        return (await _client.GetAsync<Guid?>(url.SetQueryParams(query)))!;
    }

    /// <summary>
    /// Returns the id of the person's organizational structure
    /// </summary>
    /// <param name="personId"></param>
    /// <returns></returns>
    public async Task<Guid?> GetOrganizationalStructureId(Guid personId)
    {
        var query = new GetPersonOrganizationalStructureIdQuery { PersonId = personId };

        var url = _routeUri + $"/GetOrganizationalStructureId";

        return (await _client.GetAsync<Guid?>(url.SetQueryParams(query)))!;
    }

    /// <summary>
    /// Returns the id of the person's location structure
    /// </summary>
    /// <param name="personId"></param>
    /// <returns></returns>
    public async Task<Guid?> GetLocationStructureId(Guid personId)
    {
        var query = new GetPersonLocationStructureIdQuery { PersonId = personId };

        var url = _routeUri + $"/GetLocationStructureId";

        return (await _client.GetAsync<Guid?>(url.SetQueryParams(query)))!;
    }

    /// <summary>
    /// Returns the location of the person
    /// </summary>
    /// <param name="personId"></param>
    /// <returns></returns>
    public async Task<string?> GetLocation(Guid personId)
    {
        var query = new GetPersonLocationQuery { PersonId = personId };

        var url = _routeUri + $"/GetLocation";

        return (await _client.GetAsync<string>(url.SetQueryParams(query))).Content;
    }

    /// <summary>
    /// Returns the cost center of the person
    /// </summary>
    /// <param name="personId"></param>
    /// <returns></returns>
    public async Task<string?> GetCostCenter(Guid personId)
    {
        var query = new GetPersonCostCenterQuery { PersonId = personId };

        var url = _routeUri + $"/GetCostCenter";

        return (await _client.GetAsync<string>(url.SetQueryParams(query))).Content;
    }

    /// <summary>
    /// Remove attachment assignment from person
    /// </summary>
    /// <param name="personId"></param>
    /// <param name="fileResourceId"></param>
    /// <returns></returns>
    public async Task<HttpStatusCode> RemoveAttachmentAssignment(Guid personId, Guid fileResourceId)
    {
        // The two ids are placed in the path, not the query, in the order person then file
        // resource. Only the status code is returned; no body is read.
        return (await _client.DeleteAsync(
                $"{_routeUri}/RemoveAttachmentAssignment/{personId}/{fileResourceId}")
        ).StatusCode;
    }

    /// <summary>
    /// Forces remote logout for the person
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public async Task<bool> ForceLogout(PersonForceLogoutCommand command)
    {
        // AppendPathSegment returns a new Url, so _routeUri itself is left unchanged here.
        Url url = _routeUri.AppendPathSegment("ForceLogout");
        return (await _client.PostAsync<bool>(url, command));
    }

    /// <summary>
    /// Gets the current person profile
    /// </summary>
    /// <returns></returns>
    public async Task<ApiResponse<PersonDto>> GetCurrentPerson()
    {
        var url = _routeUri + $"/Current";
        // The shared query DTO is sent as query parameters, so With… includes apply, and so do any
        // filters set earlier on this instance.
        return await _client.GetAsync<PersonDto>(url.SetQueryParams(_queryDto));
    }
}
