/*
 * Lists and names help-desk issue categories through the repository's issue entity set and its
 * context. The category listing groups one author's issues by category in the database and ranks
 * the groups by issue count. It then picks each name in the context's user language and drops
 * categories that fail the access-level specification. Finally it trims the list to the limit. The
 * three name lookups each read one issue's related name entry for a given language in a single
 * query.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository
	: CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
{
	public async Task<DataAccessResult<IssueCategoryDto>> GetNonEmptyCategoriesAsync(List<IssueCategoryDataAccessLevel> accessLevels, Guid? authorId, int limitNumberOfCategories)
	{
		// Without an author the result is an empty list, returned before any query runs.
		if (!authorId.HasValue)
			return new DataAccessResult<IssueCategoryDto>(new List<IssueCategoryDto>());

		var catQuery = GetEntityRepository()
			.Include(x => x.IssueCategory).ThenInclude(x => x.IssueType)
			.Include(x => x.IssueCategory).ThenInclude(c => c.Name).ThenInclude(n => n.Entries);

		// Every issue in a group shares its category, so the first issue of each group is enough
		// to supply the category's name, code and icon.
		var categories = await catQuery
			.Where(x => x.AuthorId == authorId && x.IssueCategory != null)
			.GroupBy(x => x.IssueCategoryId)
			.Select(g => new
			{
				Id = g.Key,
				Count = g.Count(),
				FirstIssue = g.FirstOrDefault()
			})
			.OrderByDescending(g => g.Count)
			.ToListAsync();

		var issueCategories = categories.Select(x =>
			new
			{
				x.Id,
				x.Count,
				NameTranslated = x.FirstIssue.IssueCategory.Name?.Entries?.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage)?.Text ?? x.FirstIssue.IssueCategory.NameOld,
				SystemCategoryCode = x.FirstIssue.IssueCategory.SystemCategoryCode,
				Icon = x.FirstIssue.IssueCategory.Icon
			}).ToList();

		var accessibleSpec = new IssueCategoryAccessibleSpecification(accessLevels);
		var catExpr = accessibleSpec.ToExpression();

		var categoryIds = issueCategories.Select(x => x.Id).ToList();
		// Access is checked in a second query over only the found ids, so the count order from the
		// first query is kept.
		var accessibleCategories = await this._context.IssueCategory
			.Where(x => categoryIds.Contains(x.Id))
			.Where(catExpr)
			.Select(x => x.Id)
			.ToListAsync();

		issueCategories = issueCategories
			.Where(x => accessibleCategories.Contains(x.Id.Value))
			.ToList();

		// Trimming happens after access filtering so that hidden categories take no slots: with 8
		// accessible categories and a limit of 5, the entries at indexes 5 to 7 are removed.
		if (issueCategories.Count > limitNumberOfCategories)
			issueCategories.RemoveRange(limitNumberOfCategories, issueCategories.Count - limitNumberOfCategories);

		var result = issueCategories.Select(x => new IssueCategoryDto
		{
			Id = x.Id.Value,
			NameTranslated = x.NameTranslated,
			SystemCategoryCode = x.SystemCategoryCode,
			Icon = x.Icon
		}).ToList();

		var tuple = new DataAccessResult<IssueCategoryDto>(result);
		// The total count equals the trimmed result size, not the number of categories found
		// before the limit.
		tuple.SetTotalCount(result.Count);
		return tuple;
	}

	public async Task<string?> GetIssueCategoryNameForLanguageAsync(Guid issueId, LanguageCode userLanguage)
	{
		// Yields null when no issue with this id has a category.
		return await this.GetEntityRepository()
			.Where(x => x.Id == issueId && x.IssueCategoryId != null)
			.Select(x => x.IssueCategory.FullPathName.Entries.FirstOrDefault(e => e.LanguageCode == userLanguage))
			.Select(x => x!.Text)
			.FirstOrDefaultAsync();
	}

	/// <summary>
	/// Same query shape as the method above, but it reads the category's Name entries instead of
	/// FullPathName.
	/// </summary>
	public async Task<string?> GetIssueCategoryNameNoTranslationAsync(Guid issueId, LanguageCode userLanguage)
	{
		return await this.GetEntityRepository()
			.Where(x => x.Id == issueId && x.IssueCategoryId != null)
			.Select(x => x.IssueCategory.Name.Entries.FirstOrDefault(e => e.LanguageCode == userLanguage))
			.Select(x => x!.Text)
			.FirstOrDefaultAsync();
	}

	/// <summary>
	/// Reads the issue's impact name and requires the issue to have an impact id.
	/// </summary>
	public async Task<string?> GetIssueImpactNameForLanguageAsync(Guid issueId, LanguageCode userLanguage)
	{
		return await this.GetEntityRepository()
			.Where(x => x.Id == issueId && x.IssueImpactId != null)
			.Select(x => x.IssueImpact.Name.Entries.FirstOrDefault(e => e.LanguageCode == userLanguage))
			.Select(x => x!.Text)
			.FirstOrDefaultAsync();
	}
}
