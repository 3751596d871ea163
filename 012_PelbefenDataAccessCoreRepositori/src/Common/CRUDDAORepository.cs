/*
 * Generic create, edit, remove, clone and styling operations for one entity set, which each
 * subclass chooses by overriding GetEntityRepository. DAOs are mapped to EF entities through
 * AutoMapper, and the changes are only recorded in the context; nothing here calls SaveChanges.
 * Edits load the tracked entity and map onto it through MapOntoTrackedAsync, so new child rows are
 * added rather than updated. GetItemStyles runs each template's filter through the overridable
 * GetBaseQueryForStyles and groups the template styles by item id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.UIItemTemplates;

namespace Pelbefen.DataAccess.Core.Repositories.Common
{
	public abstract class CRUDDAORepository<TDAO, TEntity> : ReadDAORepository<TDAO, TEntity>, ICRUDDAORepository<TDAO>
		where TDAO : BaseModel
		where TEntity : class, IEntityBase
	{
		public CRUDDAORepository(EntityContext context, IMapper mapper)
			: base(context, mapper)
		{ }

		/// <summary>
		/// The first column whose Field matches decides; null settings, null columns or no match
		/// all give false.
		/// </summary>
		protected bool GridColumnIsVisible(GridSettings s, string columnName)
		{
			var column = s?.Columns?.Where(x => x.Field == columnName).FirstOrDefault();

			if (column is null)
			{ return false; }

			return !column.Hidden;
		}

		/// <summary>
		/// Lists the fields of non-hidden columns with a non-empty Field, in column order; null
		/// settings or columns give an empty list.
		/// </summary>
		protected List<string> GetAllVisibileGridColumnName(GridSettings s)
		{
			var columns = new List<string>();
			columns.AddRange(s?.Columns?.Where(x => !x.Hidden && !string.IsNullOrEmpty(x.Field))?.Select(x => x.Field)?.ToList()?? new List<string>());

			return columns;
		}


		public virtual Task AddAsync(TDAO dao)
		{
			var entity = MapDAO(dao);
			return GetEntityRepository().AddAsync(entity).AsTask();
		}

		/// <summary>
		/// FindAsync returns the already tracked entity when there is one, so the mapping writes
		/// onto the instance the context watches.
		/// </summary>
		public virtual async Task EditAsync(TDAO dao)
		{
			var _object = await GetEntityRepository().FindAsync(dao.Id);
			await MapOntoTrackedAsync(_object, () => MapDAOToEntity(dao, _object));
		}

		/// <summary>
		/// The mapping puts new instances into the tracked entity's collections, and EF would take one
		/// whose Guid key is set for a row to update; one whose key the context did not hold and the
		/// database lacks (a new attribute value row) is added. Changes are detected on save, as before.
		/// </summary>
		protected async Task MapOntoTrackedAsync(TEntity entity, Action map)
		{
			// Auto-detection is switched off so the Entries and Entry calls below don't find the
			// newly mapped children first; otherwise they would already be tracked and no longer
			// Detached.
			var detectChanges = _context.ChangeTracker.AutoDetectChangesEnabled;
			_context.ChangeTracker.AutoDetectChangesEnabled = false;
			try
			{
				// Ids tracked before mapping; children with these ids, or with an empty Guid, are
				// skipped below.
				var known = _context.ChangeTracker.Entries<IEntityBase>().Select(x => x.Entity.Id).ToHashSet();
				map();
				// A child with no database row for its key is marked Added; the remaining children
				// are left for change detection at save.
				foreach (var child in _context.Entry(entity).Collections.SelectMany(x => x.CurrentValue?.OfType<IEntityBase>() ?? []).Where(x => x.Id != Guid.Empty && !known.Contains(x.Id)).Select(x => _context.Entry(x)).ToList())
					if (child.State == EntityState.Detached && await child.GetDatabaseValuesAsync() == null)
						child.State = EntityState.Added;
			}
			finally
			{
				// Restored in finally so a failing mapping or database lookup leaves the flag as
				// it was.
				_context.ChangeTracker.AutoDetectChangesEnabled = detectChanges;
			}
		}

		public virtual async Task RemoveAsync(Guid id)
		{
			var _object = await GetEntityRepository().FindAsync(id);

			// System objects are refused with their id on the exception; other entities are only
			// marked deleted in the context.
			if (_object is ISystemObject so && so.IsSystemObject)
			{
				var ex = new CannotRemoveSystemObjectException()
				{
					SystemObjectId = _object?.Id
				};

				throw ex;
			}

			GetEntityRepository().Remove(_object);
		}

		public virtual async Task<Guid> CloneAsync(Guid id, string cloneName)
		{
			// Takes the first item GetAsync returns and gives it a fresh Guid, so AddAsync inserts
			// a new row.
			var copy = (await GetAsync(id)).Data![0];
			copy.Id = Guid.NewGuid();

			if (copy is INamed nameObj) 
			{
				if (!string.IsNullOrEmpty(cloneName))
				{ 
					nameObj.Name = cloneName;
				}
				else 
				{
					// With no clone name, "Basic" becomes "Basic (Copy)".
					nameObj.Name = nameObj.Name + " (Copy)";
				}
	
			}
			await AddAsync(copy);
			return copy.Id;
		}

		public virtual TEntity MapDAO(TDAO dao)
		{
			return mapper.Map<TEntity>(dao);
		}

		public virtual void MapDAOToEntity(TDAO dao, TEntity entity)
		{
			mapper.Map(dao, entity);
		}

		public virtual Task<IQueryable<TEntity>> GetBaseQueryForStyles(DataQuery dataQuery)
		{
			// Ignores the DataQuery and returns the whole set; overrides can use it to apply the
			// template filter.
			return Task.FromResult((IQueryable<TEntity>)GetEntityRepository());
		}

		public async Task<Dictionary<Guid, HashSet<string>>> GetItemStyles(List<UIItemTemplate> templates, IEnumerable<Guid> itemIds)
		{
			var result = new Dictionary<Guid, HashSet<string>>();

			foreach (var t in templates)
			{
				var predicateFilter = Kendo.Mvc.Infrastructure.FilterDescriptorFactory.Create(t.DataFilterMapped);
				// Empty parts are dropped, so "bold;;red" gives bold and red.
				string[] styles = t.Styles.Split(";", StringSplitOptions.RemoveEmptyEntries);

				var dataQuery = new DataQuery { DataSourceRequest = new Kendo.Mvc.UI.DataSourceRequest { Filters = predicateFilter } };

				var query = await GetBaseQueryForStyles(dataQuery);
				// Only ids from itemIds are queried, so items outside that list never get styles.
				var matchingIds = await query
					.Where(x => itemIds.Contains(x.Id))
					.Select(x => x.Id)
					.ToListAsync();

				foreach (var id in matchingIds)
				{
					// An item matching several templates gets the union of their styles, and the
					// set drops duplicates; items that match no template are absent from the
					// result.
					result.TryAdd(id, new HashSet<string>());
					foreach (var style in styles)
					{
						result[id].Add(style);
					}
				}
			}

			return result;
		}
	}
}
