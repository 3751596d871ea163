/*
 * Repository queries for help-desk issues. They fetch issues linked to an asset or station, page
 * filtered issue lists, gather notification e-mail addresses from users and groups, check group
 * membership and count an issue's links. Several methods query the context once per row to fill
 * assignee and creator navigations. The dashboard path starts in GetDashboardMetricsGroupedQuery.
 * It calls GetAggregateUnionDataQuery, which loads the matching issues into memory and flattens
 * each into a HelpDeskDashboardMetricsDataItem. It then filters those items with an ANDed
 * predicate and groups them by the requested key.
 */
using Kendo.Mvc.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Xml.Linq;
using Z.EntityFramework.Plus;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
	/// <summary>
	/// Matches issues whose RelatedUnitTKnrs contain the asset id and takes the first `take`
	/// (default 10) rows. No ordering is applied here, unlike the "Latest" variants below.
	/// </summary>
	public IEnumerable<Issue> GetAssetRelatedIssues(int assetId, int take = 10)
	{
		return GetAll().Where(x => x.RelatedUnitTKnrs.Contains(assetId)).Take(take).ToList();
	}

	/// <summary>
	/// Sorts by LastModified descending, breaks ties by CreatedDate descending, then takes `take`
	/// rows.
	/// </summary>
	public IEnumerable<Issue> GetAssetRelatedLatestChangedIssues(int assetId, int take = 10)
	{
		return GetAll().Where(x => x.RelatedUnitTKnrs.Contains(assetId)).OrderByDescending(t => t.LastModified).ThenByDescending(t => t.CreatedDate).Take(take).ToList();
	}

	public IEnumerable<Issue> GetAssetRelatedLatestCreatedIssues(int assetId, int take = 10)
	{
		return GetAll().Where(x => x.RelatedUnitTKnrs.Contains(assetId)).OrderByDescending(t => t.CreatedDate).Take(take).ToList();
	}

	/// <summary>
	/// Matches the station through the issue's LocalizationStationLinkId, not through its
	/// StationLinks collection.
	/// </summary>
	public IEnumerable<Issue> GetStationRelatedLatestCreatedIssues(int stationId, int take = 10)
	{
		return GetAll().Where(x => x.LocalizationStationLinkId == stationId).OrderByDescending(t => t.CreatedDate).Take(take).ToList();
	}

	public IEnumerable<Issue> GetStationRelatedIssues(int stationId, int take = 10)
	{
		return GetAll().Where(x => x.LocalizationStationLinkId == stationId).Take(take).ToList();
	}


	/// <summary>
	/// After the base load, LinkNames is filled from CountIssueLinkItems, which is a second query.
	/// It runs only when an issue was found, because CountIssueLinkItems throws for an unknown id.
	/// </summary>
	public override Issue? GetById<TField>(TField linkedDbItemkey, params System.Linq.Expressions.Expression<Func<Issue, object>>[]? includes)
	{
		Issue? issue = base.GetById(linkedDbItemkey, includes);

		if (issue != null)
			issue.LinkNames = CountIssueLinkItems(issue.Id);
		return issue;
	}

	protected override (bool wasVerified, Issue itemWithProperNavigationsLoaded) VerifyAndBalanceNavigations(Issue itemToBeVerified)
	{
		// Empty link collections replace nulls so that later code can enumerate them without null
		// checks.
		itemToBeVerified.AssetLinks ??= new();
		itemToBeVerified.StationLinks ??= new();
		itemToBeVerified.VersionLinks ??= new();

		// UserId holds either a group id or a user id, depending on the assignee kind. Setting one
		// assignee navigation clears the other. If neither check is true, both navigations keep
		// their current values.
		if (itemToBeVerified.IsAssigneeGroup())
		{
			itemToBeVerified.AssignedToGroup = context.WUserManagerGroupModels.FirstOrDefault(x => x.Id == itemToBeVerified.UserId);
			itemToBeVerified.AssignedToUser = null;
		}
		if (itemToBeVerified.IsAssigneeUser())
		{
			itemToBeVerified.AssignedToGroup = null;
			itemToBeVerified.AssignedToUser = context.UserModels.FirstOrDefault(x => x.UserId == itemToBeVerified.UserId);
		}

		// CreatedByUser is replaced only when a matching user row exists; otherwise the existing
		// value stays.
		var userEF = context.UserModels.FirstOrDefault(x => x.UserId == itemToBeVerified.CreatedBy);

		if (userEF != null)
		{
			itemToBeVerified.CreatedByUser = userEF;
		}
		// Verification here never fails; the method always reports true.
		return (true, itemToBeVerified);
	}

	/// <summary>
	/// A missing PaginationSettings is created on the caller's filter object itself. The four link
	/// collections are always included, and IssueUserGroupLinks is added only when includeLinks is
	/// true.
	/// </summary>
	public PaginationResult<Issue, IssueSearchFilter> GetAll(IssueSearchFilter filter, string currentUser, bool includeLinks = false, params System.Linq.Expressions.Expression<Func<Issue, object>>[]? includes)
	{

		if (filter.PaginationSettings == null)
		{
			filter.PaginationSettings = new();
		}
		var aInclude = new List<System.Linq.Expressions.Expression<Func<Issue, object>>>() { x => x.AssetLinks, x => x.StationLinks, x => x.VersionLinks, x => x.RelatedIssueLinks };

		if (includeLinks)
		{
			aInclude.Add(x => x.IssueUserGroupLinks);
		}

		PaginationResult<Issue, IssueSearchFilter> results = base.GetPagedByFilter(filter, this.FilterListBy, aInclude.ToArray());

		// Every row on the page costs up to three extra queries, so the cost grows with page size.
		// Unlike VerifyAndBalanceNavigations, this loop does not clear the other assignee
		// navigation.
		foreach (var item in results.Data)
		{
			if (item.IsAssigneeGroup())
			{
				item.AssignedToGroup = context.WUserManagerGroupModels.FirstOrDefault(x => x.Id == item.UserId);
			}

			if (item.IsAssigneeUser())
			{
				item.AssignedToUser = context.UserModels.FirstOrDefault(x => x.UserId == item.UserId);
			}
			var userEF = context.UserModels.FirstOrDefault(x => x.UserId == item.CreatedBy);

			if (userEF != null)
			{
				item.CreatedByUser = userEF;
			}
		}
		return results;
	}


	/// <summary>
	/// Returns a de-duplicated set of addresses. The byte goes through its string form into the
	/// flags enum. A null byte gives an empty string, so TryParse fails and the set comes back
	/// empty. Each flag that is set adds its own addresses, and blank e-mails are skipped.
	/// </summary>
	public IEnumerable<string> GetContactEmailsFromUserId(byte? targetsContacts, int? groupId, int? userId)
	{
		var uset = new HashSet<string>();
		HelpDeskNotificationTargetsContacts targetType;
		if (Enum.TryParse(targetsContacts.ToString(), out targetType))
		{
			// get for user selected individual
			if (targetType.HasFlag(HelpDeskNotificationTargetsContacts.User) && userId != null)
			{
				var user = this.context.UserModels.FirstOrDefault(t => t.UserId == userId);
				if (user != null && !string.IsNullOrWhiteSpace(user.Email))
				{
					uset.Add(user.Email);
				}
			}
			// get for group selected individual
			if (targetType.HasFlag(HelpDeskNotificationTargetsContacts.Group) && groupId != null)
			{
				// Loads the group together with its member links and their users in one query, so
				// that the Select below needs no further round trips.
				var group = this.context.WUserManagerGroupModels.Include(t => t.WUserManagerUserGroupLinks).ThenInclude(t => t.User).FirstOrDefault(t => t.Id == groupId.Value);
				if (group != null)
				{
					uset.AddRange(group.WUserManagerUserGroupLinks.Select(t => t.User).Where(t => !string.IsNullOrWhiteSpace(t.Email)).Select(t => t.Email));
				}
			}
			// check user manager group - selected ID
			if (targetType.HasFlag(HelpDeskNotificationTargetsContacts.UserOnItsGroup))
			{
				// find link to group, alternatively it was targetted directly(scenario by @byte param)
				var hdGroup = this.context.HdewSettingsAssigneeGroupModels.Include(t => t.WUserManagerGroup).ThenInclude(t => t.WUserManagerUserGroupLinks).ThenInclude(t => t.User).FirstOrDefault(t => t.Id == groupId);
				// Here groupId is looked up as an HdewSettingsAssigneeGroup id. The loaded
				// WUserManagerGroup navigation is preferred. When that navigation is null but
				// WUserManagerGroupId is set, the group is loaded separately by that id.
				if (hdGroup != null)
				{
					if (hdGroup.WUserManagerGroup != null)
					{
						uset.AddRange(hdGroup.WUserManagerGroup.WUserManagerUserGroupLinks.Select(t => t.User).Where(t => !string.IsNullOrWhiteSpace(t.Email)).Select(t => t.Email));
					}
					else if (hdGroup.WUserManagerGroupId != null)
					{
						// may accidentally target if the entity is messed up data wise
						var group = this.context.WUserManagerGroupModels.Include(t => t.WUserManagerUserGroupLinks).ThenInclude(t => t.User).FirstOrDefault(t => t.Id == hdGroup.WUserManagerGroupId.Value);
						if (group != null)
						{
							uset.AddRange(group.WUserManagerUserGroupLinks.Select(t => t.User).Where(t => !string.IsNullOrWhiteSpace(t.Email)).Select(t => t.Email));
						}
					}
				}
			}
		}
		return uset;
	}

	// we have potentially multiple users set as notification targets
	// those users may be bound to user groups, therefore we want to get that "other" user groups and their users and incorporate that in notification
	// => we want to fetch all users of those groups => those user itself may be assigned to other (complete) user groups and we want to notify all these groups as well

	public IEnumerable<int> GetNotificationlRuleTargetUserIdForMultiplexingUserGroups(int userId)
	{
		// Starts from Auxiliary groups and follows their links to non-Auxiliary groups that have
		// userId as a member. Example: Auxiliary group 5 has a link with UserId 12, and
		// non-Auxiliary group 12 has a link with UserId 7. For userId 7, the query yields 12.
		var query = from userPersonalGrp in this.context.WUserManagerGroupModels.AsNoTracking()
					join usrGrpLink in this.context.WUserManagerUserGroupLinkModels.AsNoTracking()
						on userPersonalGrp.Id equals usrGrpLink.WUserManagerGroupId
					// the auxiliary group's link names the other group by its id
					join @group in this.context.WUserManagerGroupModels.AsNoTracking()
						on usrGrpLink.UserId equals @group.Id
					join groupUserLink in this.context.WUserManagerUserGroupLinkModels.AsNoTracking()
						on @group.Id equals groupUserLink.WUserManagerGroupId
					where userId == groupUserLink.UserId
					&& @group.Type != WUserManagerGroupType.Auxiliary
						&& userPersonalGrp.Type == WUserManagerGroupType.Auxiliary
					select usrGrpLink.UserId
						;

		// Distinct is needed because the same group can be reached from several Auxiliary groups.
		// ToArray runs the query once.
		return query.Distinct().ToArray();
	}

	/// <summary>
	/// Requires a log asset link to one of assetIds, so an empty assetIds array matches nothing. An
	/// empty stationIds or classifierIds array switches that condition off. Each Any is checked on
	/// its own, so the station and classifier matches may come from different links than the asset
	/// match.
	/// </summary>
	public IEnumerable<IssueEF> GetS2ExistingIssuesForAssets(int[] assetIds, int[] stationIds, int[] classifierIds, bool onlyWithInitialResponse = true)
	{
		IQueryable<IssueEF> query;
		// Only in this mode are LastActionLogDetail and IssueLogs loaded with IncludeFilter. The
		// Where below then also demands an IssueApproved action.
		if (onlyWithInitialResponse)
		{
			query = context.HdewIssueModels
						.AsNoTracking()
							.IncludeFilter(t => t.LastActionLogDetail)
							.IncludeFilter(t => t.IssueLogs);
			;
		}
		else
		{
			query = context.HdewIssueModels
						.AsNoTracking()
						;
		}

		return query
			.Where(x => x.IssueLogs.Any(t => t.AssetLinks.Any(k => assetIds.Contains(k.AssetId))) &&
						(!stationIds.Any() || x.IssueLogs.Any(t => t.AssetLinks.Any(k => stationIds.Contains(k.Asset.StationId)))) &&
						(!classifierIds.Any() || x.IssueLogs.Any(t => t.AssetLinks.Any(k => classifierIds.Contains(k.Asset.SubClassifierId)))) &&
						(onlyWithInitialResponse ?
						x.LastActionLogDetail.Any(lad => lad.HdewActionCategoryTypeId == (byte)ActionCategoryTypeEnum.IssueApproved) :
						true))
			.ToList();
	}


	/// <summary>
	/// With a process type, IssueCategory must equal that type. Without one, any row for the user
	/// and role with a non-null IssueCategory counts.
	/// </summary>
	public bool HasHelpDeskRoleAssignment(int userId, int roleId, HelpDeskProcessType? processType = null)
	{
		if (processType.HasValue)
		{
			return context.UserModels.Where(x => x.UserId == userId && x.RoleId == roleId && x.IssueCategory == (int)processType.Value).Any();
		}

		return context.UserModels.Where(x => x.UserId == userId && x.RoleId == roleId && x.IssueCategory != null).Any();
	}
	/// <summary>
	/// Collapses the links to their asset ids, so several links to one asset give a single id.
	/// </summary>
	public HashSet<int> GetAssetIDsFromAssetUnitLinks(HashSet<AssetStationLink> assetLinks)
	{
		return assetLinks.Select(t => t.AssetId).ToHashSet();
	}

	/// <summary>
	/// Collects the asset links of issues at the given station, keeping only links whose AssetId
	/// equals tknr.
	/// </summary>
	public HashSet<AssetStationLink> GetAssetLinksByStationLinksAndTKNR(int locStId, int? tknr)
	{
		return context
				.IssueModels
				.AsNoTracking()
				.Where(k => k.LocalizationStationLinkId == locStId)
				.SelectMany(z => z.AssetLinks.Where(l => l.AssetId == tknr))
				.ToHashSet();
	}

	public HashSet<AssetStationLink> GetAssetLinksByStationLinks(int locStId)
	{
		return context
				.IssueModels
				.AsNoTracking()
				.Where(k => k.LocalizationStationLinkId == locStId)
				.SelectMany(z => z.AssetLinks)
				.ToHashSet();
	}

	public HashSet<IssueStationLink> GetStationLinksByStationLinks(int locStId)
	{
		return context
				.IssueModels
				.AsNoTracking()
				.Where(k => k.LocalizationStationLinkId == locStId)
				.SelectMany(z => z.StationLinks)
				.ToHashSet();
	}

	/// <summary>
	/// HasFlag is called on the mask with the group's Type. It is true when every bit of Type lies
	/// inside IssueSolver|IssueApprover, so either type alone or both together qualify.
	/// </summary>
	public bool CheckIfUserIsImplicitOrExplicitIssueGroupMember(int userId)
	{
		return context
			   .WUserManagerGroupModels
			   .AsNoTracking()
			   .Include(x => x.WUserManagerUserGroupLinks)
			   .Where(t => assignmentIssueBindedUserGroupsTypes.HasFlag(t.Type))
			   .Any(t => t.WUserManagerUserGroupLinks.Any(q => q.UserId == userId));
	}

	/// <summary>
	/// Counts all links in a single projection query. ClassifierLink counts distinct
	/// SubClassifierId values across the linked assets. First throws when no issue has this id.
	/// </summary>
	public IssueLinkItemCounts CountIssueLinkItems(int issueId)
	{
		return context.HdewIssueModels.Where(t => t.Id == issueId).Select(t => new IssueLinkItemCounts()
		{
			AssetLink = t.AssetLinks.Count,
			ClassifierLink = t.AssetLinks.Select(a => a.Asset.SubClassifierId).Distinct().Count(),
			RelatedIssueLink = t.RelatedIssueLinks.Count,
			StationLink = t.StationLinks.Count,
			UserGroupLink = t.IssueUserGroupLinks.Count,
			VersionLink = t.VersionLinks.Count,
		}).First();
	}



	/// <summary>
	/// Flag mask read by CheckIfUserIsImplicitOrExplicitIssueGroupMember.
	/// </summary>
	private readonly static WUserManagerGroupType assignmentIssueBindedUserGroupsTypes =
		WUserManagerGroupType.IssueSolver |
		WUserManagerGroupType.IssueApprover;

	#region DASHBOARDS


	/// <summary>
	/// All issue data is materialised by GetAggregateUnionDataQuery, so the filters and grouping
	/// here run in memory.
	/// </summary>
	public IEnumerable<IGrouping<string, HelpDeskDashboardMetricsDataItem>> GetDashboardMetricsGroupedQuery(HelpDeskDashboardMetricsQueryArguments queryArguments)
	{
		var aggregateUnion = GetAggregateUnionDataQuery();

		var data = aggregateUnion.AsEnumerable();

		var aggregates = data;

		if (queryArguments.HasFilters())
		{
			var enumFilter = queryArguments.GetHelpDeskEnumFilter();
			var assetFilter = queryArguments.GetHelpDeskAssetFilter();
			var dateFilter = queryArguments.GetHelpDeskDateFilter();
		
			// The predicate starts as true, and each filter present is ANDed onto it. When none is
			// present, every row passes.
			var predicate = PredicateBuilder.New<HelpDeskDashboardMetricsDataItem>(true);

			if (enumFilter != null)
			{
				predicate = predicate.And(enumFilter);
			}

			if (dateFilter != null)
			{
				predicate = predicate.And(dateFilter);
			}
			if (assetFilter != null)
			{
				predicate = predicate.And(assetFilter);
			}

			aggregates = aggregates.AsQueryable().Where(predicate); 
		}

		// Keys are upper-cased so that values differing only in case share a group. Most keys drop
		// null or blank values, but IssueSeverity keeps them under an empty key. RelatedIssueId
		// keeps only true rows, which gives one group with key "True". CreatedDate groups by day
		// as "yyyy.MM.dd". Any other key throws.
		return queryArguments.GroupingKey switch
		{
			"IssueCategory" =>
				aggregates.Where(x => !string.IsNullOrWhiteSpace(x.IssueCategory))
					 .GroupBy(x => (x.IssueCategory ?? "").ToUpper()),

			"IssuePriority" =>
				aggregates.Where(x => !string.IsNullOrWhiteSpace(x.IssuePriority))
					 .GroupBy(x => (x.IssuePriority ?? "").ToUpper()),

			"IssueSeverity" =>
				aggregates.GroupBy(x => (x.IssueSeverity ?? "").ToUpper()),

			"ClassifierId" =>
				aggregates.Where(x => x.ClassifierId != null)
					 .GroupBy(x => (x.ClassifierId ?? "").ToUpper()),

			"StationId" =>
				aggregates.Where(x => x.StationId != null)
					 .GroupBy(x => (x.StationId ?? "").ToUpper()),

			"AssetId" =>
				aggregates.Where(x => !string.IsNullOrWhiteSpace(x.AssetId))
					 .GroupBy(x => (x.AssetId ?? "").ToUpper()),

			"VersionId" =>
				aggregates.Where(x => !string.IsNullOrWhiteSpace(x.VersionId))
					 .GroupBy(x => (x.VersionId ?? "").ToUpper()),
			"RelatedIssueId" =>
				aggregates.Where(x => x.RelatedIssueIds)
					 .GroupBy(x => x.RelatedIssueIds.ToString()),

			"CreatedDate" =>
				aggregates.Where(x => x.CreatedDate != null)
					 .GroupBy(x => x.CreatedDate!.Value.Date.ToString("yyyy.MM.dd")),

			_ => throw new Exception("HelpDesk dashboard analytics query -- unknown GroupingKey argument provided!")
		};
	}

	public ICollection<KendoChartAreaDataSource> GetDashboardMetricsGraphSuitableData(HelpDeskDashboardMetricsQueryArguments args, IEnumerable<IGrouping<string, HelpDeskDashboardMetricsDataItem>> results)
	{

		List<KendoChartAreaDataSource> areaData = new();
		return areaData;
	}

	private IQueryable<HelpDeskDashboardMetricsDataItem> GetAggregateUnionDataQuery()
	{
		// Keeps only issues whose AssigneeCategory, cast to int, equals IssueCategory, whose
		// station link is set and non-zero, and whose category and priority are set. The filtered
		// includes load only Plan and Assign action details.
		var q = context.HdewIssueModels
				.Where(x => (int)x.AssigneeCategory == x.IssueCategory &&
						x.LocalizationStationLinkId != null &&
						x.LocalizationStationLinkId != 0 &&
						x.IssueCategory != null &&
						x.IssuePriority != null)
			.Include(x => x.LastActionLogDetail.Where(t => t.HdewActionCategoryTypeId == (int)HelpDeskActionCategory.Plan || t.HdewActionCategoryTypeId == (int)HelpDeskActionCategory.Assign))
				.ThenInclude(X => X.User.Superior)
			.Include(x => x.LastActionLogDetail.Where(t => t.HdewActionCategoryTypeId == (int)HelpDeskActionCategory.Plan || t.HdewActionCategoryTypeId == (int)HelpDeskActionCategory.Assign))
				.ThenInclude(X => X.User)
				  .ThenInclude(X => X.Role.WMainUserRoleLinkModels)
			.Include(x => x.AssetLinks)
				.ThenInclude(x => x.Asset)
			.Include(x => x.VersionLinks)
			.Include(x => x.RelatedIssueLinks)
			.Include(x => x.AssignedToGroup)
			.Include(x => x.AssignedToUser)
			.Include(x => x.CreatedByNavigation)
				.ThenInclude(x => x.Role)
				  .ThenInclude(x => x.WMainMenuItemModels);
		// Everything below works on this in-memory list.
		var issues = q.ToList();

		// Every HD row later receives the first description's value. First throws if no
		// descriptions are returned and such a row is enumerated.
		var IssueSeverityAggregate = context.GetHelpDeskEnumDescriptions("IssueSeverity");

		// Average over nullable values skips nulls and yields null for an empty list.
		// GetValueOrDefault later turns that null into 0.
		var SLAResponseTimeAvg = issues.Average(t => t.SLAResponseTime);
		var SLAResolutionTimeAvg = issues.Average(t => t.SLAResolutionTime);

		// The key contains x.Id, so each issue forms its own group, and this amounts to one row
		// per issue. AssetId comes from the first asset link, while SubClassifierId comes from the
		// first link with a classifier, which may be a different asset. The key's inferred Name is
		// the version name, because the station name is explicitly named StationName.
		var groupedQuery = new
		{
			x = issues.GroupBy(x => new
			{
				x.AssetLinks.ResultOf(t => t.FirstOrDefault(a => a.Asset.SubClassifierId != null))?.Asset.SubClassifierId,
				x.AssetLinks.ResultOf(t => t.FirstOrDefault())?.AssetId,
				x.CreatedByNavigation.Role.WMainMenuItemModels.FirstOrDefault()?.Description,
				x.Id,
				x.IssueCategory,
				x.IssuePriority,

				x.LocalizationStationLinkId,
				x.LastActionLogDetail.LastOrDefault()?.HdewActionCategoryTypeId,

				x.AssignedToGroup?.WUserManagerGroupIssueVersionLinks.FirstOrDefault()?.IssueVersionId,
				x.AssignedToGroup?.WUserManagerGroupIssueVersionLinks.FirstOrDefault()?.IssueVersion.Name,

				StationName = x.LocalizationStation?.Name,

				RelatedIssueIds = x.RelatedIssueLinks.Select(t => t.RelatedIssueId),
				x.AssigneeCategory,
				x.AssignedToGroup?.Type,
				x.CreatedDate,
				x.SLAResponseTime,
				x.SLAResolutionTime })
		.Select(x => new
		{
			ClassifierId = x.Key.SubClassifierId,
			x.Key.AssetId,
			x.Key.Description,
			x.Key.IssuePriority,
			x.Key.IssueCategory,

			x.Key.LocalizationStationLinkId,
			x.Key.Name,

			x.Key.RelatedIssueIds,
			x.Key.AssigneeCategory,
			x.Key.Type,
			x.Key.CreatedDate,
			x.Key.SLAResponseTime,
			x.Key.SLAResolutionTime
		}),
			IssueSeverity = IssueSeverityAggregate
		};

		// A missing SLA time falls back to the average: with times 4, null and 8, the average is
		// 6, and the null row gets 6. RelatedIssueIds becomes true when any related link exists. A
		// missing CreatedDate becomes default.
		var aggregates = groupedQuery.x.Select(x => new HelpDeskDashboardMetricsDataItem
		{
			ClassifierId = x.ClassifierId?.ToString(),
			StationId = x.LocalizationStationLinkId?.ToString(),
			IssueCategory = x.IssueCategory?.ToString(),
			IssuePriority = x.IssuePriority?.ToString(),
			IssueSeverity = x.AssigneeCategory == HelpDeskProcessType.HD ? groupedQuery.IssueSeverity.First().Value : null,
			AssetId = x.AssetId?.ToString(),
			VersionId = x.Name,
			RelatedIssueIds = x.RelatedIssueIds.Count() > 0,
			CreatedDate = x.CreatedDate ?? default,
			SLAResponseTime = x.SLAResponseTime ?? SLAResponseTimeAvg.GetValueOrDefault() ,
			SLAResolutionTime = x.SLAResolutionTime ?? SLAResolutionTimeAvg.GetValueOrDefault() ,
		});
		// AsQueryable wraps the in-memory sequence, so later Where and GroupBy calls run as LINQ
		// to Objects rather than SQL.
		return aggregates.AsQueryable();
	}
	#endregion
}
