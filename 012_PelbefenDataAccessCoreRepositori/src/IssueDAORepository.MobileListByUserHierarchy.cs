/*
 * Builds the mobile moderation list of issues that a user may see within their user hierarchy.
 * GetIssueMobileListAsync resolves a parent id and collects subordinate user ids, then builds a
 * no-tracking base issue query narrowed to those ids. From that query it preloads lookup
 * dictionaries: issue to related users, surface areas, user parents, owners and computed access
 * levels. These feed both the moderation predicates and an IssueAccessibleSpecification, so they
 * must be loaded before either is built. GetMobileIssueDtoList then merges both filters, adds
 * includes and dynamic sorting, and maps the rows to DTOs.
 */
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
	{

		#region Modreation


		public async Task<DataAccessResult<IssueMobileDto>> GetIssueMobileListAsync(
		Guid? userId,
		GetIssueMobileListQuery dataQuery, List<IssueDataAccessLevel> accessLevels)
		{

			// userId.Value throws InvalidOperationException when userId is null, so a null id
			// fails here before any list query runs.
			Guid parentId = await GetOrCreateParentAsync(userId.Value);


			List<Guid> accessibleUserIds = await GetAccessibleUserIdsAsync(userId);

			IQueryable<IssueEF> baseQuery = BuildUserHierachyIssueQuery(userId, dataQuery, accessibleUserIds);


			/* Dictonary for Faster acces */
			Dictionary<Guid, List<Guid>> issueIdToUserIds = await GetIssueToUserIdDictionaryAsync(baseQuery);

			/* Securing only Relevant Users for faster operations */
			List<Guid> relevantUserIds = issueIdToUserIds.Values.SelectMany(x => x).Distinct().ToList();


			/* That Is a wast of space becouse by now it's not really nesccesery to have like 5 context . But for the future If there will be more complex spec we will need to have this !!!!  */
			IssueRelationContextEF relationContext = await BuildIssueRelationContextAsync(baseQuery, accessLevels, relevantUserIds);

			List<Expression<Func<IssueEF, bool>>> predicates = _dataAccessFactory.IssueQueryBuilder.DefinePredicatesForMobileModeration(dataQuery, issueIdToUserIds, relationContext);

			// Aggregate without a seed throws on an empty list; for p1, p2, p3 it yields (p1 And
			// p2) And p3, and a single predicate is returned as is.
			Expression<Func<IssueEF, bool>> combined = predicates.Aggregate((a, b) => a.And(b));


			IssueAccessibleSpecification spec =
				new IssueAccessibleSpecification(/* Is this Issue Accesoble baised on total amout of levels you can see it on  */
									userId,
									accessLevels,
									relevantUserIds, /* For each issue check do the current user is Been taged in the issue */
									issueIdToUserIds ); /* Holder for user assoiacted with a given issue */


			// The task is awaited inside the initializer below, so nothing else runs concurrently
			// with it.
			Task<List<IssueMobileDto>> itemsTask = GetMobileIssueDtoList(spec, combined, dataQuery);



			return new DataAccessResult<IssueMobileDto>
			{
				Items = await itemsTask,
				ParentId = parentId
			};
		}



		/// <summary>
		/// The spec expression is expanded first so its inner invocations are inlined into a tree
		/// EF Core can translate, then joined to basePredicate with AndAlso.
		/// </summary>
		public async Task<List<IssueMobileDto>> GetMobileIssueDtoList(
		IssueAccessibleSpecification spec,
		Expression<Func<IssueEF, bool>> basePredicate,
		GetIssueMobileListQuery dataQuery)
		{

			/* Aggregation of specification filtering + base query for given malpulation. */
			Expression<Func<IssueEF, bool>> fullFilter =
				spec
					.ToExpression()
					.Expand()
					.Compose(
						basePredicate,
						Expression.AndAlso
					);

			/* Fetch (Quering data ) */
			IQueryable<IssueEF> query = _dbSet
				.Include(x => x.IssueContext)
				.Include(x => x.RangeParentEF)
					.ThenInclude(t => t.RelatedAgenda)
					.ThenInclude(x => x.User)
				.Where(fullFilter);


			/* Sorting handling (dynamicly , With filtering add whaterver you need)  */
			query = AdaptOrderingColumn(query, dataQuery.Grid.Sorts);

			// AsEnumerable runs the query when AttachSurfacesData enumerates it, so the filter,
			// includes and ordering must all be applied before this line.
			return AttachSurfacesData<Domain.Entities.HelpDdesk.Issue, IssueMobileDto>(query.AsEnumerable());
		}


		public async Task<List<Guid>> GetAccessibleUserIdsAsync(Guid? userId)
		{
			return await new AccessHelper(_dbContext).GetUserSuboridatesAsync(null, userId);
		}
		public IQueryable<IssueEF> BuildUserHierachyIssueQuery(Guid? targetUserId, IDataBaseQuery dataQuery, List<Guid> accessibleUserIds)
		{
			// AsNoTracking lets the same query be enumerated repeatedly by the dictionary loaders
			// without filling the change tracker.
			return _dbSet
				.Include(x => x.RangeParentEF
					.RelatedAgenda)
					.ThenInclude(x => x.User)
				.AsNoTracking()
				.OwnIssueOrChildrensIssue(accessibleUserIds);
		}
		public async Task<Dictionary<Guid, List<Guid>>> GetIssueToUserIdDictionaryAsync(IQueryable<IssueEF> baseQuery)
		{
			// Each nullable related user id is cast to Guid, so a null entry would throw during
			// materialisation.
			return await baseQuery.Select(x => new { x.Id, RelatedUserIds = x.RelatedUserIds.AsEnumerable().Select(y => (Guid)y!).ToList() })
			.AsNoTracking()
			.ToDictionaryAsync(x => x.Id, x => x.RelatedUserIds);
		}
		public async Task<IssueRelationContextEF> BuildIssueRelationContextAsync(IQueryable<IssueEF> baseQuery, List<IssueDataAccessLevel> accessLevels, List<Guid> relevantUserIds)
		{
			// The loaders are awaited one after another because a single DbContext does not
			// support concurrent operations.
			return new IssueRelationContextEF
			{
				SurfaceAreas = await GetIssueSurfaceAreastDictionaryAsync(baseQuery),
				UserParents = await GetParentIdDictionaryAsync(relevantUserIds),
				UserOwnerses = await GetEmployeeOwnersesDictionaryAsync(relevantUserIds),
				UserComputedLevels = await CalculateUsersComputedAccessLevelAsync(relevantUserIds, accessLevels)
			};
		}


		/// <summary>
		/// The value is the issue's SurfaceAreaIds list and may be null.
		/// </summary>
		private async Task<Dictionary<Guid, List<Guid>?>> GetIssueSurfaceAreastDictionaryAsync(IQueryable<IssueEF> baseQuery)
		{
			return await baseQuery.AsNoTracking()
			.ToDictionaryAsync(
				x => x.Id,
				x => x.SurfaceAreaIds);
		}

		private async Task<Dictionary<Guid, Guid?>> GetParentIdDictionaryAsync(List<Guid> relevantUserIds)
		{
			// Contains is translated to an IN filter, and ids with no matching user are simply
			// absent from the result.
			return await _dbContext.Users
				.AsNoTracking()
				.Where(x => relevantUserIds.Contains(x.Id))
				.Select(x => new { x.Id, x.ParentId })
				.ToDictionaryAsync(x => x.Id, x => x.ParentId);

		}

		private async Task<Dictionary<Guid, List<Guid>?>> GetEmployeeOwnersesDictionaryAsync(List<Guid> relevantUserIds)
		{
			// The value is EmployeeAreaOwnersesIds and may be null.
			return await _dbContext.Users
				.AsNoTracking()
				.Where(x => relevantUserIds.Contains(x.Id))
				.ToDictionaryAsync(x => x.Id, x => x.EmployeeAreaOwnersesIds);
		}
		private async Task<Dictionary<Guid, int>> CalculateUsersComputedAccessLevelAsync(List<Guid> relevantUserIds, List<IssueDataAccessLevel> accessLevels)
		{
			AccessHelper accessHelper = new AccessHelper(_dbContext);

			Dictionary<Guid, int> result = new Dictionary<Guid, int>();

			// One awaited call per user; the ids come from a Distinct list, since Add throws on a
			// repeated key.
			foreach (Guid id in relevantUserIds)
			{
				result.Add(id, await accessHelper.CalculateComputedAccessAsync(id, accessLevels));
			}

			return result;
		}

		#endregion
	}
}
