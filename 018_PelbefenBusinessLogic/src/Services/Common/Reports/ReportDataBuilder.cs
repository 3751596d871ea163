/*
 * Turns service desk and work log report rows into grouped, labelled report data. A row is put
 * into a group by an integer aggregate code: codes 0–4 put dates into day, week, month, quarter or
 * year buckets, and the other codes group by an id field or the company. GroupExpr picks the key
 * for a code, GroupWithSubgroups builds one or two levels of groups from those keys, and
 * GetGroupedFieldValue turns a key or a row into a display label. Names behind ids are read from
 * the context's repositories and cached in per-instance dictionaries, so one builder reuses each
 * name for its whole lifetime.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Common;
using System.Globalization;

namespace Pelbefen.BusinessLogic.Services.Common.Reports
{
	public class ReportDataBuilder<T> where T : BaseModel
	{

		protected readonly DAOContext context;
		protected readonly Pelbefen.BusinessLogic.Common.Services.ICallingUserService userService;

		/// <summary>
		/// Each lookup kind has its own cache keyed by id. A cache is filled on the first lookup of
		/// an id and is never cleared in this class.
		/// </summary>
		protected Dictionary<Guid, string> issueTypes = [];
		protected Dictionary<Guid, string> issueCategories = [];
		protected Dictionary<Guid, string> issuePriorities = [];
		protected Dictionary<Guid, string> issueImpacts = [];
		protected Dictionary<Guid, string> userGroups = [];
		protected Dictionary<Guid, string> persons = [];
		protected Dictionary<Guid, string> statuses = [];
		protected Dictionary<Guid, string> urgencies = [];
		protected Dictionary<Guid, string> costCenters = [];
		protected Dictionary<Guid, string> configurationItems = [];
		protected Dictionary<Guid, string> assets = [];
		protected Dictionary<Guid, string> orgStructures = [];
		protected Dictionary<Guid, string> organizations = [];
		protected Dictionary<Guid, string> communicationChannels = [];
		protected Dictionary<Guid, string> dictionaryValues = [];
		protected Dictionary<Guid, string> worklogTypes = [];
		/// <summary>
		/// Kept apart from persons because the stored text has a different format (full name with
		/// user login), so the same id can map to different strings in the two caches.
		/// </summary>
		protected Dictionary<Guid, string> personsWithLogin = [];
		protected Dictionary<Guid, string> issueNumbers = [];
		/// <summary>
		/// Kept apart from issueCategories because it holds the category's full path rather than
		/// its plain name.
		/// </summary>
		protected Dictionary<Guid, string> issueFullPathCategories = [];
		protected Dictionary<Guid, string> issueSolutions = [];

		public ReportDataBuilder(DAOContext context, Pelbefen.BusinessLogic.Common.Services.ICallingUserService userService)
		{
			this.context = context;
			this.userService = userService;
		}

		/// <summary>
		/// Every Get* lookup follows the same pattern: return the cached entry if there is one,
		/// otherwise query the repository and cache the result with TryAdd. Whatever the repository
		/// returns is stored, so later calls for the same id make no query.
		/// </summary>
		protected async Task<string> GetIssueType(Guid issueTypeId)
		{
			if (issueTypes.ContainsKey(issueTypeId))
			{
				return issueTypes[issueTypeId];
			}
			var issueTypeName = await context.IssueTypeRepository.GetIssueTypeName(issueTypeId);
			issueTypes.TryAdd(issueTypeId, issueTypeName);
			return issueTypeName;
		}

		protected async Task<string> GetIssueCategoryName(Guid categoryId)
		{
			if (issueCategories.ContainsKey(categoryId))
			{
				return issueCategories[categoryId];
			}
			var categoryName = await context.IssueCategoryRepository.GetCategoryName(categoryId);
			issueCategories.TryAdd(categoryId, categoryName);
			return categoryName;
		}

		protected async Task<string> GetIssuePriorityName(Guid priorityId)
		{
			if (issuePriorities.ContainsKey(priorityId))
			{
				return issuePriorities[priorityId];
			}
			var priorityName = await context.IssuePriorityRepository.GetPriorityName(priorityId);
			issuePriorities.TryAdd(priorityId, priorityName);
			return priorityName;
		}

		protected async Task<string> GetIssueImpactName(Guid impactId)
		{
			if (issueImpacts.ContainsKey(impactId))
			{
				return issueImpacts[impactId];
			}
			var impactName = await context.IssueImpactRepository.GetImpactName(impactId);
			issueImpacts.TryAdd(impactId, impactName);
			return impactName;
		}

		protected async Task<string> GetUserGroupName(Guid userGroupId)
		{
			if (userGroups.ContainsKey(userGroupId))
			{
				return userGroups[userGroupId];
			}
			var userGroupName = await context.UserGroupRepository.GetUserGroupName(userGroupId);
			userGroups.TryAdd(userGroupId, userGroupName);
			return userGroupName;
		}

		/// <summary>
		/// A null id and Guid.Empty both return an empty string without a query. Only non-empty ids
		/// reach the repository or the cache.
		/// </summary>
		protected async Task<string> GetPersonName(Guid? personId)
		{
			if (!personId.HasValue || personId == Guid.Empty)
			{
				return string.Empty;
			}

			if (persons.ContainsKey(personId.Value))
			{
				return persons[personId.Value];
			}
			var personName = await context.PersonDAORepository.GetPersonFullName(personId);
			persons.TryAdd(personId.Value, personName);
			return personName;
		}

		/// <summary>
		/// Only a null id returns early here. Guid.Empty still goes to the repository and is cached
		/// like any other id.
		/// </summary>
		protected async Task<string> GetPersonFullNameWithUserLogin(Guid? personId)
		{
			if (!personId.HasValue)
			{
				return string.Empty;
			}

			if (personsWithLogin.ContainsKey(personId.Value))
			{
				return personsWithLogin[personId.Value];
			}
			var personFullName = await context.PersonDAORepository.GetPersonFullNameWithUserLogin(personId);
			personsWithLogin.TryAdd(personId.Value, personFullName);
			return personFullName;
		}

		protected async Task<string> GetStatusName(Guid? statusId)
		{
			if (!statusId.HasValue)
			{
				return string.Empty;
			}

			if (statuses.ContainsKey(statusId.Value))
			{
				return statuses[statusId.Value];
			}
			var statusName = await context.IssueStatusRepository.GetIssueStatusName(statusId.Value);
			statuses.TryAdd(statusId.Value, statusName);
			return statusName;
		}

		protected async Task<string> GetUrgencyName(Guid? urgencyId)
		{
			if (!urgencyId.HasValue)
			{
				return string.Empty;
			}

			if (urgencies.ContainsKey(urgencyId.Value))
			{
				return urgencies[urgencyId.Value];
			}
			var urgencyName = await context.IssueUrgencyRepository.GetUrgencyName(urgencyId.Value);
			urgencies.TryAdd(urgencyId.Value, urgencyName);
			return urgencyName;
		}

		protected async Task<string> GetCostCenterNumber(Guid? costCenterId)
		{
			if (!costCenterId.HasValue)
			{
				return string.Empty;
			}

			if (costCenters.ContainsKey(costCenterId.Value))
			{
				return costCenters[costCenterId.Value];
			}
			var costCenterNumber = await context.CostCenterRepository.GetCostCenterNumber(costCenterId.Value);
			costCenters.TryAdd(costCenterId.Value, costCenterNumber);
			return costCenterNumber;
		}

		protected async Task<string> GetConfigurationItemName(Guid? ciId)
		{
			if (!ciId.HasValue)
			{
				return string.Empty;
			}

			if (configurationItems.ContainsKey(ciId.Value))
			{
				return configurationItems[ciId.Value];
			}
			var ciName = await context.ConfigurationItemRepository.GetConfigurationItemName(ciId.Value);
			configurationItems.TryAdd(ciId.Value, ciName);
			return ciName;
		}

		protected async Task<string> GetAssetName(Guid? assetId)
		{
			if (!assetId.HasValue)
			{
				return string.Empty;
			}

			if (assets.ContainsKey(assetId.Value))
			{
				return assets[assetId.Value];
			}
			var assetName = await context.AssetRepository.GetAssetName(assetId.Value);
			assets.TryAdd(assetId.Value, assetName);
			return assetName;
		}

		protected async Task<string> GetOrganizationalStructureName(Guid? structureId)
		{
			if (!structureId.HasValue)
			{
				return string.Empty;
			}

			if (orgStructures.ContainsKey(structureId.Value))
			{
				return orgStructures[structureId.Value];
			}
			var structureName = await context.OrganizationalStructuresRepository.GetOUName(structureId.Value);
			orgStructures.TryAdd(structureId.Value, structureName);
			return structureName;
		}

		protected async Task<string> GetOrganizationName(Guid? orgId)
		{
			if (!orgId.HasValue)
			{
				return string.Empty;
			}

			if (organizations.ContainsKey(orgId.Value))
			{
				return organizations[orgId.Value];
			}
			var orgName = await context.OrganizationsRepository.GetOrganizationName(orgId.Value);
			organizations.TryAdd(orgId.Value, orgName);
			return orgName;
		}

		protected async Task<string> GetCommunicationChannelName(Guid? id)
		{
			if (!id.HasValue)
			{
				return string.Empty;
			}

			if (communicationChannels.ContainsKey(id.Value))
			{
				return communicationChannels[id.Value];
			}
			// The repository is given context.UserLanguage, but the cache key is only the id. A
			// builder therefore returns whatever was first read for each id, in the language the
			// context had at that time.
			var name = await context.CommunicationChanelRepository.GetCommunicationChannelName(id.Value, context.UserLanguage);
			communicationChannels.TryAdd(id.Value, name);
			return name;
		}

		protected async Task<string> GetWorklogType(Guid? worklogTypeId)
		{
			if (!worklogTypeId.HasValue)
			{
				return string.Empty;
			}

			if (worklogTypes.ContainsKey(worklogTypeId.Value))
			{
				return worklogTypes[worklogTypeId.Value];
			}

			// Stores the translated full-path name of the work log type, not just its own name.
			var name = await context.WorkLogTypeRepository.GetFullPathNameTranslated(worklogTypeId.Value);
			worklogTypes.TryAdd(worklogTypeId.Value, name);
			return name;
		}

		protected async Task<string> GetIssueNumber(Guid? issueId)
		{
			if (!issueId.HasValue)
			{
				return string.Empty;
			}

			if (issueNumbers.ContainsKey(issueId.Value))
			{
				return issueNumbers[issueId.Value];
			}

			// As with channels, the language is passed to the query but is not part of the cache
			// key.
			var issueNumber = await context.IssueRepository.GetIssueNumber(issueId.Value, context.UserLanguage);
			issueNumbers.TryAdd(issueId.Value, issueNumber);
			return issueNumber;
		}

		/// <summary>
		/// Takes a non-nullable id, so no empty-string result for a missing id as the nullable
		/// lookups give.
		/// </summary>
		protected async Task<string> GetIssueCategoryFullPathName(Guid categoryId)
		{
			if (issueFullPathCategories.ContainsKey(categoryId))
			{
				return issueFullPathCategories[categoryId];
			}

			var fullPathName = await context.IssueCategoryRepository.GetCategoryFullPathName(categoryId);
			issueFullPathCategories.TryAdd(categoryId, fullPathName);

			return fullPathName;
		}
		protected async Task<string> GetIssueSolution(Guid kbPostId)
		{
			if (issueSolutions.ContainsKey(kbPostId))
			{
				return issueSolutions[kbPostId];
			}

			// The cache holds the translated title of the knowledge base post for kbPostId.
			var fullPathName = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostTitleTranslated(kbPostId);
			issueSolutions.TryAdd(kbPostId, fullPathName);

			return fullPathName;
		}

		/// <summary>
		/// Builds the bucket label for a date under aggregate codes 0–4. A null date gives "-" for
		/// every code. The label text is also the group key, so rows that share a label share a
		/// group.
		/// </summary>
		protected string FormatDateToAggregate(DateTime? date, int aggregate)
		{
			int weekOfYear;
			int year;
			switch (aggregate)
			{
				// Day
				case 0:
					return date.HasValue ? (date.Value).ToString("yyyy.MM.dd", CultureInfo.CurrentCulture) : "-";

				// Week
				case 1:
					if (!date.HasValue)
					{
						return "-";
					}
					// Uses ISO week numbering, where week and year go together. Days near the
					// start or end of a calendar year can belong to a week of the neighbouring ISO
					// year, so the year comes from ISOWeek.GetYear and not from date.Year. Week 3
					// prints as "W03".
					weekOfYear = ISOWeek.GetWeekOfYear(date.Value);
					year = ISOWeek.GetYear(date.Value);
					return $"{year} W{weekOfYear:00}";

				// Month
				case 2:
					return date.HasValue ? (date.Value).ToString("yyyy.MM") : "-";

				// Quarter
				case 3:
					// Integer division maps months to quarters. Month 1 gives (1+2)/3 = 1, month 3
					// gives 5/3 = 1, month 4 gives 6/3 = 2 and month 11 gives 13/3 = 4, so the
					// label is, for example, "Q4".
					return date.HasValue ? $"{date.Value.Year} Q{(((date.Value).Month + 2) / 3)}" : "-";

				// Year
				case 4:
					return date.HasValue ? $"{date.Value.Year}" : "-";

				// Codes outside 0–4 fall back to the day format.
				default:
					return date.HasValue ? (date.Value).ToString("yyyy.MM.dd") : "-";
			}
		}
		/// <summary>
		/// Codes 0–4 are the date buckets that FormatDateToAggregate labels. The code checks use
		/// this to decide whether a key is a formatted date string.
		/// </summary>
		protected bool IsDateAggregate(int aggregate)
		{
			return aggregate == 0 || aggregate == 1 || aggregate == 2 || aggregate == 3 || aggregate == 4;
		}

		/// <summary>
		/// Reads a public property by name through reflection. The name match is case-sensitive.
		/// </summary>
		protected object? GetObjectPropertyValue(object source, string property)
		{
			var value = source.GetType().GetProperty(property).GetValue(source, null);
			return value;
		}

		/// <summary>
		/// Unlike the other nullable lookups, a null id gives null here rather than an empty
		/// string.
		/// </summary>
		protected async Task<string?> GetDictionaryValue(Guid? dictionaryValueId)
		{
			if (!dictionaryValueId.HasValue)
			{
				return null;
			}

			if (dictionaryValues.ContainsKey(dictionaryValueId.Value))
			{
				return dictionaryValues[dictionaryValueId.Value];
			}

			var value = await context.DictionaryValueRepository.GetValue(dictionaryValueId.Value);
			dictionaryValues.TryAdd(dictionaryValueId.Value, value);

			return value;
		}

		/// <summary>
		/// Returns the key selector for service desk rows. Date codes group by the formatted
		/// CreatedDate, or by ClosedDate only when dateAggregateField is exactly "ClosedDate". The
		/// other codes return the raw id, or the company string, boxed as object. A null id becomes
		/// a null key, which GroupBy keeps as its own group. Any code not listed here, such as 12,
		/// throws NotImplementedException.
		/// </summary>
		protected Func<T, object> GroupExpr<T>(int aggregate, string dateAggregateField = "CreatedDate")
			where T : IssueDAORepository.ServiceDeskReportDataItem
		{
			switch (aggregate)
			{
				case 0: // Day
				case 1: // Week
				case 2: // Month
				case 3: // Quarter
				case 4: // Year
					return dateAggregateField == "ClosedDate" ?
						x => FormatDateToAggregate(x.ClosedDate, aggregate) :
						x => FormatDateToAggregate(x.CreatedDate, aggregate);

				case 5: // Category
					return x => x.IssueCategoryId;

				case 6: // AssigneePerson
					return x => x.AssigneePersonId;

				case 7: // AssigneeGroup
					return x => x.AssigneeGroupId;

				case 8: // Priority
					return x => x.IssuePriorityId;

				case 9: // Impact
					return x => x.IssueImpactId;

				case 10: // IssueType
					return x => x.IssueTypeId;

				case 11: // Company
					return x => x.ReporterCompany;

				case 13: // ReporterPerson
					return x => x.ReporterPersonId;
				default:
					throw new NotImplementedException($"[ReportDataBuilder] Aggregate for '{aggregate}' is not implemented");
			}
		}

		/// <summary>
		/// Key selector for work log rows. Date codes bucket WorkDate, and codes 14, 15 and 18
		/// group by work log type, person and reporter organization. Any other code throws.
		/// </summary>
		protected Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, object> GroupExpr(int aggregate)
		{
			switch (aggregate)
			{
				case 0: // Day
				case 1: // Week
				case 2: // Month
				case 3: // Quarter
				case 4: // Year
					return x => FormatDateToAggregate(x.WorkDate, aggregate);
				case 14:
					return x => x.WorklogTypeId;

				case 15:
					return x => x.PersonId;

				case 18:
					return x => x.ReporterOrganizationId;
				default:
					throw new NotImplementedException($"[ReportDataBuilder] Aggregate for '{aggregate}' is not implemented");
			}
		}

		/// <summary>
		/// Groups keep the order in which their keys first appear in items. Without a subgroup
		/// selector each group gets its rows in Items, and SubGroups stays null. With one, each
		/// group's rows are grouped again and only SubGroups is filled, while Items keeps its
		/// default empty list.
		/// </summary>
		protected List<ReportGroupResult<T>> GroupWithSubgroups<T>(IEnumerable<T> items, Func<T, object> groupKeySelector, Func<T, object> subGroupKeySelector = null)
		{			
			var groups = items.GroupBy(groupKeySelector);
			var result = new List<ReportGroupResult<T>>();

			foreach (var group in groups)
			{
				var groupResult = new ReportGroupResult<T>
				{
					Key = group.Key
				};

				if (subGroupKeySelector != null)
				{
					// Group 3 Level
					var subGroups = group
						.GroupBy(subGroupKeySelector)
						.Select(sub => new ReportGroupResult<T>
						{
							Key = sub.Key,
							Items = sub.ToList()
						})
						.ToList();

					groupResult.SubGroups = subGroups;
				}
				else
				{
					// Group 2 Level
					groupResult.Items = group.ToList();
				}

				result.Add(groupResult);
			}

			return result;
		}

		/// <summary>
		/// Builds a label straight from a row. For codes 5–10 with a null id, the code reaches none
		/// of the later branches and returns an empty string. Codes 13, 16, 17 and 18 return "-"
		/// for a null id instead. Codes 14 and 15 also return an empty string.
		/// </summary>
		protected async Task<string> GetGroupedFieldValue(IssueDAORepository.ServiceDeskReportDataItem item, int aggregate, string dateAggregateField = "")
		{
			if (aggregate == 10) // IssueType
			{
				if (item.IssueTypeId.HasValue)
				{
					return await GetIssueType(item.IssueTypeId.Value);
				}
			}
			if (aggregate == 5) // Category
			{
				if (item.IssueCategoryId.HasValue)
				{
					return await GetIssueCategoryName(item.IssueCategoryId.Value);
				}
			}
			if (aggregate == 8) // Priority
			{
				if (item.IssuePriorityId.HasValue)
				{
					return await GetIssuePriorityName(item.IssuePriorityId.Value);
				}
			}
			if (aggregate == 9) // Impact
			{
				if (item.IssueImpactId.HasValue)
				{
					return await GetIssueImpactName(item.IssueImpactId.Value);
				}
			}
			if (aggregate == 7) // AssigneeGroup
			{
				if (item.AssigneeGroupId.HasValue)
				{
					return await GetUserGroupName(item.AssigneeGroupId.Value);
				}
			}
			if (aggregate == 6) // AssigneePerson
			{
				if (item.AssigneePersonId.HasValue)
				{
					return await GetPersonName(item.AssigneePersonId.Value);
				}
			}
			if (aggregate == 11) // Company
			{
				return item.ReporterCompany;
			}
			// Date codes need dateAggregateField to be "CreatedDate" or "ClosedDate". With the
			// default empty value no branch matches and the result is an empty string, which
			// differs from GroupExpr's default of "CreatedDate".
			if (IsDateAggregate(aggregate))
			{
				if (dateAggregateField == "CreatedDate")
				{
					return FormatDateToAggregate(item.CreatedDate, aggregate);
				}
				else if (dateAggregateField == "ClosedDate")
				{
					return FormatDateToAggregate(item.ClosedDate, aggregate);
				}
			}
			else if (aggregate == 13) // ReporterPerson
			{
				if (!item.ReporterPersonId.HasValue)
				{
					return "-";
				}

				return await GetPersonName(item.ReporterPersonId.Value);
			}
			else if (aggregate == 16) // Equipment
			{
				if (!item.ConfigurationItemId.HasValue)
				{
					return "-";
				}

				return await GetConfigurationItemName(item.ConfigurationItemId.Value);
			}
			else if (aggregate == 17) // Asset
			{
				if (!item.AssetId.HasValue)
				{
					return "-";
				}

				return await GetAssetName(item.AssetId.Value);
			}
			else if (aggregate == 18) // ReporterOrganizationId
			{
				if (!item.ReporterOrganizationId.HasValue)
				{
					return "-";
				}

				return await GetOrganizationName(item.ReporterOrganizationId.Value);
			}

			return string.Empty;
		}

		/// <summary>
		/// Turns a group key from GroupExpr back into a label. A null key, from a null id, gives
		/// "-". The casts need the key type that GroupExpr produced for the same code: a boxed Guid
		/// for the id codes and a string for the company and date codes. For example, a date code
		/// passes its already formatted label through unchanged. Codes 16 and 17 have no branch
		/// here and give an empty string.
		/// </summary>
		protected async Task<string> GetGroupedFieldValue(object id, int aggregate, string dateAggregateField = "")
		{
			if (id == null)
			{
				return "-";
			}

			if (aggregate == 10) // IssueType
			{
				return await GetIssueType((Guid)id);
			}
			if (aggregate == 5) // Category
			{
				return await GetIssueCategoryName((Guid)id);
			}
			if (aggregate == 8) // Priority
			{
				return await GetIssuePriorityName((Guid)id);
			}
			if (aggregate == 9) // Impact
			{
				return await GetIssueImpactName((Guid)id);
			}
			if (aggregate == 7) // AssigneeGroup
			{
				return await GetUserGroupName((Guid)id);
			}
			if (aggregate == 6) // AssigneePerson
			{
				return await GetPersonName((Guid)id);
			}
			if (aggregate == 11) // Company
			{
				return (string)id;
			}
			if (IsDateAggregate(aggregate))
			{
				return (string)id;
			}
			if (aggregate == 13) // ReporterPerson
			{
				return await GetPersonName((Guid)id);
			}
			if (aggregate == 14) // Worklog Type
			{
				return await GetWorklogType((Guid)id);
			}
			if (aggregate == 15) // Person
			{
				return await GetPersonFullNameWithUserLogin((Guid)id);
			}
			if (aggregate == 18) // ReporterOrganizationId
			{
				return await GetOrganizationName((Guid)id);
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// One node of the result from GroupWithSubgroups: the group key plus either its rows or its
	/// subgroups.
	/// </summary>
	public class ReportGroupResult<T>
	{
		public object Key { get; set; }
		/// <summary>
		/// Defaults to an empty list, so a three-level group still has a non-null but empty Items.
		/// </summary>
		public List<T>? Items { get; set; } = [];
		public List<ReportGroupResult<T>>? SubGroups { get; set; }
	}

	/// <summary>
	/// Settings for an Excel export. By default only the report title is included, while filters
	/// and the unit type are left out.
	/// </summary>
	public class ExcelExportOptions
	{
		public bool IncludeReportTitle { get; set; } = true;
		public bool IncludeFilters { get; set; } = false;
		public bool IncludeUnitType { get; set; } = false;
	}
}
