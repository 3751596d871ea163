/*
 * Sends the help-desk issue calls under api/HelpDesk/Issues through the shared WebApiClient and
 * returns typed responses, bare content or status codes. The fluent With and For methods write
 * into the query object _queryDto held by the base class: With queues include paths and For sets
 * filters. The read and grid methods later turn that object into query parameters, so builder
 * calls must be made on the same instance before the request that uses them. Command methods post
 * a command body to a named sub-route, and Remove methods send DELETE requests with ids in the
 * path. Report and grid methods copy the incoming request's paging, sorting, grouping and
 * filtering into the outgoing query string before adding their own query object.
 */
using AutoMapper;
using Flurl;
using Flurl.Http;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System.Net;
using System.Text.Json;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Typed over IssueDto and the issue create, update and list query types, so the plain create,
/// read, update and list calls come from the base, and the methods below extend them with
/// issue-specific routes.
/// </summary>
public class IssueClient : NewBaseClient<IssueDto, CreateIssueCommand, UpdateIssueCommand, GetIssueListQuery>
{
    /// <summary>
    /// Passes the issue route prefix to the base; every target in this class starts from _routeUri
    /// and appends a sub-route such as /Close or /GetAllForGrid.
    /// </summary>
    public IssueClient(WebApiClient client) : base(client, "api/HelpDesk/Issues")
    {

    }
    /// <summary>
    /// Each With method queues one include path through AddWith and returns the same instance, so
    /// calls chain, e.g. client.WithTags().WithSLA() before a read asks for both Tags.Tag and
    /// IssueSLA.
    /// </summary>
    public IssueClient WithAssigneePersons()
    {
        AddWith("AssigneePersons");
        return this;
    }
    public IssueClient WithObserverPersons()
    {
        AddWith("ObserverPersons");
        return this;
    }
    /// <summary>
    /// Adds the plural ObserverGroups path; WithObserverGroup further down adds the singular
    /// ObserverGroup path, which is a different name.
    /// </summary>
    public IssueClient WithObserverGroups()
    {
        AddWith("ObserverGroups");
        return this;
    }
    public IssueClient WithReporterOrganizationContacts()
    {
        AddWith("ReporterOrganizationContacts");
        return this;
    }
    /// <summary>
    /// Each For method sets one filter property on _queryDto and returns the instance; the value is
    /// read only when a later call serializes _queryDto or copies from it.
    /// </summary>
    public IssueClient ForCostCenter(Guid costCenterId)
    {
        _queryDto.CostCenterId = costCenterId;
        return this;
    }
    /// <summary>
    /// GetAllForGrid takes the issue type from its own issueTypeId parameter and does not copy this
    /// value or CostCenterId.
    /// </summary>
    public IssueClient ForIssueType(Guid issueTypeId)
    {
        _queryDto.IssueTypeId = issueTypeId;
        return this;
    }
    /// <summary>
    /// AssetId and ConfigurationItemId set here are copied into the grid query by GetAllForGrid, as
    /// are the reporter, author and assignee filters below.
    /// </summary>
    public IssueClient ForAsset(Guid assetId)
    {
        _queryDto.AssetId = assetId;
        return this;
    }
    public IssueClient ForCI(Guid ciId)
    {
        _queryDto.ConfigurationItemId = ciId;
        return this;
    }
    /// <summary>
    /// Filters by reporter person; ForReporterOrganization filters by the reporter's organization
    /// instead, and the two can be set together.
    /// </summary>
    public IssueClient ForReporter(Guid id)
    {
        _queryDto.IssueReporterId = id;
        return this;
    }

    public IssueClient ForReporterOrganization(Guid id)
    {
        _queryDto.IssueReporterOrganizationId = id;
        return this;
    }

    public IssueClient ForAuthor(Guid id)
    {
        _queryDto.IssueAuthorId = id;
        return this;
    }
    /// <summary>
    /// Narrows the list to issues with this assignee person; GetAllForGlobalSearch does not copy
    /// this filter.
    /// </summary>
    public IssueClient ForAssigneePerson(Guid id)
    {
        _queryDto.IssueAssigneePersonId = id;
        return this;
    }
    /// <summary>
    /// Sets all four report fields together, so optional ones left out are overwritten with null
    /// rather than kept; e.g. ForReport(id) after ForReport(id, "g", "s", "c") clears the grouping,
    /// sub-grouping and column values.
    /// </summary>
    public IssueClient ForReport(Guid reportId, string? reportGroupingObjectId = null, string? reportSubGroupingObjectId = null, string? columnName = null)
    {
        _queryDto.ReportId = reportId;
        _queryDto.ReportGroupingObjectId = reportGroupingObjectId;
        _queryDto.ReportSubGroupingObjectId = reportSubGroupingObjectId;
        _queryDto.ColumnName = columnName;
        return this;
    }
    /// <summary>
    /// Takes the flag as an argument, so false can be written back as well as true.
    /// </summary>
    public IssueClient SetOnlyOpenIssues(bool v)
    {
        _queryDto.OnlyOpenIssues = v;
        return this;
    }
    /// <summary>
    /// CreatedLaterThan is copied into both the grid query and the global search query.
    /// </summary>
    public IssueClient SetCreatedLaterThan(DateTime date)
    {
        _queryDto.CreatedLaterThan = date;
        return this;
    }
    /// <summary>
    /// Adds LastComment; WithHasNewComment below adds a separate HasNewComment path.
    /// </summary>
    public IssueClient WithLastComment()
    {
        this.AddWith("LastComment");
        return this;
    }
    public IssueClient WithHasNewComment()
    {
        AddWith("HasNewComment");
        return this;
    }
    /// <summary>
    /// Adds the AttributeValues collection and, as a second path, each value's Attribute, so
    /// attribute metadata comes back with the values.
    /// </summary>
    public IssueClient WithAttributeValues()
    {
        this.AddWith("AttributeValues");
        this.AddWith("AttributeValues.Attribute");
        return this;
    }
    /// <summary>
    /// A three-level path from IssueRelationIssue through its AttributeValues to each Definition.
    /// </summary>
    public IssueClient WithRelationAttributeValues()
    {
        AddWith("IssueRelationIssue.AttributeValues.Definition");
        return this;
    }
    public IssueClient WithDocuments()
    {
        this.AddWith("Documents");
        return this;
    }
    public IssueClient WithProducts()
    {
        this.AddWith("Products");
        return this;
    }
    public IssueClient WithProjects()
    {
        this.AddWith("Projects");
        return this;
    }
    public IssueClient WithCostCenters()
    {
        this.AddWith("CostCenters");
        return this;
    }
    /// <summary>
    /// FileAttachments here is an include; AssignFileAttachments and
    /// RemoveFileAttachmentAssignmentAsync change the attachments themselves.
    /// </summary>
    public IssueClient WithFileAttachments()
    {
        this.AddWith("FileAttachments");
        return this;
    }
    /// <summary>
    /// Adds the single AssigneeGroup path; assignee persons come from WithAssigneePersons.
    /// </summary>
    public IssueClient WithAssigneeGroup()
    {
        this.AddWith("AssigneeGroup");
        return this;
    }
    public IssueClient WithObserverGroup()
    {
        this.AddWith("ObserverGroup");
        return this;
    }
    /// <summary>
    /// Adds only the nested path AuthorAgent.Asset, not AuthorAgent on its own.
    /// </summary>
    public IssueClient WithAuthorAgent()
    {
        this.AddWith("AuthorAgent.Asset");
        return this;
    }
    public IssueClient WithOrganizations()
    {
        this.AddWith("Organizations");
        return this;
    }
    public IssueClient WithServiceRecipient()
    {
        this.AddWith("ServiceRecipient");
        return this;
    }
    public IssueClient WithReporterUserGroup()
    {
        this.AddWith("ReporterUserGroup");
        return this;
    }
    public IssueClient WithServiceCompanies()
    {
        this.AddWith("ServiceCompanies");
        return this;
    }
    /// <summary>
    /// Adds the same Issues path as WithIssues further down; child and parent issues have their own
    /// With methods.
    /// </summary>
    public IssueClient WithRelatedIssues()
    {
        this.AddWith("Issues");
        return this;
    }
    public IssueClient WithAssets()
    {
        this.AddWith("Assets");
        return this;
    }
    public IssueClient WithAssetsValues()
    {
        this.AddWith("AssetsValues");
        return this;
    }
    /// <summary>
    /// Reaches through the Tags collection to each Tag it holds.
    /// </summary>
    public IssueClient WithTags()
    {
        this.AddWith("Tags.Tag");
        return this;
    }
    public IssueClient WithPersons()
    {
        this.AddWith("Persons");
        return this;
    }
    public IssueClient WithLocationStructures()
    {
        this.AddWith("LocationStructures");
        return this;
    }
    public IssueClient WithOrganizationalStructures()
    {
        this.AddWith("OrganizationalStructures");
        return this;
    }

