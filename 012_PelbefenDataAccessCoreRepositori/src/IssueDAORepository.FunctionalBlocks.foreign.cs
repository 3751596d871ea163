using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
	public async Task<IssueWidgetBlockDto> GetFunctionalBlockAsync(Guid userId, bool userIsAgent, List<IssueDataAccessLevel>? accessLevels)
	{
		var attributeDefinitions = await _context.AttributeDefinition
			.Where(x => x.BusinessObject == BusinessObject.Issue && x.Module == ModuleCode.HelpDesk)
			.ToListAsync();

		var issueContextAssignee = await _context.IssueRelationContext
			.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);

		var issueContextObserver = await _context.IssueRelationContext
			.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

		// The person is read without awaiting, and when the person or its group membership is
		// missing, userGroups stays null.
		var person = _context.Person
			.Include(x => x.UserGroupMember)
			.FirstOrDefault(x => x.Id == userId);
		var userGroups = person?.UserGroupMember?.Select(x => x.UserGroupId).ToList();
		var query = await CreateBaseQueryForGetAllNEW(new DataQuery(),
			attributeDefinitions, issueContextAssignee, issueContextObserver, userId, userIsAgent, accessLevels, userGroups);
		// The query is run here to count uncategorised issues in memory, and run again below to
		// get the distinct category ids.
		var result = query.ToList();

		var issueCategoryIds = await query
			.Where(x => x.IssueCategoryId != null)
			.Select(x => x.IssueCategoryId.Value)
			.Distinct()
			.ToListAsync();

		// Category names are read only for the ids found above, so categories with no visible
		// issues are left out.
		return new IssueWidgetBlockDto
		{
			NoIssueCategoriesCount = result.Count(x => x.IssueCategoryId == null),
			CategoriesNames = await _context.IssueCategory
			.Where(x => issueCategoryIds.Contains(x.Id) == true)
			.Select(x => x.Name!)
			.ToListAsync()
		};
	}

	/// <summary>
	/// Returns each category id once for the issues this user may see, and leaves out issues that
	/// have no category.
	/// </summary>
	public async Task<List<Guid>> GetIssueCategoryIdsAsync(Guid userId, bool userIsAgent, List<IssueDataAccessLevel>? accessLevels)
	{
		var issueDefinitions = await _context.AttributeDefinition
			.Where(x => x.BusinessObject == BusinessObject.Issue && x.Module == ModuleCode.HelpDesk)
			.ToListAsync();

		var assigneeContext = await _context.IssueRelationContext
			.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
		var observerContext = await _context.IssueRelationContext
			.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

		var user = _context.Person
			.Include(x => x.UserGroupMember)
			.FirstOrDefault(x => x.Id == userId);
		var groupIds = user?.UserGroupMember?.Select(x => x.UserGroupId).ToList();

		var issues = await CreateBaseQueryForGetAllNEW(new DataQuery(),
			issueDefinitions, assigneeContext, observerContext, userId, userIsAgent, accessLevels, groupIds);

		return await issues
			.Where(x => x.IssueCategoryId != null)
			.Select(x => x.IssueCategoryId.Value)
			.Distinct()
			.ToListAsync();
	}

	public async Task<DataAccessResult<IssueCategoryDto>> GetUserFunctionalBlockAsync(
						Guid? authorId, List<IssueCategoryDataAccessLevel>? accessLevels, int limitNumberOfCategories)
	{
		try
		{
			var attributeDefinitions = await _context.AttributeDefinition
				.Where(x => x.BusinessObject == BusinessObject.IssueCategory
				&& x.Module == ModuleCode.HelpDesk)
				.ToListAsync();

			var query = await CreateBaseQueryGetUserFunctionalBlockAsync(
				authorId, attributeDefinitions, accessLevels);

			// Each row counts one category and status pair; a row with no category name is
			// labelled "No Category".
			var blockAggregated = await query
				.GroupBy(x => new
				{
					x.CategoryId,
					x.Status,
					x.CategoryName
				})
				.Select(g => new
				{
					CategoryId = g.Key.CategoryId,
					Status = g.Key.Status,
					Name = g.Key.CategoryName ?? "No Category",
					Count = g.Count()
				})
				.ToListAsync();

			var priorityIssueCategoryIds = await PelbefenPrioritizeQuery(
				blockAggregated, limitNumberOfCategories, item => (item.CategoryId, item.Count, item.Status));

			// Total counts every prioritised row before the limit is applied, so it can exceed the
			// number of rows returned.
			var total = priorityIssueCategoryIds.Count;
			// The page index is fixed at 1, so the skip is always zero and only the first
			// limitNumberOfCategories prioritised rows are kept.
			var paged = priorityIssueCategoryIds
				.Skip((1 - 1) * limitNumberOfCategories)
				.Take(limitNumberOfCategories)
				.ToList();

			// Rows are grouped by category id and name after the limit, so a category can end up
			// with only some of its status counts.
			var dto = paged
				.GroupBy(x => new { x.item.CategoryId, x.item.Name })
				.Select(g => CreateIssueCategoryDto(g, x => x.Status))
				.ToList();

			return new DataAccessResult<IssueCategoryDto>
			(
				data: dto,
				total: total
			);
		}
		catch (Exception)
		{
			throw;
		}
	}
}
