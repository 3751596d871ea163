/*
 * Reads service categories, which form a tree linked by parent ids, through Entity Framework and
 * returns them through the generic tree-repository helpers as DataAccessResult sets of mapped
 * ServiceCategory objects. Name and path lookups compare against the text entry whose language
 * code equals the context's UserLanguage. List queries eager-load the localized Name, Description
 * and FullPathName entries, order by OrderIndex, and can be narrowed to a parent or by an
 * access-level specification. Single-value lookups query IssueCategory and turn an empty Guid into
 * null.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Specifications.ServiceCategory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public class ServiceCategoryDAORepository : TreeStructureDAORepository<ServiceCategory, ServiceCategoryEF>
	{
		public ServiceCategoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gives the base repository the set it queries and maps, here ServiceCategories.
		/// </summary>
		protected override DbSet<ServiceCategoryEF> GetEntityRepository()
		{
			return _context.ServiceCategories;
		}

		/// <summary>
		/// Checks for a sibling with the same name under the given parent, so a null parentId
		/// checks among the root categories.
		/// </summary>
		public bool ExistsCategory(Guid? parentId, string name)
		{
			return _context.IssueCategory.Any(x => x.ParentId == parentId && x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name);
		}

		/// <summary>
		/// Read without change tracking and passed with a fresh DataQuery.
		/// </summary>
		public Task<DataAccessResult<ServiceCategory>> GetAllWithName(Guid? parentId, string name)
		{
			return GetAllAsync(_context.ServiceCategories
				.Where(x => x.ParentId == parentId && x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name).OrderBy(x => x.OrderIndex).AsNoTracking(), new DataQuery());
		}

		public Task<DataAccessResult<ServiceCategory>> GetAllAsync(GetServiceCategoryListQuery dataQuery)
		{
			var entities = _context.ServiceCategories
				 .Include(x => x.Name.Entries)
				 .Include(x => x.Description.Entries)
				 .Include(x => x.FullPathName.Entries)
				   .OrderBy(x => x.OrderIndex);

			var result = GetAllAsync(entities, dataQuery: dataQuery);

			return result;
		}

		/// <summary>
		/// Same includes and ordering as the list query; GetAsync narrows the result to the given
		/// ids.
		/// </summary>
		public Task<DataAccessResult<ServiceCategory>> GetAsync(List<Guid> ids, GetServiceCategoryListQuery dataQuery)
		{
			var entities = _context.ServiceCategories
				 .Include(x => x.Name.Entries)
				 .Include(x => x.Description.Entries)
				 .Include(x => x.FullPathName.Entries)
				   .OrderBy(x => x.OrderIndex);

			return GetAsync(entities, ids: ids, dataQuery: dataQuery);
		}

		/// <summary>
		/// Setting ommitIncludes skips loading the localized text entries, so results carry no
		/// name, description or path text.
		/// </summary>
		public Task<DataAccessResult<ServiceCategory>> GetAllForParentAsync(Guid? parentId, bool ommitIncludes = false)
		{
			IQueryable<ServiceCategoryEF> entities = _context.ServiceCategories;

			if (!ommitIncludes)
			{
				entities = entities
					.Include(x => x.Name.Entries)
					.Include(x => x.Description.Entries)
					.Include(x => x.FullPathName.Entries);
			}
			entities = entities
			   .Where(x => x.ParentId == parentId)
			   .OrderBy(x => x.OrderIndex);

			return GetAllAsync(entities, new DataQuery());
		}



		/// <summary>
		/// The accessibility specification is added as an expression after ordering, so it becomes
		/// part of the database query and the ordering is kept.
		/// </summary>
		public Task<DataAccessResult<ServiceCategory>> GetAllAsync(List<ServiceCategoryDataAccessLevel> accessLevels, GetServiceCategoryListQuery dataQuery)
		{
			IQueryable<ServiceCategoryEF> entities = _context.ServiceCategories
				 .Include(x => x.Name.Entries)
				 .Include(x => x.Description.Entries)
				 .Include(x => x.FullPathName.Entries)
				   .OrderBy(x => x.OrderIndex);

			var specification = new ServiceCategoryAccessibleSpecification(accessLevels).ToExpression();

			entities = entities
				.Where(specification);

			return GetAllAsync(entities, dataQuery: dataQuery);
		}

		/// <summary>
		/// The parent is taken from the query object, so a null ParentId lists the root categories
		/// that the access levels allow.
		/// </summary>
		public Task<DataAccessResult<ServiceCategory>> GetAllForParentAsync(List<ServiceCategoryDataAccessLevel> accessLevels, GetServiceCategoryNodeListQuery dataQuery)
		{
			IQueryable<ServiceCategoryEF> entities = _context.ServiceCategories
				.Include(x => x.Name.Entries)
				.Include(x => x.Description.Entries)
				.Include(x => x.FullPathName.Entries)
			   .Where(x => x.ParentId == dataQuery.ParentId)
			   .OrderBy(x => x.OrderIndex);

			var specification = new ServiceCategoryAccessibleSpecification(accessLevels).ToExpression();

			entities = entities
				.Where(specification);

			return GetAllAsync(entities, dataQuery: dataQuery);
		}

		/// <summary>
		/// True when at least one row names this id as its parent.
		/// </summary>
		public async Task<bool> HasCategoryChildren(Guid id)
		{
			return await _context.IssueCategory.AnyAsync(x => x.ParentId == id);
		}

		public Task<DataAccessResult<ServiceCategory>> GetBySystemTypeCode(Guid typeCode)
		{
			var query = _context.ServiceCategories.Where(x => x.SystemCategoryCode == typeCode);

			return GetAllAsync(query, new DataQuery());
		}

		/// <summary>
		/// Returns null when no category has this id.
		/// </summary>
		public Task<string> GetCategoryName(Guid id)
		{
			return GetEntityRepository().Where(x => x.Id == id).Select(x => x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
		}

		public async Task<Guid?> GetParentCategoryId(Guid categoryId)
		{
			var result = await _context.IssueCategory
				.Where(x => x.Id == categoryId)
				.Select(x => x.ParentId)
				.FirstOrDefaultAsync();

			// Both a missing row and an empty Guid parent come back as null.
			return result == Guid.Empty ? default(Guid?) : result;
		}

		public async Task<Guid?> GetCategoryIdByCode(Guid systemCode)
		{
			var result = await _context.IssueCategory
				.Where(x => x.SystemCategoryCode == systemCode)
				.Select(x => x.Id)
				.FirstOrDefaultAsync();

			// An empty Guid, which is also what a missing code yields, is reported as null.
			return result == Guid.Empty ? default(Guid?) : result;
		}

		/// <summary>
		/// Matches the whole path text in the user's language, not a single segment.
		/// </summary>
		public async Task<Guid?> GetCategoryIdByFullPath(string fullPath)
		{
			var result = await _context.IssueCategory
			 .Where(x => x.FullPathName.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == fullPath)
			 .Select(x => x.Id)
			 .FirstOrDefaultAsync();

			return result == Guid.Empty ? default(Guid?) : result;
		}

		public async Task<Guid?> GetCategoryCodeById(Guid id)
		{
			var result = await _context.IssueCategory
				.Where(x => x.Id == id)
				.Select(x => x.SystemCategoryCode)
				.FirstOrDefaultAsync();

			return result == Guid.Empty ? default(Guid?) : result;
		}

		/// <summary>
		/// Runs Any synchronously even though the method is marked async.
		/// </summary>
		public async Task<bool> AnyWithIssueType(Guid issueTypeId)
		{
			return _context.IssueCategory
				.Any(x => x.IssueTypeId == issueTypeId);
		}

		public string GetExternalKey(Guid? id)
		{
			// Projects to the id and key alone, so only those two columns are read.
			var result = GetEntityRepository().Select(x => new { x.Id, x.ExternalKey })
				.FirstOrDefault(x => x.Id == id);

			if (result == null)
			{
				return null;
			}

			return result.ExternalKey;
		}

		/// <summary>
		/// Throws when the key is null or cannot be parsed as a Guid; for example, a key of "abc"
		/// fails TryParse and raises the second exception.
		/// </summary>
		public Guid GetExternalKeyAsGuid(Guid? id)
		{
			var externalKeyAsString = GetExternalKey(id);

			if (externalKeyAsString == null)
			{
				throw new Exception("ExternalKey was null");
			}

			if (!Guid.TryParse(externalKeyAsString, out Guid extKeyGuid))
			{
				throw new Exception("ExternalKey must be a GUID!");
			}

			return extKeyGuid;
		}

	}
}