    public IssueClient WithKnowledgeBasePosts()
    {
        this.AddWith("KnowledgeBasePosts");
        return this;
    }
    /// <summary>
    /// Observers is a separate path from ObserverPersons and ObserverGroups.
    /// </summary>
    public IssueClient WithObservers()
    {
        AddWith("Observers");
        return this;
    }
    public IssueClient WithConfigurationItems()
    {
        this.AddWith("ConfigurationItems");
        return this;
    }
    public IssueClient WithReporterOrganizationalStructure()
    {
        AddWith("ReporterOrganizationalStructure");
        return this;
    }
    public IssueClient WithReporterLocationStructure()
    {
        AddWith("ReporterLocationStructure");
        return this;
    }
    /// <summary>
    /// WithSLADefinition and WithSLAHistory add deeper paths under the same IssueSLA root.
    /// </summary>
    public IssueClient WithSLA()
    {
        this.AddWith("IssueSLA");
        return this;
    }
    public IssueClient WithWorkLog()
    {
        this.AddWith("WorkLog");
        return this;
    }
    public IssueClient WithWorkflow()
    {
        this.AddWith("Workflow");
        return this;
    }

    /// <summary>
    /// Adds the issue type reached through IssueCategory, not the category's localized names that
    /// the single-issue reads add.
    /// </summary>
    public IssueClient WithIssueCategoryType()
    {
        AddWith("IssueCategory.IssueType");
        return this;
    }

    /// <summary>
    /// Same Issues path as WithRelatedIssues; both names can be called.
    /// </summary>
    public IssueClient WithIssues()
    {
        this.AddWith("Issues");
        return this;
    }

    public IssueClient WithChildIssues()
    {
        this.AddWith("ChildIssues");
        return this;
    }
    public IssueClient WithParentIssues()
    {
        this.AddWith("ParentIssues");
        return this;
    }

    /// <summary>
    /// Adds the SLA's definition under IssueSLA.
    /// </summary>
    public IssueClient WithSLADefinition()
    {
        this.AddWith("IssueSLA.SLADefinition");
        return this;
    }
    /// <summary>
    /// Adds the SLA history under IssueSLA.
    /// </summary>
    public IssueClient WithSLAHistory()
    {
        this.AddWith("IssueSLA.IssueSLAHistory");
        return this;
    }

    public IssueClient WithAttributeDictionaryReferenceValue()
    {
        this.AddWith("AttributeDictionaryReferenceValue");
        return this;
    }
    public IssueClient WithMailboxConfiguration()
    {
        this.AddWith("MailBoxConfiguration");
        return this;
    }
    /// <summary>
    /// Adds the includes a single-issue view needs: each lookup (category, impact, urgency, status,
    /// priority, communication channel) down to its Name.Entries, category description and full
    /// path entries, plus reporter, author, reporter organization and IssueRelationIssue, then
    /// delegates to the base. These paths join any already queued with With methods.
    /// </summary>
    public override Task<IssueDto> GetAsync(Guid id)
    {
        this.AddWith("IssueCategory.Name.Entries");
        this.AddWith("IssueCategory.Description.Entries");
        this.AddWith("IssueCategory.FullPathName.Entries");
        this.AddWith("IssueImpact.Name.Entries");
        this.AddWith("IssueUrgency.Name.Entries");
        this.AddWith("IssueStatus.Name.Entries");
        this.AddWith("IssuePriority.Name.Entries");

        this.AddWith("Reporter");
        this.AddWith("Author");
        this.AddWith("ReporterOrganization");
        this.AddWith("CommunicationChannel.Name.Entries");
        this.AddWith("IssueRelationIssue");

        return base.GetAsync(id); ;
    }

    /// <summary>
    /// Anonymous variant of GetAsync: the same include set, but it targets the GetAnonymous
    /// sub-route and identifies the issue by access key and tenant rather than by id.
    /// </summary>
    public async Task<IssueDto?> GetAnonymousAsync(string accessKey, Guid tenantId)
    {
        string target = _routeUri + "/GetAnonymous";
        this.AddWith("IssueCategory.Name.Entries");
        this.AddWith("IssueCategory.Description.Entries");
        this.AddWith("IssueCategory.FullPathName.Entries");
        this.AddWith("IssueImpact.Name.Entries");
        this.AddWith("IssueUrgency.Name.Entries");
        this.AddWith("IssueStatus.Name.Entries");
        this.AddWith("IssuePriority.Name.Entries");

        this.AddWith("Reporter");
        this.AddWith("Author");
        this.AddWith("ReporterOrganization");
        this.AddWith("CommunicationChannel.Name.Entries");
        this.AddWith("IssueRelationIssue");
        // The whole _queryDto becomes query parameters, then tenantId and accessKey are added; the
        // key is Base64Url-encoded first so it uses only URL-safe characters.
        var result = await _client.GetAsync<IssueDto>(target.SetQueryParams(_queryDto).SetQueryParam("tenantId", tenantId).SetQueryParam("accessKey", Base64UrlEncoder.Encode(accessKey), false));
        // A refused key answers no issue.
        return result.IsSuccess ? result.Content : null;
    }

    /// <summary>
    /// Marks the query as an edit fetch and then goes through this class's GetAsync override, so it
    /// carries the same includes as a normal single-issue read.
    /// </summary>
    public Task<IssueDto?> GetForEditAsync(Guid id)
    {
        _queryDto.IsToEdit = true;
        return GetAsync(id);
    }

    /// <summary>
    /// Same includes as GetAsync except IssueRelationIssue, and returns the whole ApiResponse so
    /// the caller can read the status as well as the content.
    /// </summary>
    public override Task<ApiResponse<IssueDto?>> GetWithResponseAsync(Guid id)
    {
        this.AddWith("IssueCategory.Name.Entries");
        this.AddWith("IssueCategory.Description.Entries");
        this.AddWith("IssueCategory.FullPathName.Entries");
        this.AddWith("IssueImpact.Name.Entries");
        this.AddWith("IssueUrgency.Name.Entries");
        this.AddWith("IssueStatus.Name.Entries");
        this.AddWith("IssuePriority.Name.Entries");

        this.AddWith("Reporter");
        this.AddWith("Author");
        this.AddWith("ReporterOrganization");
        this.AddWith("CommunicationChannel.Name.Entries");

        return base.GetWithResponseAsync(id); ;
    }
    /// <summary>
    /// List reads include the lookup entities themselves, without the Name.Entries paths that the
    /// single-issue reads add.
    /// </summary>
    public override Task<List<IssueDto>> GetAllAsync()
    {
        this.AddWith("IssueCategory");
        this.AddWith("IssueImpact");
        this.AddWith("IssueUrgency");
        this.AddWith("IssueStatus");
        this.AddWith("IssuePriority");

        this.AddWith("Reporter");
        this.AddWith("Author");
        this.AddWith("ReporterOrganization");
        this.AddWith("CommunicationChannel");
        return base.GetAllAsync();
    }

    /// <summary>
    /// Overload that takes the incoming HttpRequest and passes it to the base after adding the same
    /// includes as the parameterless GetAllAsync.
    /// </summary>
    public override Task<ApiResponse<List<IssueDto>>> GetAllAsync(Microsoft.AspNetCore.Http.HttpRequest request)
    {
        this.AddWith("IssueCategory");
        this.AddWith("IssueImpact");
        this.AddWith("IssueUrgency");
        this.AddWith("IssueStatus");
        this.AddWith("IssuePriority");

        this.AddWith("Reporter");
        this.AddWith("Author");
        this.AddWith("ReporterOrganization");
        this.AddWith("CommunicationChannel");
        return base.GetAllAsync(request);
    }

