/*
 * Queries form attribute tabs in the context's FormAttributeTab set on top of a generic CRUD base.
 * Listing methods build a filtered query that loads each tab's Label and is ordered by OrderIndex,
 * then pass it with a DataQuery to the base GetAllAsync. Scalar helpers report a form's highest
 * order index, whether a tab belongs to a form, and a form's first tab id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    #region FormAttributeTabDAORepository - a DAL form attribute tab readable/writable repository
    /// <summary>
    /// <see cref="FormAttributeTabDAORepository"/> a CRUD DAL form attribute tab repository
    /// </summary>
    public class FormAttributeTabDAORepository : CRUDDAORepository<FormAttributeTab, FormAttributeTabEF>
    {
        #region constructor
        public FormAttributeTabDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        #endregion

        #region override base settings
        protected override DbSet<FormAttributeTabEF> GetEntityRepository()
        {
            return _context.FormAttributeTab;
        }
        #endregion

        #region methods
        public Task<DataAccessResult<FormAttributeTab>> GetAsync(Guid TabId)
        {
            // Reuses the list path with a default DataQuery, so the caller gets a list-style
            // result filtered to this id rather than a single entity.
            return GetAllAsync(GetEntityRepository().Include(x => x.Label).Where(x => x.Id == TabId), new DataQuery());
        }
        public Task<DataAccessResult<FormAttributeTab>> GetAllAsync(List<Guid> formIds, DataQuery dataQuery)
        {
            // Contains becomes an IN filter in SQL, so an empty formIds list matches no tabs.
            return GetAllAsync(GetEntityRepository().Include(x => x.Label).Where(x => formIds.Contains(x.FormId)).OrderBy(x => x.OrderIndex), dataQuery);
        }
        public Task<DataAccessResult<FormAttributeTab>> GetAllAsync(Guid formId, DataQuery dataQuery)
        {
            return GetAllAsync(GetEntityRepository().Include(x => x.Label).Where(x => x.FormId == formId).OrderBy(x => x.OrderIndex), dataQuery);
        }
        public async Task<int> GetMaxOrderIndexOnForm(Guid formId)
        {
            // The int? cast makes Max return null instead of throwing when the form has no tabs,
            // and GetValueOrDefault turns that null into 0; tabs at 1 and 3 give 3.
            var max = await GetEntityRepository()
                .Where(x => x.FormId == formId)
                .MaxAsync(x => (int?)x.OrderIndex);

            return max.GetValueOrDefault();
        }
        public Task<bool> Exists(Guid formId, Guid tabId)
        {
            // Both ids must match, so a tab that exists under another form gives false.
            return GetEntityRepository().AnyAsync(x => x.FormId == formId && x.Id == tabId);
        }
        public async Task<Guid> GetFirstTabIdForFormAsync(Guid formId)
        {
            // The tab with the lowest OrderIndex wins; ordering before Where still sorts only the
            // filtered rows.
            return GetEntityRepository()
                .OrderBy(x => x.OrderIndex)
                .Where(x => x.FormId == formId)
                .Select(x => x.Id)
                .FirstOrDefault();
        }
        #endregion
    }
    #endregion
}
