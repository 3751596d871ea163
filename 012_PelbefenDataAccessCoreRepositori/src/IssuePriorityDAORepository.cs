/*
 * Reads issue priorities from the IssuePriority set and hands the queries to the inherited CRUD
 * methods, which return mapped IssuePriority results. Name lookups compare against the text of the
 * first name entry whose language code matches either the context's user language or a language
 * passed in. The same name can therefore match in one language and not in another. The other
 * queries filter by id or by linked issue category.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssuePriorityDAORepository : CRUDDAORepository<IssuePriority, IssuePriorityEF>
	{

		public IssuePriorityDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
		{
		}

		protected override DbSet<IssuePriorityEF> GetEntityRepository()
		{
			return _context.IssuePriority;
		}

		public async Task<DataAccessResult<IssuePriority>> GetAsNoTrackingAsync(Guid id)
		{
			// Entities loaded this way are not tracked by the context, so changes made to them are
			// not picked up when the context saves.
			var query = this.GetEntityRepository().AsNoTracking();

			return await base.GetAsync(query, id, new DataQuery());
		}

		public Task<bool> ExistsPriority(string name)
		{
			return this._context.IssuePriority.AnyAsync(x => x.Name.Entries.First(y => y.LanguageCode == this._context.UserLanguage).Text == name);
		}

		public Task<DataAccessResult<IssuePriority>> GetAllWithName(string name)
		{
			return this.GetAllAsync(this._context.IssuePriority
				.Where(x => x.Name.Entries.First(y => y.LanguageCode == this._context.UserLanguage).Text == name), new DataQuery());
		}

		public async Task<Guid?> GetPriorityIdForNameAsync(string name, Shared.LanguageCode language)
		{
			return await this._context.IssuePriority
				.Where(x => x.Name.Entries.First(y => y.LanguageCode == language).Text == name)
				.Select(x => (Guid?)x.Id)
				.FirstOrDefaultAsync();
		}
		public Task<DataAccessResult<IssuePriority>> GetAllByCategory(Guid issueCategoryId, DataQuery dataQuery)
		{
			IQueryable<IssuePriorityEF> query = this.GetEntityRepository();

			// Keeps priorities that have at least one relation pointing to the given category.
			query = query.Where(x => x.Relations.Any(x => x.IssueCategoryId == issueCategoryId));

			return GetAllAsync(query, dataQuery);
		}

		public async Task<string?> GetPriorityName(Guid id)
		{
			return await this.GetEntityRepository()
				.Where(x => x.Id == id)
				.Select(x => x.Name.Entries
					.First(e => e.LanguageCode == this._context.UserLanguage).Text)
				.FirstOrDefaultAsync();
		}

		public string? GetExternalKey(Guid id)
		{
			return this.GetEntityRepository()
				.Where(x => x.Id == id)
				.Select(x => x.ExternalKey)
				.FirstOrDefault();
		}

	}
}