    /// <summary>
    /// Lists issues linked to issue id by setting AssignedToIssueId, the type system code and the
    /// context on _queryDto. It calls base.GetAllAsync directly, so the lookup includes of this
    /// class's GetAllAsync override are not added; only the four paths here plus any queued earlier
    /// apply.
    /// </summary>
    public async Task<List<IssueDto>?> GetAllRelatedToIssue(Guid id, Guid? contextId, Guid? issueTypeSystemCode)
    {
        AddWith("Reporter");
        AddWith("Author");
        AddWith("IssueStatus");
        AddWith("AssigneePersons");
        _queryDto.AssignedToIssueId = id;
        _queryDto.IsueTypeSystemCode = issueTypeSystemCode;
        _queryDto.AssignedToIssueContextId = contextId;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Sends a separate GetAllRelatedIssuesForGridListQuery holding the issue id and the category
    /// system code to AllRelatedIssuesForGrid, not _queryDto, and returns result.Content as is.
    /// </summary>
    public async Task<List<IssueGridInlineDto>?> GetAllRelatedIssuesForGrid(Guid id, Guid? contextId, Guid? issueTypeSystemCode, Guid? issueCategorySystemCode = null)
    {
        AddWith("Reporter");
        AddWith("Author");

        var q = new GetAllRelatedIssuesForGridListQuery() { IssueId = id, IssueCategorySystemCode = issueCategorySystemCode };

        var result = await _client.GetAsync<List<IssueGridInlineDto>>((_routeUri + "/AllRelatedIssuesForGrid").SetQueryParams(q));
        return result.Content;
    }

    /// <summary>
    /// The CI id goes in the URL path rather than the query string, and the full ApiResponse is
    /// returned.
    /// </summary>
    public Task<ApiResponse<List<IssueRelatedIssueDto>>> GetAllRelatedToCI(Guid id)
    {
        return _client.GetAsync<List<IssueRelatedIssueDto>>(_routeUri + "/GetAllRelatedToCI/" + id);
    }

    /// <summary>
    /// Same shape as GetAllRelatedToCI, for an asset id.
    /// </summary>
    public Task<ApiResponse<List<IssueRelatedIssueDto>>> GetAllRelatedToAsset(Guid id)
    {

        return _client.GetAsync<List<IssueRelatedIssueDto>>(_routeUri + "/GetAllRelatedToAsset/" + id);

    }

    /// <summary>
    /// Like GetAllRelatedToIssue but filters by ParentOfIssueId, and adds only the Reporter and
    /// Author includes.
    /// </summary>
    public async Task<List<IssueDto>?> GetAllRelatedParentToIssue(Guid id, Guid? contextId, Guid? issueTypeSystemCode)
    {
        AddWith("Reporter");
        AddWith("Author");
        _queryDto.ParentOfIssueId = id;
        _queryDto.IsueTypeSystemCode = issueTypeSystemCode;
        _queryDto.AssignedToIssueContextId = contextId;
        return await base.GetAllAsync();
    }

    /// <summary>
    /// Assign methods post their command as the body to a sub-route named after the action and
    /// return the response typed as IssueDto.
    /// </summary>
    public Task<ApiResponse<IssueDto>> AssignIssues(AssignIssuesToIssueCommand c)
    {
        var target = _routeUri + "/AssignIssues";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignToMe(AssignToMeIssueCommand c)
    {
        var target = _routeUri + "/AssignToMe";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignPersons(AssignPersonsToIssueCommand c)
    {
        var target = _routeUri + "/AssignPersons";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignConfigurationItems(AssignConfigurationItemsToIssueCommand c)
    {
        var target = _routeUri + "/AssignConfigurationItems";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignAssets(AssignAssetsToIssueCommand c)
    {
        var target = _routeUri + "/AssignAssets";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignOrganizations(AssignOrganizationsToIssueCommand c)
    {
        var target = _routeUri + "/AssignOrganizations";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignDocuments(AssignDocumentsToIssueCommand c)
    {
        var target = _routeUri + "/AssignDocuments";
        return _client.PostAsync<IssueDto>(target, c);
    }

    /// <summary>
    /// The method name is shortened, but the route it posts to is AssignCostCenters.
    /// </summary>
    public Task<ApiResponse<IssueDto>> AssignCCs(AssignCostCentersToIssueCommand c)
    {
        var target = _routeUri + "/AssignCostCenters";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignContacts(AssignContactsToIssueCommand c)
    {
        var target = _routeUri + "/AssignContacts";
        return _client.PostAsync<IssueDto>(target, c);
    }
    public Task<ApiResponse<IssueDto>> AssignAssigneeGroup(AssignAssigneeGroupToIssueCommand c)
    {
        var target = _routeUri + "/AssignAssigneeGroup";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignObserverGroup(AssignObserverGroupToIssueCommand c)
    {
        var target = _routeUri + "/AssignObserverGroup";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AssignSolution(AssignSolutionToIssueCommand c)
    {
        var target = _routeUri + "/AssignSolution";
        return _client.PostAsync<IssueDto>(target, c);
    }

    /// <summary>
    /// State-change commands such as Close, Resume, Cancel and Confirm post to the matching
    /// sub-route and return an untyped ApiResponse.
    /// </summary>
    public Task<ApiResponse> Close(CloseIssueCommand c)
    {
        var target = _routeUri + "/Close";
        return _client.PostAsync(target, c);
    }
    public Task<ApiResponse> Resume(ResumeIssueCommand c)
    {
        var target = _routeUri + "/Resume";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Cancel(CancelIssueCommand c)
    {
        var target = _routeUri + "/Cancel";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Restore(RestoreIssueCommand c)
    {
        var target = _routeUri + "/Restore";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Unconfirm(UnconfirmIssueCommand c)
    {
        var target = _routeUri + "/Unconfirm";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Confirm(ConfirmIssueCommand c)
    {
        var target = _routeUri + "/Confirm";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Questionnaire(IssueQuestionnaireCommand c)
    {
        var target = _routeUri + "/Questionnaire";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Change(ChangeIssueCommand c)
    {
        var target = _routeUri + "/Change";
        return _client.PostAsync(target, c);
    }

    public Task<ApiResponse> Approve(ApproveIssueCommand c)
    {
        var target = _routeUri + "/Approve";
        return _client.PostAsync(target, c);
    }

    /// <summary>
    /// Approve returns an untyped response, while ApproveAnonymous and Reject return an
    /// IssueApprovalResultDto; RejectAnonymous is untyped again.
    /// </summary>
    public Task<ApiResponse<IssueApprovalResultDto?>> ApproveAnonymous(ApproveAnonymousIssueCommand c)
    {
        var target = _routeUri + "/ApproveAnonymous";
        return _client.PostAsync<IssueApprovalResultDto?>(target, c);
    }

    public Task<ApiResponse<IssueApprovalResultDto?>> Reject(RejectIssueCommand c)
    {
        var target = _routeUri + "/Reject";
        return _client.PostAsync<IssueApprovalResultDto?>(target, c);
    }

    public Task<ApiResponse> RejectAnonymous(RejectAnonymousIssueCommand c)
    {
        var target = _routeUri + "/RejectAnonymous";
        return _client.PostAsync(target, c);
    }

    /// <summary>
    /// Update methods await the post so they can set ActionType to Update on the response before
    /// returning it; the value is set whatever the outcome of the call.
    /// </summary>
    public async Task<ApiResponse> UpdatePriority(UpdatePriorityOfIssueCommand c)
    {
        var target = _routeUri + "/UpdatePriority";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// Same pattern, but the response carries the issue's tag list as typed content.
    /// </summary>
    public async Task<ApiResponse<List<Web.DTO.Core.Tags.TagInlineDto>>> UpdateTags(UpdateTagsOfIssueCommand c)
    {
        var target = _routeUri + "/UpdateTags";
        var result = await _client.PostAsync<List<Web.DTO.Core.Tags.TagInlineDto>>(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateStatus(UpdateStatusOfIssueCommand c)
    {
        var target = _routeUri + "/UpdateStatus";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateUrgency(UpdateUrgencyOfIssueCommand c)
    {
        var target = _routeUri + "/UpdateUrgency";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateDueDate(UpdateDueDateOfIssueCommand c)
    {
        var target = _routeUri + "/UpdateDueDate";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateImpact(UpdateImpactOfIssueCommand c)
    {
        var target = _routeUri + "/UpdateImpact";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateCategory(UpdateCategoryOfIssueCommand c)
    {
        var target = _routeUri + "/UpdateCategory";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// Marks an issue as removed through a post rather than a DELETE, and the response is tagged as
    /// an Update.
    /// </summary>
    public async Task<ApiResponse> MarkAsRemovedIssue(DeleteIssueCommand c)
    {
        var target = _routeUri + "/MarkAsRemovedIssue";
        var result = await _client.PostAsync(target, c);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// Returns the whole ApiResponse, unlike most Remove methods below, which return only the
    /// status code.
    /// </summary>
    public async Task<ApiResponse> RemoveIssueAssignment(Guid parentIssueId, Guid issueId, Guid? contextId)
    {
        // The API takes contextId from the query string; a null contextId is left out.
        return await _client.DeleteAsync($"{_routeUri}/RemoveIssueAssignment/{parentIssueId}/{issueId}".SetQueryParam("contextId", contextId));
    }

    /// <summary>
    /// Most Remove methods send a DELETE with the ids as path segments and hand back only the HTTP
    /// status code, so any response body is dropped.
    /// </summary>
    public async Task<HttpStatusCode> RemoveIssueChecklistItem(Guid issueId, Guid taskId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveIssueChecklistItem/{issueId}/{taskId}");
        return result.StatusCode;
    }

    /// <summary>
    /// A null contextId is swapped for an empty Guid, so the route always has three id segments
    /// after the action name.
    /// </summary>
    public async Task<HttpStatusCode> RemovePersonAssignment(Guid parentIssueId, Guid personId, Guid? contextId)
    {
        if (contextId == null)
            contextId = new Guid();
        var result = await _client.DeleteAsync($"{_routeUri}/RemovePersonAssignment/{parentIssueId}/{personId}/{contextId}");
        return result.StatusCode;
    }

    public async Task<HttpStatusCode> RemoveAssigneeGroupAssignment(Guid issueId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveAssigneeGroupAssignment/{issueId}");
        return result.StatusCode;
    }

    public async Task<HttpStatusCode> RemoveObserverGroupAssignment(Guid issueId, Guid observerGroupId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveObserverGroupAssignment/{issueId}/{observerGroupId}");
        return result.StatusCode;
    }

    public async Task<HttpStatusCode> RemoveConfigurationItemAssignment(Guid parentIssueId, Guid configurationItemId)
    {

        var result = await _client.DeleteAsync($"{_routeUri}/RemoveConfigurationItemAssignment/{parentIssueId}/{configurationItemId}");
        return result.StatusCode;
    }

    public async Task<HttpStatusCode> RemoveAssetAssignment(Guid parentIssueId, Guid assetId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveAssetAssignment/{parentIssueId}/{assetId}");
        return result.StatusCode;
    }


    /// <summary>
    /// contextId goes straight into the path; a null Guid? interpolates as an empty string, so
    /// parent P, organization O and no context give .../RemoveOrganizationAssignment/P/O/ with a
    /// trailing slash.
    /// </summary>
    public async Task<HttpStatusCode> RemoveOrganizationAssignment(Guid parentIssueId, Guid organizationId, Guid? contextId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveOrganizationAssignment/{parentIssueId}/{organizationId}/{contextId}");
        return result.StatusCode;
    }

    /// <summary>
    /// Here contextId travels as a query parameter, as in RemoveIssueAssignment.
    /// </summary>
    public async Task<HttpStatusCode> RemoveDocumentAssignment(Guid parentIssueId, Guid documentId, Guid? contextId)
    {

        var result = await _client.DeleteAsync($"{_routeUri}/RemoveDocumentAssignment/{parentIssueId}/{documentId}".SetQueryParam("contextId", contextId));
        return result.StatusCode;
    }

    /// <summary>
    /// Same query-parameter handling of contextId as RemoveDocumentAssignment.
    /// </summary>
    public async Task<HttpStatusCode> RemoveCostCenterAssignmentAsync(Guid parentIssueId, Guid costCenterId, Guid? contextId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveCostCenterAssignment/{parentIssueId}/{costCenterId}".SetQueryParam("contextId", contextId));
        return result.StatusCode;
    }
    /// <summary>
    /// Same path form as RemoveOrganizationAssignment, so a null contextId leaves a trailing slash.
    /// </summary>
    public async Task<HttpStatusCode> RemoveContactAssignment(Guid parentIssueId, Guid contactId, Guid? contextId)
    {

        var result = await _client.DeleteAsync($"{_routeUri}/RemoveContactAssignment/{parentIssueId}/{contactId}/{contextId}");
        return result.StatusCode;
    }

    public Task<ApiResponse<IssueDto>> AssignFileAttachments(AssignAttachmentsToIssueCommand command)
    {
        var target = _routeUri + "/AssignFileAttachments";
        return _client.PostAsync<IssueDto>(target, command);
    }

    /// <summary>
    /// Returns the full ApiResponse rather than just the status code.
    /// </summary>
    public async Task<ApiResponse> RemoveFileAttachmentAssignmentAsync(Guid parentIssueId, Guid fileResourceId)
    {

        return await _client.DeleteAsync($"{_routeUri}/RemoveFileAttachmentAssignment/{parentIssueId}/{fileResourceId}");
    }

    public async Task<HttpStatusCode> RemoveIssueSolutionAssignment(Guid parentIssueId, Guid knowledgeBasePostId)
    {
        var result = await _client.DeleteAsync($"{_routeUri}/RemoveIssueSolutionAssignment/{parentIssueId}/{knowledgeBasePostId}");
        return result.StatusCode;
    }

    /// <summary>
    /// Only the approval id is sent; the issue is not part of this route.
    /// </summary>
    public async Task<HttpStatusCode> RemoveIssueApprovalAsync(Guid approvalId)
    {
        var target = $"{_routeUri}/RemoveIssueApproval/{approvalId}";
        var result = await _client.DeleteAsync(target);
        return result.StatusCode;
    }

    public async Task<HttpStatusCode> RemoveIssueWorkflowStageActionAsync(Guid actionId)
    {
        var target = $"{_routeUri}/RemoveIssueWorkflowStageAction/{actionId}";
        var result = await _client.DeleteAsync(target);
        return result.StatusCode;
    }

    /// <summary>
    /// Cancelling posts with a null body; the action id in the path is all the server receives.
    /// </summary>
    public async Task<HttpStatusCode> CancelIssueWorkflowStageActionAsync(Guid actionId)
    {
        var target = $"{_routeUri}/CancelIssueWorkflowStageAction/{actionId}";
        var result = await _client.PostAsync(target, null);
        return result.StatusCode;
    }

    /// <summary>
    /// Adds include paths to the caller's report query according to the fields the chart uses,
    /// copies the grid fields from the posted form, and returns the report rows. Each check looks
    /// at both ChartField and ChartCategoryField, so a property used as the value or as the
    /// category brings its includes; localized lookups get three paths, down to Name.Entries.
    /// </summary>
    public async Task<ApiResponse<List<ReportDataDto>>> GetReportData(Microsoft.AspNetCore.Http.HttpRequest request, GetIssueReportDataListQuery q, bool withCostCenters, bool withAssigneePersons, bool withAttribute)
    {

        if (q.ChartField.Contains("IssueCategory") || q.ChartCategoryField.Contains("IssueCategory"))
        {
            q.AddWith("IssueCategory");
            q.AddWith("IssueCategory.Name");
            q.AddWith("IssueCategory.Name.Entries");
        }
        if (q.ChartField.Contains("IssueImpact") || q.ChartCategoryField.Contains("IssueImpact"))
        {
            q.AddWith("IssueImpact");
            q.AddWith("IssueImpact.Name");
            q.AddWith("IssueImpact.Name.Entries");
        }
        if (q.ChartField.Contains("IssueUrgency") || q.ChartCategoryField.Contains("IssueUrgency"))
        {
            q.AddWith("IssueUrgency");
            q.AddWith("IssueUrgency.Name");
            q.AddWith("IssueUrgency.Name.Entries");
        }
        if (q.ChartField.Contains("IssueStatus") || q.ChartCategoryField.Contains("IssueStatus"))
        {
            q.AddWith("IssueStatus");
            q.AddWith("IssueStatus.Name");
            q.AddWith("IssueStatus.Name.Entries");
        }
        if (q.ChartField.Contains("IssuePriority") || q.ChartCategoryField.Contains("IssuePriority"))
        {
            q.AddWith("IssuePriority");
            q.AddWith("IssuePriority.Name");
            q.AddWith("IssuePriority.Name.Entries");
        }
        if (q.ChartField.Contains("Reporter") || q.ChartCategoryField.Contains("Reporter"))
        {
            q.AddWith("Reporter");
        }
        if (q.ChartField.Contains("Author") || q.ChartCategoryField.Contains("Author"))
        {
            q.AddWith("Author");
        }
        if (q.ChartField.Contains("ReporterOrganization") || q.ChartCategoryField.Contains("ReporterOrganization"))
        {
            q.AddWith("ReporterOrganization");
        }
        if (q.ChartField.Contains("IssueSLA") || q.ChartCategoryField.Contains("IssueSLA"))
        {
            q.AddWith("IssueSLA");
        }
        if (q.ChartField.Contains("AssigneeGroup") || q.ChartCategoryField.Contains("AssigneeGroup"))
        {
            q.AddWith("AssigneeGroup");
        }
        if (q.ChartField.Contains("CommunicationChannel") || q.ChartCategoryField.Contains("CommunicationChannel"))
        {
            q.AddWith("CommunicationChannel");
            q.AddWith("CommunicationChannel.Name");
            q.AddWith("CommunicationChannel.Name.Entries");
        }
        if (q.ChartField.Contains("ReporterOrganizationalStructure") || q.ChartCategoryField.Contains("ReporterOrganizationalStructure"))
        {
            q.AddWith("ReporterOrganizationalStructure");
        }
        if (q.ChartField.Contains("ConfigurationItems") || q.ChartCategoryField.Contains("ConfigurationItems"))
        {
            q.AddWith("ConfigurationItems");
        }
        if (q.ChartField.Contains("Assets") || q.ChartCategoryField.Contains("Assets"))
        {
            q.AddWith("Assets");
        }
        // These three flags add includes whatever the chart fields are.
        if (withCostCenters)
        {
            q.AddWith("CostCenters");
        }
        if (withAssigneePersons)
        {
            q.AddWith("AssigneePersons");
        }
        if (withAttribute)
        {
            q.AddWith("AttributeValues");
        }
        // When the chart uses an attribute, the attribute and its localized name entries are
        // included; AttributeValues itself is added only when withAttribute is true.
        if (q.ChartCategoryField.Contains("Attribute") || q.ChartField.Contains("Attribute"))
        {
            q.AddWith("AttributeValues.Attribute");
            q.AddWith("AttributeValues.Attribute.Name.Entries");
        }
        var target = _routeUri + "/GetReportData";
        // Custom JS controls sends the following parameters to the server when they are undefined:
        // https://github.com/telerik/kendo-ui-core/blob/f4e53415b64429b08e54207ea239840553221a81/src/kendo.aspnetmvc.ts#L184


        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        // Reading request.Form needs a form-encoded request in ASP.NET Core, which these report
        // calls expect. Each of the five grid fields takes its first form value, or null when it
        // is absent, and Flurl leaves null values out, so only the fields the form posted reach
        // the server. The query object's properties are added after them.
        return await _client.GetAsync<List<ReportDataDto>>(target.SetQueryParams(q));
    }
    /// <summary>
    /// Puts the aggregate and sub-aggregate choices into a time-series query; the form-to-query
    /// handling matches GetReportData, with no include logic.
    /// </summary>
    public async Task<ApiResponse<List<IssuesReportInTimeDataDto>>> GetReportInTimeData(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, int? subAggregateField)
    {
        var q = new GetIssuesReportInTimeDataListQuery()
        {
            Aggregate = issueAggregate,
            SubAggregate = subAggregateField
        };
        var target = _routeUri + "/GetReportInTimeData";
        // Custom JS controls sends the following parameters to the server when they are undefined:
        // https://github.com/telerik/kendo-ui-core/blob/f4e53415b64429b08e54207ea239840553221a81/src/kendo.aspnetmvc.ts#L184


        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<IssuesReportInTimeDataDto>>(target.SetQueryParams(q));
    }


    /// <summary>
    /// A null aggregateField is sent as 6; the other report methods pass a null aggregate through
    /// unchanged.
    /// </summary>
    public async Task<ApiResponse<List<IssuesReportRenewalsDataDto>>> GetReportRenewalsData(Microsoft.AspNetCore.Http.HttpRequest request, int? aggregateField)
    {
        var q = new GetIssuesReportRenewalsDataListQuery()
        {
            Aggregate = aggregateField ?? 6
        };

        var target = _routeUri + "/GetReportRenewalsData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<IssuesReportRenewalsDataDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// SLA expiry report: aggregate and sub-aggregate go into the query, and the grid fields come
    /// from the form as in GetReportData.
    /// </summary>
    public async Task<ApiResponse<List<IssueSLAExpiredDataDto>>> GetReportSLAExpiredData(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, int? subAggregateField)
    {

        var q = new GetReportSLAExpiredDataListQuery()
        {
            Aggregate = issueAggregate,
            SubAggregate = subAggregateField
        };

        var target = _routeUri + "/GetReportSLAExpiredData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<IssueSLAExpiredDataDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Asks for the categories an author has used; limitNumberOfCategories is sent as given, with 0
    /// as the default, and only the content is returned.
    /// </summary>
    public async Task<List<IssueCategoryDto>?> GetIssueCategoriesUsedbyUser(Guid authorId, int limitNumberOfCategories = 0)
    {
        var q = new GetIssueCategoriesUsedbyUserListQuery()
        {
            AuthorId = authorId,
            LimitNumberOfCategories = limitNumberOfCategories

        };
        var target = _routeUri + "/GetIssueCategoriesUsedbyUser";
        var result = await _client.GetAsync<List<IssueCategoryDto>>(target.SetQueryParams(q));


        return result.Content;
    }


    public async Task<ApiResponse<List<IssueSLAAverageTimeDataDto>>> GetReportSLAAverageTimeData(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, int? issueSubAggregate)
    {
        var q = new GetReportSLAAverageTimeDataListQuery()
        {
            Aggregate = issueAggregate,
            SubAggregate = issueSubAggregate
        };

        var target = _routeUri + "/GetReportSLAAverageTimeData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });
        return await _client.GetAsync<List<IssueSLAAverageTimeDataDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Sends unitType with the aggregate; this report has no sub-aggregate.
    /// </summary>
    public async Task<ApiResponse<List<IssueWorkTimeDataDto>>> GetReportWorkTimeData(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, EReportUnitType unitType)
    {
        var q = new GetReportWorkTimeDataListQuery()
        {
            Aggregate = issueAggregate,
            UnitType = unitType
        };

        var target = _routeUri + "/GetReportWorkTimeData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });
        return await _client.GetAsync<List<IssueWorkTimeDataDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// SLA percentage report with the same query and form handling as the SLA expiry report.
    /// </summary>
    public async Task<ApiResponse<List<IssueSLAPercentageDataDto>>> GetReportSLAPercentageData(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, int? subAggregateField)
    {

        var q = new GetReportSLAPercentageDataListQuery()
        {
            Aggregate = issueAggregate,
            SubAggregate = subAggregateField
        };

        var target = _routeUri + "/GetReportSLAPercentageData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<IssueSLAPercentageDataDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Combines the time-series and SLA expiry shape: aggregate and sub-aggregate in the query,
    /// grid fields from the form.
    /// </summary>
    public async Task<ApiResponse<List<IssuesReportInTimeSLAExpiredDataDto>>> GetReportInTimeSLAExpiredData(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, int? subAggregateField)
    {

        var q = new GetReportInTimeSLAExpiredDataListQuery()
        {
            Aggregate = issueAggregate,
            SubAggregate = subAggregateField
        };

        var target = _routeUri + "/GetReportInTimeSLAExpiredData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<IssuesReportInTimeSLAExpiredDataDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// The summary query carries only the aggregate; the grid fields come from the form as
    /// elsewhere.
    /// </summary>
    public async Task<ApiResponse<List<ReportIssueSummaryDataDto>>> GetReportIssueSummary(Microsoft.AspNetCore.Http.HttpRequest request, int? issueAggregate, int? subAggregateField)
    {
        var q = new GetIssuesReportIssuesSummaryDataListQuery()
        {
            Aggregate = issueAggregate
        };

        var target = _routeUri + "/GetReportIssueSummaryData";
        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<ReportIssueSummaryDataDto>>(target.SetQueryParams(q));
    }



    /// <summary>
    /// Generic form of the report calls: the caller supplies the query object and the sub-route
    /// name, and the response is typed as a list of TReportDTO. GetDynamicReportData uses it with
    /// the endpoint GetDynamicReportData and reads the first row.
    /// </summary>
    public async Task<ApiResponse<List<TReportDTO>>> GetReportDataForQuery<TReportDTO, TReportQuery>(
        TReportQuery query,
        Microsoft.AspNetCore.Http.HttpRequest request,
        string endpoint)
        where TReportDTO : BaseDto
        where TReportQuery : BaseListQuery
    {
        var target = $"{_routeUri}/{endpoint}";
        // Custom JS controls sends the following parameters to the server when they are undefined:
        // https://github.com/telerik/kendo-ui-core/blob/f4e53415b64429b08e54207ea239840553221a81/src/kendo.aspnetmvc.ts#L184

        target =
            target.SetQueryParams(
                new
                {
                    group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                });

        return await _client.GetAsync<List<TReportDTO>>(target.SetQueryParams(query));
    }

    /// <summary>
    /// Builds a fresh grid query rather than sending _queryDto: includes and most For filters are
    /// copied from _queryDto, paging, sorting and filtering come from the incoming request, and
    /// explicit page and pageSize arguments override the request's values.
    /// </summary>
    public async Task<ApiResponse<List<IssueGridInlineDto>>> GetAllForGrid(Microsoft.AspNetCore.Http.HttpRequest request, int? top = null, List<Guid>? ids = null, Guid? issueTypeId = null, int? page = null, int? pageSize = null, string? globalSearch = null)
    {
        var q = new GetIssueGridInlineListQuery();

        // With is null when nothing has been queued, hence the check before copying.
        if (_queryDto.With != null)
            _queryDto.With.ForEach(x => q.AddWith(x));

        // Top and IssueIds keep the query's defaults unless arguments are given, while IssueTypeId
        // is always written, with null when no issueTypeId is passed.
        if (top.HasValue)
            q.Top = top.Value;

        if (ids != null)
            q.IssueIds = ids;
        q.IssueTypeId = issueTypeId;
        // Copies the filters set by the For methods one by one; CostCenterId and IssueTypeId from
        // _queryDto are not among them.
        q.AssetId = _queryDto.AssetId;
        q.ConfigurationItemId = _queryDto.ConfigurationItemId;
        q.IssueReporterId = _queryDto.IssueReporterId;
        q.IssueReporterOrganizationId = _queryDto.IssueReporterOrganizationId;
        q.IssueAuthorId = _queryDto.IssueAuthorId;
        q.IssueAssigneePersonId = _queryDto.IssueAssigneePersonId;
        q.ReportId = _queryDto.ReportId;
        q.ReportGroupingObjectId = _queryDto.ReportGroupingObjectId;
        q.ReportSubGroupingObjectId = _queryDto.ReportSubGroupingObjectId;
        q.ColumnName = _queryDto.ColumnName;
        q.OnlyOpenIssues = _queryDto.OnlyOpenIssues;
        q.CreatedLaterThan = _queryDto.CreatedLaterThan;
        q.GlobalSearch = globalSearch;
        // page and pageSize are sent as strings, so page 3 and pageSize 50 replace the request's
        // values with "3" and "50".
        var dataSourceRequest = request.GetDataSourceRequestAsQueryParams();
        if (page != null)
            dataSourceRequest.page = page.Value.ToString();
        if (pageSize != null)
            dataSourceRequest.pageSize = pageSize.Value.ToString();

        var target = _routeUri + "/GetAllForGrid";
        target = target.SetQueryParams(dataSourceRequest);

        // viewDefinitionId is read from the URL query of the incoming request, not from its form;
        // a missing value or one that fails IsGuid leaves it null.
        Guid? viewDefinitionId = null;
        if (request.Query.ContainsKey("viewDefinitionId"))
        {
            string? viewDefinitionIdString = (string?)request.Query["viewDefinitionId"] ?? "";
            if (viewDefinitionIdString.IsGuid())
                viewDefinitionId = new Guid(viewDefinitionIdString);
        }

        q.ViewDefinitionId = viewDefinitionId;

        // Raises the timeout of the shared HttpClient to ten minutes for this grid query, which
        // also affects later calls on that client. HttpClient throws when Timeout is changed after
        // it has sent a request, so the exception is swallowed and the call goes on with the
        // timeout already in place.
        try
        {
            _client.httpClient.Timeout = new TimeSpan(0, 10, 0);
        }
        catch
        {


        }
        // Grid state is added first and the grid query's properties after it.
        return await _client.GetAsync<List<IssueGridInlineDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Global search copies only the includes, the open-issues and created-after filters and the
    /// search text; asset, reporter, assignee and report filters set by For methods are not sent.
    /// </summary>
    public async Task<ApiResponse<List<IssueGlobalSearchInlineDto>>> GetAllForGlobalSearch(Microsoft.AspNetCore.Http.HttpRequest request, string globalSearch)
    {
        var q = new GetIssueGridInlineListQuery();

        if (_queryDto.With != null)
            _queryDto.With.ForEach(x => q.AddWith(x));


        q.OnlyOpenIssues = _queryDto.OnlyOpenIssues;
        q.CreatedLaterThan = _queryDto.CreatedLaterThan;
        q.GlobalSearch = globalSearch;
        var dataSourceRequest = request.GetDataSourceRequestAsQueryParams();


        var target = _routeUri + "/GetAllForGlobalSearch";
        target = target.SetQueryParams(dataSourceRequest);

        // Same ten-minute timeout change, with the same swallowed exception, as in GetAllForGrid.
        try
        {
            _client.httpClient.Timeout = new TimeSpan(0, 10, 0);
        }
        catch
        {


        }
        return await _client.GetAsync<List<IssueGlobalSearchInlineDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Sends the date range and asset filter as a reservation query; unlike the report methods, it
    /// reads the form only when the request has form content, so it also accepts requests without a
    /// form body.
    /// </summary>
    public async Task<ApiResponse<List<ReservationDto>>> GetAllReservations(Microsoft.AspNetCore.Http.HttpRequest request, DateTime? startDate, DateTime? endDate, List<Guid>? assetFilter = null)
    {
        var query = new GetReservationListQuery();
        query.StartDate = startDate;
        query.EndDate = endDate;
        query.AssetFilter = assetFilter;
        var target = _routeUri + "/GetAllReservations";

        // Custom JS controls sends the following parameters to the server when they are undefined:
        // https://github.com/telerik/kendo-ui-core/blob/f4e53415b64429b08e54207ea239840553221a81/src/kendo.aspnetmvc.ts#L184
        if (request.HasFormContentType)
        {
            target =
                target.SetQueryParams(
                    new
                    {
                        group = request.Form.TryGetValue("group", out var reportGroup) ? reportGroup.First() : null,
                        page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                        pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                        sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                        filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
                    });
        }

        return await _client.GetAsync<List<ReservationDto>>(target.SetQueryParams(query));
    }

    /// <summary>
    /// Sends the dates and the configuration item filter as query parameters, with no grid fields.
    /// </summary>
    public async Task<ApiResponse<List<PlannedChangesDto>>> GetAllPlannedChanges(Microsoft.AspNetCore.Http.HttpRequest request, DateTime? startDate, DateTime? endDate, List<Guid>? configurationItemFilter = null)
    {
        var query = new GetPlannedChangesListQuery();
        query.StartDate = startDate;
        query.EndDate = endDate;
        query.СonfigurationItemFilter = configurationItemFilter;
        var target = _routeUri + "/GetAllPlannedChanges";
        return await _client.GetAsync<List<PlannedChangesDto>>(target.SetQueryParams(query));
    }

    /// <summary>
    /// Grid state comes from the request through GetDataSourceRequestAsQueryParams, then the
    /// caller's conflict query is added.
    /// </summary>
    public async Task<ApiResponse<List<ReservationDto>>> GetReservationConflicts(Microsoft.AspNetCore.Http.HttpRequest request, GetReservationConflictListQuery command)
    {
        var target = _routeUri + "/GetReservationConflicts";

        var dataSourceRequest = request.GetDataSourceRequestAsQueryParams();
        target = target.SetQueryParams(dataSourceRequest);

        return await _client.GetAsync<List<ReservationDto>>(target.SetQueryParams(command));
    }

    /// <summary>
    /// Posts the cancellation command and returns an untyped response.
    /// </summary>
    public Task<ApiResponse> CancelReservation(CancelReservationCommand command)
    {
        var target = _routeUri + "/CancelReservation";
        return _client.PostAsync(target, command);
    }


    /// <summary>
    /// Grid state from the request goes first. Every customFilters value from the incoming query
    /// string is forwarded as a repeated parameter, and a non-null filterUrl then replaces any
    /// filter the grid state set, since Flurl's SetQueryParam overwrites a parameter of the same
    /// name.
    /// </summary>
    public async Task<ApiResponse<List<IssueListInlineDto>>> GetAllForList(Microsoft.AspNetCore.Http.HttpRequest request, GetIssueListInlineListQuery q, string? filterUrl = null)
    {


        var target = _routeUri + "/GetAllForList";
        var dataSourceRequest = request.GetDataSourceRequestAsQueryParams();
        target = target.SetQueryParams(dataSourceRequest);

        if (request.Query.ContainsKey("customFilters"))
        {
            target = target.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
        }


        if (filterUrl != null)
        {
            target = target.SetQueryParam("filter", filterUrl, false);
        }

        return await _client.GetAsync<List<IssueListInlineDto>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Same query-building steps as GetAllForList, aimed at the related-issue list endpoint.
    /// </summary>
    public async Task<ApiResponse<List<IssueRelatedIssueDto>>> GetAllIssueRelatedIssueForList(Microsoft.AspNetCore.Http.HttpRequest request, GetIssueRelatedIssueInlineListQuery q, string? filterUrl = null)
    {

        var target = _routeUri + "/GetAllIssueRelatedIssueForList";
        var dataSourceRequest = request.GetDataSourceRequestAsQueryParams();
        target = target.SetQueryParams(dataSourceRequest);

        if (request.Query.ContainsKey("customFilters"))
        {
            target = target.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
        }


        if (filterUrl != null)
        {
            target = target.SetQueryParam("filter", filterUrl, false);
        }

        return await _client.GetAsync<List<IssueRelatedIssueDto>>(target.SetQueryParams(q));
    }
    /// <summary>
    /// Sends the issue ids in a protocol query and returns only result.Content, dropping the
    /// status.
    /// </summary>
    public async Task<List<IssueProtocolDto>?> GetIssueProtocol(List<Guid> issueIds)
    {
        var q = new GetIssueProtocolListQuery()
        {
            IssueIds = issueIds
        };

        var target = _routeUri + "/GetIssueProtocolList";
        var result = await _client.GetAsync<List<IssueProtocolDto>>(target.SetQueryParams(q));
        return result.Content;
    }
    /// <summary>
    /// Dynamic reports come back from the generic helper as a list and only the first row is used;
    /// null content or an empty list gives null.
    /// </summary>
    public async Task<ReportDataDynamicDto?> GetDynamicReportData(Microsoft.AspNetCore.Http.HttpRequest request, Guid reportType, int? aggregateField, int? subAggregateField)
    {
        var q = new GetDynamicReportDataQuery()
        {
            ReportType = reportType,
            AggregateField = aggregateField,
            SubAggregateField = subAggregateField
        };

        var result = await this.GetReportDataForQuery<ReportDataDynamicDto, GetDynamicReportDataQuery>(q, request, "GetDynamicReportData");
        return result.Content?.FirstOrDefault();
    }
    /// <summary>
    /// Same shape as GetIssueProtocol, for attachment protocols.
    /// </summary>
    public async Task<List<IssueAttachmentProtocolDto?>?> GetIssueAttachmentProtocolList(List<Guid> issueIds)
    {
        var q = new GetIssueAttachmentProtocolListQuery()
        {
            IssueIds = issueIds
        };

        var target = _routeUri + "/GetIssueAttachmentProtocolList";
        var result = await _client.GetAsync<List<IssueAttachmentProtocolDto?>?>(target.SetQueryParams(q));
        return result.Content;
    }

    /// <summary>
    /// Posts with no body; the issue id in the path is all the server receives.
    /// </summary>
    public Task<ApiResponse> UserPreviewIssue(Guid issueId)
    {
        var target = _routeUri + $"/UserPreviewIssue/{issueId}";
        return _client.PostAsync(target, null);
    }

    /// <summary>
    /// The issue id goes in the path and the full typed response is returned.
    /// </summary>
    public Task<ApiResponse<List<IssueListInlineDto>>> GetAllOpenRelatedIssues(Guid issueId)
    {
        var target = _routeUri + $"/GetAllOpenRelatedIssues/{issueId}";
        return _client.GetAsync<List<IssueListInlineDto>>(target);
    }

    /// <summary>
    /// Approval, task and workflow stage action creation each post a command and return the issue
    /// as IssueDto.
    /// </summary>
    public Task<ApiResponse<IssueDto>> CreateIssueApproval(CreateIssueApprovalCommand c)
    {
        var target = _routeUri + "/CreateIssueApproval";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> AddTask(CreateIssueTaskCommand c)
    {
        var target = _routeUri + "/AddTask";
        return _client.PostAsync<IssueDto>(target, c);
    }

    public Task<ApiResponse<IssueDto>> CreateIssueWorkflowStageAction(CreateIssueWorkflowStageActionCommand c)
    {
        var target = _routeUri + "/CreateIssueWorkflowStageAction";
        return _client.PostAsync<IssueDto>(target, c);
    }

    /// <summary>
    /// Sends the id in a query object rather than in the path.
    /// </summary>
    public async Task<ApiResponse<IssueWidgetAttributeDto>> GetIssueAttributeWidget(Guid id)
    {
        var target = _routeUri + "/GetIssueAttributeWidget";

        var q = new GetIssueAttributeWidgetQuery()
        {
            Id = id
        };

        return await _client.GetAsync<IssueWidgetAttributeDto>(target.SetQueryParams(q));
    }

    /// <summary>
    /// The access key is Base64Url-encoded into the query object, as in GetAnonymousAsync, and sent
    /// with the tenant id.
    /// </summary>
    public async Task<ApiResponse<IssueWidgetAttributeDto>> GetIssueAttributeWidgetAnonymously(string accessKey, Guid tenantId)
    {
        var target = _routeUri + "/GetIssueAttributeWidgetAnonymously";

        var q = new GetIssueAttributeWidgetAnonymouslyQuery()
        {
            AccessKey = Base64UrlEncoder.Encode(accessKey),
            TenantId = tenantId
        };

        return await _client.GetAsync<IssueWidgetAttributeDto>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Awaits an ApiResponse but returns it as the DTO type, which relies on a conversion defined
    /// on ApiResponse; the other getters below that return a bare DTO or id work the same way.
    /// </summary>
    public async Task<IssueAccessPermisssionListWidgetDataDto?> GetIssueAccessPermisssionListWidgetData(Guid issueId, bool withIssueCustomAttributes)
    {
        var target = _routeUri + "/GetIssueAccessPermisssionListWidgetData";
        var q = new GetIssueAccessPermisssionListWidgetDataQuery();
        q.IssueId = issueId;
        q.WithIssueCustomAttributes = withIssueCustomAttributes;
        return await _client.GetAsync<IssueAccessPermisssionListWidgetDataDto>(target.SetQueryParams(q));
    }

    public async Task<IssueStatusStatisticViewWidgetDto?> GetIssueStatusStatisticViewWidgetData(Guid issueId)
    {
        var target = _routeUri + "/GetIssueStatusStatisticViewWidgetData";
        var q = new GetIssueStatusStatisticViewWidgetDataQuery();
        q.IssueId = issueId;
        return await _client.GetAsync<IssueStatusStatisticViewWidgetDto>(target.SetQueryParams(q));
    }

    public async Task<AccessPermissionCompareDto?> GetIssueAccessPermisssionCompareWidgetData(Guid issueId)
    {
        var target = _routeUri + "/GetIssueAccessPermisssionCompareWidgetData";
        var q = new GetIssueAccessPermissionCompareWidgetDataQuery();
        q.IssueId = issueId;
        return await _client.GetAsync<AccessPermissionCompareDto>(target.SetQueryParams(q));
    }

    /// <summary>
    /// The caller builds the query; only the sub-route is added here.
    /// </summary>
    public async Task<ApiResponse<IssueWidgetPersonBlockDto>> GetIssuePersonsWidget(GetIssuePersonsWidgetQuery q)
    {
        var target = _routeUri + "/GetIssuePersonsWidget";

        return await _client.GetAsync<IssueWidgetPersonBlockDto>(target.SetQueryParams(q));
    }

    public async Task<ApiResponse<IssueWidgetBlockDto>> GetIssueBlockWidget(GetIssueBlockWidgetQuery q)
    {
        var target = _routeUri + "/GetIssueBlockWidget";

        return await _client.GetAsync<IssueWidgetBlockDto>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Posts the template command and returns the created issue typed as IssueDto.
    /// </summary>
    public async Task<ApiResponse<IssueDto>> CreateFromTemplateAsync(CreateIssueFromTemplateCommand command)
    {
        var target = _routeUri + "/CreateFromTemplate";
        return await _client.PostAsync<IssueDto>(target, command);
    }

    /// <summary>
    /// slaId goes in the path and the post has no body.
    /// </summary>
    public Task<ApiResponse> CancelSLA(Guid slaId)
    {
        string target = _routeUri + $"/CancelSLA/{slaId}";
        return _client.PostAsync(target, null);
    }

    public Task<ApiResponse> EditIssueSLADefinition(EditIssueSLADefinitionCommand command)
    {
        string target = _routeUri + "/EditIssueSLADefinition";
        return _client.PostAsync(target, command);
    }

    public Task<ApiResponse> UpdateIssueWorkflowStageAction(UpdateIssueWorkflowStageActionCommand command)
    {
        string target = _routeUri + "/UpdateIssueWorkflowStageAction";
        return _client.PostAsync(target, command);
    }

    public Task<ApiResponse> ChangeIssueType(ChangeIssueTypeCommand command)
    {
        string target = _routeUri + "/ChangeIssueType";
        return _client.PostAsync(target, command);
    }

    /// <summary>
    /// Asks for chosen properties of one issue by name and returns result.Content, keyed by
    /// property name.
    /// </summary>
    public async Task<Dictionary<string, object>> GetIssueSelectedProperties(Guid id, List<string> propertyName)
    {
        var q = new GetIssueSelectedPropertiesQuery()
        {
            Id = id,
            PropertyName = propertyName
        };

        var result = await _client.GetAsync<Dictionary<string, object>>((_routeUri + "/GetIssueSelectedProperties").SetQueryParams(q));
        return result.Content;
    }


    /// <summary>
    /// The endpoint answers with a list, and its first element is returned; null content or an
    /// empty list gives null.
    /// </summary>
    public async Task<int?> GetIssueAuthorITMAgentIdQuery(Guid issueId)
    {
        var q = new GetIssueAuthorITMAgentIdQuery()
        {
            IssueId = issueId
        };
        string target = _routeUri + "/GetIssueAuthorITMAgentIdQuery";
        return (await _client.GetAsync<List<int?>>(target.SetQueryParams(q))).Content?.FirstOrDefault();
    }

    public async Task<Guid?> GetIssueAuthorAgentAssetId(Guid issueId)
    {
        var q = new GetIssueAuthorAgentAssetIdQuery()
        {
            IssueId = issueId
        };
        string target = _routeUri + "/GetIssueAuthorAgentAssetIdQuery";
        return (await _client.GetAsync<List<Guid?>>(target.SetQueryParams(q))).Content?.FirstOrDefault();
    }

    /// <summary>
    /// The ids arrive as strings and are parsed with new Guid, which throws FormatException for a
    /// string that is not a Guid.
    /// </summary>
    public async Task<List<Guid>> GetObserverIds(Guid issueId)
    {
        var q = new GetObserverIdsListQuery()
        {
            IssueId = issueId
        };

        var result = await _client.GetAsync<List<string>>((_routeUri + "/GetObserverIds").SetQueryParams(q));
        return result.Content.Select(x => new Guid(x)).ToList();
    }

    /// <summary>
    /// Returns the response converted to List&lt;Guid&gt; through the ApiResponse conversion, not
    /// by reading Content.
    /// </summary>
    public async Task<List<Guid>?> GetAssigneePersonIds(Guid issueId)
    {
        string target = _routeUri + "/GetAssigneePersonIds";

        var q = new GetIssueAssigneePersonIdsQuery()
        {
            IssueId = issueId
        };

        return await _client.GetAsync<List<Guid>>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Returns only result.Content as the yes or no answer.
    /// </summary>
    public async Task<bool> CheckObservePerson(Guid issueId, Guid personId)
    {
        string target = _routeUri + "/CheckObservePerson";

        var q = new CheckObservePersonIssueQuery()
        {
            IssueId = issueId,
            PersonId = personId
        };

        var result = await _client.GetAsync<bool>(target.SetQueryParams(q));
        return result.Content;
    }

    /// <summary>
    /// Same list-then-first-element pattern as GetIssueAuthorITMAgentIdQuery.
    /// </summary>
    public async Task<bool?> GetIsIssueServiceByWorkflowStageActions(Guid issueId)
    {
        var q = new GetIsIssueServiceByWorkflowStageActionsQuery()
        {
            IssueId = issueId
        };
        string target = _routeUri + "/GetIsIssueServiceByWorkflowStageActions";
        return (await _client.GetAsync<List<bool?>>(target.SetQueryParams(q))).Content?.FirstOrDefault();
    }

    /// <summary>
    /// Returns the response converted to Guid?, not through the list-then-first pattern of the
    /// agent getters.
    /// </summary>
    public async Task<Guid?> GetAssigneeGroupId(Guid issueId)
    {
        string target = _routeUri + "/GetAssigneeGroupId";

        var q = new GetIssueAssigneeGroupIdQuery()
        {
            IssueId = issueId
        };


        return await _client.GetAsync<Guid?>(target.SetQueryParams(q));
    }

    public async Task<Guid?> GetFirstOpenIssueIdReportedByInCategory(Guid reporterId, Guid categoryId)
    {
        var q = new GetFirstOpenIssueIdReportedByInCategoryQuery()
        {
            ReporterId = reporterId,
            IssueCategoryId = categoryId
        };
        string target = _routeUri + "/GetFirstOpenIssueIdReportedByInCategory";
        return await _client.GetAsync<Guid?>(target.SetQueryParams(q));
    }
    /// <summary>
    /// Adds the questionnaire flag to the same reporter and category lookup as
    /// GetFirstOpenIssueIdReportedByInCategory.
    /// </summary>
    public async Task<Guid?> GetFirstNotConfirmIssueIdReportedByInCategory(Guid reporterId, Guid categoryId, bool isQuestionnaireFill)
    {
        var q = new GetFirstNotConfirmIssueIdReportedByInCategoryQuery()
        {
            ReporterId = reporterId,
            IssueCategoryId = categoryId,
            IsQuestionnaireFill = isQuestionnaireFill
        };
        string target = _routeUri + "/GetFirstNotConfirmIssueIdReportedByInCategory";
        return await _client.GetAsync<Guid?>(target.SetQueryParams(q));
    }

    /// <summary>
    /// Posts to the CreateAonymous sub-route, as spelled, and returns the anonymous confirmation
    /// DTO.
    /// </summary>
    public async Task<ApiResponse<Web.DTO.HelpDesk.Issues.AnonymousIssueConfirmationDto>> CreateAnonymous(CreateAnonymousIssueCommand c)
    {
        var target = _routeUri + "/CreateAonymous";
        return await _client.PostAsync<Web.DTO.HelpDesk.Issues.AnonymousIssueConfirmationDto>(target, c);
    }

    /// <summary>
    /// Builds the URL with Flurl's AppendPathSegment with fullyEncode false, adds the issue id
    /// through a query object and turns the Url back into a string for the client.
    /// </summary>
    public async Task<ApiResponse<List<Web.DTO.Core.Person.AssigneePersonWithAbsentPersonDto>>> GetAllRelatedToIssueWithAbsentPerson(Microsoft.AspNetCore.Http.HttpRequest request, Guid issueId)
    {
        return await _client.GetAsync<List<Web.DTO.Core.Person.AssigneePersonWithAbsentPersonDto>>(_routeUri.AppendPathSegment("GetAllAssigneePersonsWithAbsentPerson", false).SetQueryParams(new GetAssigneePersonsWithAbsentPersonQuery() { IssueId = issueId }).ToString());
    }
    /// <summary>
    /// Same URL building as GetAllRelatedToIssueWithAbsentPerson, against its own sub-route with a
    /// query of its own type.
    /// </summary>
    public async Task<ApiResponse<List<Web.DTO.Core.Person.AssigneePersonWithAbsentPersonDto>>> GetAllRelatedJiraAssigness(Microsoft.AspNetCore.Http.HttpRequest request, Guid issueId)
    {
        return await _client.GetAsync<List<Web.DTO.Core.Person.AssigneePersonWithAbsentPersonDto>>(_routeUri.AppendPathSegment("GetAllRelatedJiraAssigness", false).SetQueryParams(new GetAllRelatedJiraAssignessQuery() { IssueId = issueId }).ToString());
    }
}
