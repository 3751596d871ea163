/*
 * Stores and updates help-desk issues: it maps the domain Issue onto the IssueEF entity with
 * AutoMapper and writes it through the EF Core context. Writes take two forms. ExecuteUpdate
 * methods send one UPDATE straight to the database and bypass the change tracker. Find-and-assign
 * methods change the tracked entity, and either call SaveChangesAsync, which flushes every pending
 * change in the context, or leave saving to a later call. Adding and editing turn empty Guid
 * foreign keys into null. The class also publishes string constants that name filter attributes
 * and filter values.
 */
using AutoMapper;

using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository(EntityContext context, IMapper mapper)
		 : CRUDDAORepository<Issue, IssueEF>(context, mapper)
{
	#region Filter attribute names
	/// <summary>
	/// Attribute names for filtering issues; each holds the exact text that is matched, so changing
	/// a value changes what callers must send.
	/// </summary>
	public const string CATEGORY_FULL_PATH_NAME_ATTRIUBUTE_NAME = "CategoryFullPathName";
	public const string CATEGORY_ROOT_NAME = "IssueRootCategoryName";

	public const string COST_CENTERS_ATTRIUBUTE_NAME = "CostCenters";
	public const string CONFIGURATION_ITEMS_ATTRIUBUTE_NAME = "ConfigurationItems";
	public const string ASSETS_ATTRIUBUTE_NAME = "Assets";
	public const string ASSIGNEE_PERSON_ATTRIUBUTE_NAME = "AssigneePersons";
	public const string OBSERVERS_ATTRIUBUTE_NAME = "Observers";

	public const string RESOLUTION_TIME_ATTRIBUTE_NAME = "ResolutionTime";
	public const string RESPONSE_TIME_ATTRIBUTE_NAME = "ResponseTime";
	public const string RESOLUTION_TIME_MINUTES = "ResolutionTimeMinutes";
	public const string RESPONSE_TIME_MINUTES = "ResponseTimeMinutes";
	public const string RESOLUTION_TIME_PERCENTAGE = "ResolutionTimePercentage";
	public const string RESPONSE_TIME_PERCENTAGE = "ResponseTimePercentage";

	/// <summary>
	/// From here the constants are typed with the String alias instead of string; both are the same
	/// type.
	/// </summary>
	public const String DOCUMENTS_ATTRIBUTE_NAME = "DocumentsFormatted";
	public const String COST_CENTERS__FORMATTED_ATTRIUBUTE_NAME = "CostCentersFormatted";
	public const String ISSUES_FORMATTED_ATTRIBUTE_NAME = "IssuesFormatted";
	public const String CHILD_ISSUES_FORMATTED_ATTRIBUTE_NAME = "ChildIssuesFormatted";
	public const String PARENT_ISSUES_FORMATTED_ATTRIBUTE_NAME = "ParentIssuesFormatted";
	public const String ORGANIZATIONS_FORMATTED_ATTRIBUTE_NAME = "OrganizationsFormatted";
	public const String SERVICE_COMPANIES_FORMATTED_ATTRIBUTE_NAME = "ServiceCompaniesFormatted";
	public const String AUTHOR_NAME_ATTRIBUTE_NAME = "AuthorName";
	public const String REPORTER_NAME_ATTRIBUTE_NAME = "ReporterName";
	public const String REPORTER_ORGANIZATION_NAME_ATTRIBUTE_NAME = "ReporterOrganizationName";

	public const String REPORTER_LOCATION_STRUCTURE_NAME_ATTRIBUTE_NAME = "ReporterLocationStructureName";
	public const String REPORTER_LOCATION_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME = "ReporterLocationStructureFullName";

	public const String REPORTER_ORGANIZATIONAL_STRUCTURE_NAME_ATTRIBUTE_NAME = "ReporterOrganizationalStructureName";
	public const String REPORTER_ORGANIZATIONAL_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME = "ReporterOrganizationalStructureFullName";
	public const String PERORTER_LOCATION_STRUCTURE_TERRITORIAL_CODE = "ReporterLocationStructureTerritorialCode";
	public const String ASSIGNEE_GROUP_NAME_ATTRIBUTE_NAME = "AssigneeGroupName";
	public const String RESUMED_IN_HISTORY = "ResumedInHistory";
	public const String LAST_COMMENT_DATE_ATTRIBUTE_NAME = "LastCommentDate";
	public const String PERSONS_FORMATED = "PersonsFormatted";
	public const String ASSIGNEE_PERSONS_FORMATED = "AssigneePersonsFormatted";
	public const String ISSUE_ASSIGNEE_PERSON = "IssueAssigneePerson";

	public const String OBSERVERS_FORMATED = "ObserversFormatted";
	public const String WORK_LOG_CREATED_DATE = "IssueWorkLogCreatedDate";
	public const String CREATEDDATE_DAYSCOUNT = "CreatedDateDaysCount";
	public const String CLOSEDDATE_DAYSCOUNT = "ClosedDateDaysCount";
	public const String DUEDATE_DAYSCOUNT = "DueDateDaysCount";
	public const String DUEDATESLA_DAYSCOUNT = "DueDateSLADaysCount";
	public const String WORK_LOG_CREATED_DATE_DAYSCOUNT = "IssueWorkLogCreatedDateDaysCount";
	public const String EXPIRED_IN_RESOLUTION = "ExpiredInResolution";
	public const String EXPIRED_IN_RESPONSE = "ExpiredInResponse";
	public const String EXPIRED_IN_SLA = "ExpiredInSLA";
	public const String RESOLUTION_ELAPSED_TIME = "ResolutionElapsedTime";
	public const String RESPONSE_ELAPSED_TIME = "ResponseElapsedTime";
	public const String RESOLUTION_ELAPSED_TIME_PERCENTAGE = "ResolutionElapsedTimePercentage";
	public const String RESPONSE_ELAPSED_TIME_PERCENTAGE = "ResponseElapsedTimePercentage";
	/// <summary>
	/// Holds the same text as RESPONSE_TIME_ATTRIBUTE_NAME, so both constants match the same
	/// attribute.
	/// </summary>
	public const String RESPONSE_TIME = "ResponseTime";
	public const String WORKLOG_TIME = "WorkLogTime";
	public const String WORKFLOW = "WorkflowName";
	public const String WORKFLOWSTAGE = "WorkflowStageName";
	public const String SERVICE_RECIPIENT = "ServiceRecipientName";

	public const String REPORTER_USER_GROUP = "ReporterUserGroupName";
	public const String MY_ISSUE_FILTER = "MyIssue";
	public const String ISSUE_OF_MY_SUBORDINATES = "IssueOfMySubordinates";
	public const String ISSUE_OF_MY_DIRECT_SUBORDINATES = "IssueOfMyDirectSubordinates";

	/// <summary>
	/// Upper-case values, unlike the attribute names above.
	/// </summary>
	public const String AUTHOR_VALUE = "AUTHOR";
	public const String REPORTER_VALUE = "REPORTER";
	public const String OBSERVER_VALUE = "OBSERVER";
	public const String SERVICE_RECIPIENT_VALUE = "SERVICERECIPIENT";
	public const String OBSERVER_GROUP_VALUE = "OBSERVERGROUP";
	public const String ACCEPTEE_PERSON_VALUE = "ACCEPTEEPERSON";
	public const String PENDING_ACCEPTEE_PERSON_VALUE = "PENDINGACCEPTEEPERSON";
	public const String STAGE_ACTION_PERSON_VALUE = "STAGEACTIONPERSON";
	public const String PENDING_STAGE_ACTION_PERSON_VALUE = "PENDINGSTAGEACTIONPERSON";
	public const String ASSIGNEE_PERSON_VALUE = "ASSIGNEEPERSON";
	public const String ASSIGNEE_GROUPS_VALUE = "ASSIGNEEGROUPS";

	public const String LAST_COMMENT_RESOVE_DESCRIPTION_CONTENT = "LastCommentResolveDescriptionContent";
	public const String LAST_COMMENT_RESOVE_DESCRIPTION_DATE = "LastCommentResolveDescriptionDate";
	public const String LAST_COMMENT_CLOSE_DESCRIPTION_CONTENT = "LastCommentCloseDescriptionContent";
	public const String LAST_COMMENT_CLOSE_DESCRIPTION_DATE = "LastCommentCloseDescriptionDate";
	public const String HORIZON_FILTER = "HorizonFilter";
	public const String ATTRIBUTES = "Attributes";

	#endregion
	#region Horizon filter attribute names
	public const String ASSIGNEE_MANAGER_ID = "AssigneeManagerId";
	public const String ASSIGNEE_JOB_TITLE = "AssigneeJobTitle";
	public const String SUBCONTRACTOR_ID = "SubcontractorId";
	#endregion

	#region SLA

	public const int SLACANCELLED = 2;

    #endregion SLA

    /// <summary>
    /// Hands the base CRUD class the Issue set, so the inherited operations work on IssueEF rows.
    /// </summary>
    protected override DbSet<IssueEF> GetEntityRepository()
		=> _context.Issue;

	/// <summary>
	/// Which row comes first is left to the database, because the query has no ordering.
	/// </summary>
	public async Task<Guid?> GetFirstId()
	{
        var id = await _context.Issue.Select(x => x.Id).FirstOrDefaultAsync();
        // FirstOrDefaultAsync gives Guid.Empty when the table is empty, and that is reported as
        // null, not as an id.
        if (id != default(Guid))
            return id;
        return null;
    }

	/// <summary>
	/// Adds the entity to the context without saving; the insert happens on the next
	/// SaveChangesAsync.
	/// </summary>
	public override Task AddAsync(Issue dao)
	{
		var entity = mapper.Map<IssueEF>(dao);
		#region "Forame ref integr"

		// An unset domain reference can map to Guid.Empty. Storing null instead keeps the row from
		// pointing at a key that has no related row. Example: IssueCategoryId 00000000-… becomes
		// null, while a real id passes through unchanged.
		if (entity.IssueCategoryId == default(Guid))
			entity.IssueCategoryId = null;
		if (entity.IssueImpactId == default(Guid))
			entity.IssueImpactId = null;
		if (entity.IssueStatusId == default(Guid))
			entity.IssueStatusId = null;
		if (entity.IssuePriorityId == default(Guid))
			entity.IssuePriorityId = null;
		if (entity.IssueUrgencyId == default(Guid))
			entity.IssueUrgencyId = null;
		#endregion
		// DbSet.AddAsync returns a ValueTask, and AsTask adapts it to the Task this override must
		// return.
		return GetEntityRepository().AddAsync(entity).AsTask();
	}

	/// <summary>
	/// Runs its UPDATE at once and synchronously, with no SaveChanges. An issue instance already
	/// tracked keeps the old DueDate in memory. An unknown id updates zero rows and raises no
	/// error. A null dueDate clears the column.
	/// </summary>
	public void EditDueDate(Guid issueId, DateTime? dueDate)
	{
		_context.Issue.Where(x => x.Id == issueId)
			.ExecuteUpdate(x => x.SetProperty(p => p.DueDate, dueDate));
	}

	/// <summary>
	/// Same immediate, untracked update as EditDueDate, aimed at DueDateSLA.
	/// </summary>
	public void EditDueDateSLA(Guid issueId, DateTime? dueDate)
	{
		_context.Issue.Where(x => x.Id == issueId)
			.ExecuteUpdate(x => x.SetProperty(p => p.DueDateSLA, dueDate));
	}

	public async Task CopyDueDateTODueDateSLA()
	{
		// One bulk statement sets DueDateSLA to the issue's own DueDate for every issue that has
		// at least one SLA whose definition's SLAAction equals 1 as an int. Issues without such an
		// SLA are left unchanged.
		await _context.Issue.Where(x => x.IssueSLA.Any(s => (int)s.SLADefinition.SLAAction == 1))
					.ExecuteUpdateAsync(x => x.SetProperty(s => s.DueDateSLA, s => s.DueDate));
	}

	/// <summary>
	/// The update runs as soon as the task is awaited, and its row count is discarded.
	/// </summary>
	public Task EditEmailId(Guid issueId, string emailId)
	{
		return _context.Issue.Where(x => x.Id == issueId)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.EmailId, emailId));
	}

	public override async Task EditAsync(Issue dao)
    {
        // FindAsync returns the already-tracked instance if there is one, so the mapping below
        // edits that object.
        var entity = await GetEntityRepository().FindAsync(dao.Id);
        await MapOntoTrackedAsync(entity, () => mapper.Map(dao, entity));
        #region "Forame ref integr"
        // The empty-key cleanup must run after the mapping, since the mapping is what can write
        // Guid.Empty into these keys. Nothing is saved here.
        if (entity.IssueCategoryId == default(Guid))
            entity.IssueCategoryId = null;
        if (entity.IssueImpactId == default(Guid))
            entity.IssueImpactId = null;
        if (entity.IssueStatusId == default(Guid))
            entity.IssueStatusId = null;
        if (entity.IssuePriorityId == default(Guid))
            entity.IssuePriorityId = null;
        if (entity.IssueUrgencyId == default(Guid))
            entity.IssueUrgencyId = null;
        #endregion
    }

    /// <summary>
    /// Saves the change and returns the number of rows saved; the identity and rule arguments are
    /// not read.
    /// </summary>
    public async Task<int> EditIssueType(Guid issueId, Guid? issueTypeId, Guid? callingIdentityId, Guid? ruleId)
    {
		// An unknown issueId gives null here, and the assignment then throws.
		var entity = await GetEntityRepository().FindAsync(issueId);

		entity.IssueTypeId = issueTypeId;

		// SaveChangesAsync writes every pending change in the context, so the count can include
		// rows other than this issue.
		return await _context.SaveChangesAsync();
	}

	/// <summary>
	/// Unlike the saving edits, this one only changes the tracked entity, and it is written on the
	/// next SaveChangesAsync. Guid.Empty is stored as given, not turned into null.
	/// </summary>
	public async Task EditIssueStatus(Guid issueId, Guid? issueStatusId)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.IssueStatusId = issueStatusId;
	}

	/// <summary>
	/// Changes only the tracked entity, like EditIssueStatus; a later save writes it.
	/// </summary>
	public async Task EditIssueReporter(Guid issueId, Guid? issueReporterId)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.ReporterId = issueReporterId;
	}

	/// <summary>
	/// Changes only the tracked entity; a null email is assigned as is.
	/// </summary>
	public async Task EditIssueReporterEmail(Guid issueId, string issueReporterEmail)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.ReporterEmail = issueReporterEmail;
	}

	/// <summary>
	/// Saves the change and returns the number of rows saved; the identity and rule arguments are
	/// not read.
	/// </summary>
	public async Task<int> EditIssuePriority(Guid issueId, Guid? issuePriorityId, Guid? identityId, Guid? ruleId)
    {
		// An unknown id gives null and the assignment throws.
		var entity = await GetEntityRepository().FindAsync(issueId);

		entity.IssuePriorityId = issuePriorityId;

		return await _context.SaveChangesAsync();

	}

	/// <summary>
	/// Saves at once; the identity and rule arguments are not read.
	/// </summary>
	public async Task<int> EditIssueImpact(Guid issueId, Guid? issueImpactId, Guid? identityId, Guid? ruleId)
    {
		var entity = await GetEntityRepository().FindAsync(issueId);

		entity.IssueImpactId = issueImpactId;

		return await _context.SaveChangesAsync();
	}

	/// <summary>
	/// Takes a non-nullable id, so this method cannot clear the urgency.
	/// </summary>
	public async Task<int> EditIssueUrgency(Guid issueId, Guid issueUrgencyId, Guid? identityId, Guid? ruleId)
    {
		var entity = await GetEntityRepository().FindAsync(issueId);

		entity.IssueUrgencyId = issueUrgencyId;

		return await _context.SaveChangesAsync();
	}

	/// <summary>
	/// Saves the change; true when a row was saved.
	/// </summary>
	public async Task<bool> EditIssueCategory(Guid issueId, Guid? newIssueCategoryId, Guid? identityId, Guid? ruleId)
    {
		var entity = await GetEntityRepository().FindAsync(issueId);

		entity.IssueCategoryId = newIssueCategoryId;

		// The test is on all rows saved in the context, so other pending changes can make it true
		// even if this issue's category was unchanged.
		return await _context.SaveChangesAsync() != 0;
	}

	/// <summary>
	/// Saves at once and returns the count of rows written by that save.
	/// </summary>
	public async Task<int> EditIssueChangeNumber(Guid issueId, String changeNumber)
    {
		var entity = await GetEntityRepository().FindAsync(issueId);

		entity.ChangeNumber = changeNumber;

		return await _context.SaveChangesAsync();
	}

	/// <summary>
	/// Changes only the tracked entity; a later save writes it.
	/// </summary>
	public async Task EditIssueAssigneeGroup(Guid issueId, Guid? assigneGroupId)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.AssigneeGroupId = assigneGroupId;
	}

	/// <summary>
	/// Changes only the tracked entity; a later save writes it.
	/// </summary>
	public async Task EditIssueReporterOrganization(Guid issueId, Guid? reporterOrganizationId)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.ReporterOrganizationId = reporterOrganizationId;
	}

	/// <summary>
	/// Both fields are set on the tracked entity, so one later save writes the user and the date
	/// together.
	/// </summary>
	public async Task EditIssueLastComment(Guid issueId, Guid? userIdentityId, DateTime createdDate)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.LastCommentUserIdentityId = userIdentityId;
		entity.LastCommentDate = createdDate;
	}

	/// <summary>
	/// Saves at once; the count covers every pending change in the context.
	/// </summary>
	public async Task<int> EditIssueCommunicationChannel(Guid issueId, Guid communicationChannelId)
    {
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.CommunicationChannelId = communicationChannelId;

		return await _context.SaveChangesAsync();

	}

	/// <summary>
	/// FirstOrDefaultAsync always queries the database, while FindAsync may return an entity that
	/// is already tracked. An unknown id gives null, and the assignments then throw. It saves the
	/// change and returns true when a row was saved.
	/// </summary>
	public async Task<bool> EditIssueTypeCategory(Guid issueId, Guid issueTypeId, Guid issueCategoryId, Guid? callingIdentityId, Guid? ruleId = null)
    {

		// Uses the primary-constructor parameter context rather than _context, which the other
		// methods use.
		var issue = await context.Issue.FirstOrDefaultAsync(x => x.Id == issueId);
		issue.IssueTypeId = issueTypeId;
		issue.IssueCategoryId = issueCategoryId;
		return await _context.SaveChangesAsync() != 0;
	}
	/// <summary>
	/// The WithCommit methods save at once and discard the row count. Any other pending changes in
	/// the context are written with them.
	/// </summary>
	public async Task EditIssueExternalKeyWithCommit(Guid issueId, string value)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.ExternalKey = value;
		await _context.SaveChangesAsync();
	}
	/// <summary>
	/// Same immediate save as EditIssueExternalKeyWithCommit, for JiraIssueId.
	/// </summary>
	public async Task EditIssueJiraIssueIdWithCommit(Guid issueId, string value)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.JiraIssueId = value;
		await _context.SaveChangesAsync();
	}
	/// <summary>
	/// Same immediate save, for ExternalKeyTemporary.
	/// </summary>
	public async Task EditIssueExternalKeyTemporaryWithCommit(Guid issueId, string value)
	{
		var entity = await GetEntityRepository().FindAsync(issueId);
		entity.ExternalKeyTemporary = value;
		await _context.SaveChangesAsync();
	}



	// Jira 


	public Task<int> EditIssueJiraStatusId(Guid issueId, Guid jiraIssueStatusId)
	{
		// Returns the number of rows updated: 1 when the issue exists and 0 when it does not,
		// because Id is the key FindAsync looks up.
		return _context.Issue.Where(x => x.Id == issueId)
			.ExecuteUpdateAsync(x => x.SetProperty(y => y.JiraIssueStatusId, jiraIssueStatusId));
	}
	/// <summary>
	/// GetEntityRepository() returns _context.Issue, so this query uses the same set as
	/// EditIssueJiraStatusId.
	/// </summary>
	public Task<int> EditIssueJiraPriorityId(Guid issueId, Guid jiraIssuePriorityId)
	{
		return GetEntityRepository().Where(x => x.Id == issueId)
			.ExecuteUpdateAsync(x => x.SetProperty(y => y.JiraIssuePriorityId, jiraIssuePriorityId));
	}

	/// <summary>
	/// Immediate update that bypasses the change tracker; a tracked copy of the issue keeps the old
	/// value.
	/// </summary>
	public Task<int> EditJiraTransferredBy(Guid issueId, Guid jiraTransferredById)
	{
		return GetEntityRepository().Where(x => x.Id == issueId)
			.ExecuteUpdateAsync(x => x.SetProperty(y => y.JiraTransferredById, jiraTransferredById));
	}

	/// <summary>
	/// Same immediate, untracked update, for JiraProjectId; it returns 0 for an unknown id.
	/// </summary>
	public Task<int> EditJiraProject(Guid issueId, Guid jiraProjectId)
	{
		return GetEntityRepository().Where(x => x.Id == issueId)
			.ExecuteUpdateAsync(x => x.SetProperty(y => y.JiraProjectId, jiraProjectId));
	}

}
