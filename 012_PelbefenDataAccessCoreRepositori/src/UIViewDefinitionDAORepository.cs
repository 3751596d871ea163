/*
 * Reads and maintains UI view definitions through a generic CRUD base that maps EF rows to domain
 * objects with AutoMapper. Most read methods build a filtered query over UIViewDefinition and pass
 * it, with a DataQuery, to the base GetAllAsync, which returns a DataAccessResult. Rows are told
 * apart by view code, owner (a null UserIdentityId marks a shared template), DefaultCode, and the
 * IsUser, IsAgent and IsPredefined flags. The edit and remove methods only change tracked
 * entities, so the caller must save the context; ResetUIConfigurationValue writes straight to the
 * database instead.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class UIViewDefinitionDAORepository : CRUDDAORepository<UIViewDefinition, UIViewDefinitionEF>
    {
        public UIViewDefinitionDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
        {
        }

        /// <summary>
        /// Gives the base class the set it queries and changes.
        /// </summary>
        protected override DbSet<UIViewDefinitionEF> GetEntityRepository()
        {
            return _context.UIViewDefinition;
        }
        public Task<bool> ExistsView(string viewCode)
        {
            return _context.UIViewDefinition.AnyAsync(e => e.ViewCode == viewCode);
        }

        /// <summary>
        /// A shared template has a null owner, so it never matches here, because userIdentityId
        /// cannot be null.
        /// </summary>
        public Task<bool> ExistsView(string viewCode, Guid userIdentityId, Guid defaultCode)
        {
            return _context.UIViewDefinition.AnyAsync(e => e.ViewCode == viewCode && e.UserIdentityId == userIdentityId && e.DefaultCode == defaultCode);
        }

        public Task<DataAccessResult<UIViewDefinition>> GetByViewCode(string viewCode, DataQuery dataQuery)
        {
            return GetAllAsync(_context.UIViewDefinition.Where(e => e.ViewCode == viewCode), dataQuery);
        }

        /// <summary>
        /// A null userIdentityId selects shared templates instead of one user's views. The flags
        /// are checked in order, so when both are true only the AssetCIType exclusion applies. That
        /// exclusion drops any view whose DefaultCode equals the Id of an AssetCIType row.
        /// </summary>
        public Task<DataAccessResult<UIViewDefinition>> GetByViewCode(string viewCode, Guid? userIdentityId, bool withouthAssetCITypeView, bool withouthDocumentTypeView, DataQuery dataQuery)
        {
            if (withouthAssetCITypeView)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => e.UserIdentityId == userIdentityId && e.ViewCode == viewCode && !_context.AssetCIType.Any(x => x.Id == e.DefaultCode)), dataQuery);
            }
            else if (withouthDocumentTypeView)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => e.UserIdentityId == userIdentityId && e.ViewCode == viewCode && !_context.DocumentType.Any(x => x.Id == e.DefaultCode)), dataQuery);
            }
            else
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => e.UserIdentityId == userIdentityId && e.ViewCode == viewCode), dataQuery);
            }
        }

        /// <summary>
        /// Returns the user's own views plus shared templates. In the two excluding branches a
        /// shared template must also have IsUser set, but the last branch takes every shared
        /// template, agent ones included.
        /// </summary>
        public Task<DataAccessResult<UIViewDefinition>> GetByViewCodeWithDefault(string viewCode, Guid userIdentityId, bool withouthAssetCITypeView, bool withouthDocumentTypeView, DataQuery dataQuery)
        {
           if (withouthAssetCITypeView)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => (e.UserIdentityId == userIdentityId && e.ViewCode == viewCode && !_context.AssetCIType.Any(x => x.Id == e.DefaultCode)) || (!e.UserIdentityId.HasValue && e.ViewCode == viewCode && !_context.AssetCIType.Any(x => x.Id == e.DefaultCode) && e.IsUser == true)), dataQuery);
            }
            else if (withouthDocumentTypeView)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => ((e.UserIdentityId == userIdentityId && e.ViewCode == viewCode && !_context.DocumentType.Any(x => x.Id == e.DefaultCode)) || (!e.UserIdentityId.HasValue && e.ViewCode == viewCode && !_context.DocumentType.Any(x => x.Id == e.DefaultCode) && e.IsUser == true))), dataQuery);
            }
            else
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => (e.UserIdentityId == userIdentityId || !e.UserIdentityId.HasValue) && e.ViewCode == viewCode), dataQuery);
            }
        }



        //Default template repository methods

        public Task<DataAccessResult<UIViewDefinition>> GetDefaultTemplateByViewCodeForAgent(string viewCode, bool withouthAssetCITypeView, bool withouthDocumentTypeView, bool withouthCITypeView, DataQuery dataQuery)
        {

            // The first true flag picks the filter; the withouthCITypeView branch applies the same
            // filter as the final else.
            if (withouthAssetCITypeView)
            {

                return GetAllAsync(_context.UIViewDefinition.Where(e => (!e.UserIdentityId.HasValue && e.ViewCode == viewCode && !_context.AssetCIType.Any(x => x.Id == e.DefaultCode) && e.IsAgent == true)), dataQuery);
            }
            else if (withouthDocumentTypeView)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => (!e.UserIdentityId.HasValue && e.ViewCode == viewCode && !_context.DocumentType.Any(x => x.Id == e.DefaultCode) && e.IsAgent == true)), dataQuery);
            }

            else if (withouthCITypeView)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => (!e.UserIdentityId.HasValue && e.ViewCode == viewCode  && e.IsAgent == true)), dataQuery);
            }

            else
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => !e.UserIdentityId.HasValue && e.ViewCode == viewCode && e.IsAgent), dataQuery);
            }
        }

        public Task<DataAccessResult<UIViewDefinition>> GetDefaultTemplateByViewCodeForUser(string viewCode, DataQuery dataQuery)
        {
            // Only shared templates flagged for users, never a user's own copies.
            return GetAllAsync(_context.UIViewDefinition.Where(e => !e.UserIdentityId.HasValue && e.ViewCode == viewCode && e.IsUser), dataQuery);
        }

        public Task<DataAccessResult<UIViewDefinition>> GetUserViewsByDefaultCode(string viewCode, Guid defaultCode, DataQuery dataQuery)
        {
            // Matches non-predefined views for this default code whatever their owner, so it can
            // return rows from many users.
            return GetAllAsync(_context.UIViewDefinition.Where(e => e.DefaultCode == defaultCode && e.IsPredefined == false && e.ViewCode == viewCode), dataQuery);
        }

        public Task<DataAccessResult<UIViewDefinition>> GetByDefaultCode(string viewCode, Guid dafaultCode, bool defaultTemplate, Guid userIdentityId, DataQuery dataQuery)
        {
            // When defaultTemplate is true, userIdentityId is ignored and only the ownerless
            // template for the code is searched.
            if (defaultTemplate)
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => e.DefaultCode == dafaultCode && e.ViewCode == viewCode && !e.UserIdentityId.HasValue), dataQuery);
            }
            else
            {
                return GetAllAsync(_context.UIViewDefinition.Where(e => e.DefaultCode == dafaultCode && e.ViewCode == viewCode && e.UserIdentityId == userIdentityId), dataQuery);
            }
        }

        public Task<DataAccessResult<UIViewDefinition>> GetAllDefaultTemplate()
        {
            // Predefined rows of every owner, read with a new default DataQuery rather than one
            // from the caller.
            return GetAllAsync(_context.UIViewDefinition.Where(e => e.IsPredefined), new DataQuery());
        }

        public Task<DataAccessResult<UIViewDefinition>> GetAllDefaultTemplateForUser(Guid userIdentityId)
        {
            // Ownerless predefined templates are left out, since a null owner never equals a Guid.
            return GetAllAsync(_context.UIViewDefinition.Where(e => e.IsPredefined && e.UserIdentityId == userIdentityId), new DataQuery());
        }


        //Administration
        public async Task<Guid?> GetViewDefinitionId(string viewCode, string viewName, Guid userIdentityId)
        {
            // With no ordering, several matching rows yield an arbitrary one; no match yields
            // Guid.Empty.
            var result = await _context.UIViewDefinition.Where(x => x.ViewCode == viewCode && x.Name == viewName && x.UserIdentityId == userIdentityId).Select(x => x.Id).FirstOrDefaultAsync();
            // Turns the Guid.Empty "not found" result into null for the caller.
            return result == Guid.Empty ? (Guid?)null : result;
        }

        public async Task EditAssetCITypeViewNameWithoutCommit(Guid assetCITypeId, string oldAssetCITypeName, string newAssetCITypeName)
        {
            // The loaded rows are tracked, so the renames below persist only when the context is
            // saved.
            var viewDefinitionAssetCITypes = await _context.UIViewDefinition.Where(x => x.DefaultCode != null && x.DefaultCode == assetCITypeId).ToListAsync();
            foreach (var viewDefinitionAssetCIType in viewDefinitionAssetCITypes)
            {
                // Replaces every occurrence of the old name, e.g. "Laptop list" with old "Laptop"
                // and new "Notebook" becomes "Notebook list". An empty old name makes
                // string.Replace throw.
                viewDefinitionAssetCIType.Name = viewDefinitionAssetCIType.Name.Replace(oldAssetCITypeName, newAssetCITypeName);
            }
        }

        public async Task RemovAssetCITypeViewWithoutCommit(Guid assetCITypeId)
        {
            var viewDefinitionAssetCITypes = await _context.UIViewDefinition.Where(x => x.DefaultCode != null && x.DefaultCode == assetCITypeId).ToListAsync();
            foreach (var viewDefinitionAssetCIType in viewDefinitionAssetCITypes)
            {
                // Only marks each row deleted; the DELETE runs on the next save.
                _context.UIViewDefinition.Remove(viewDefinitionAssetCIType);
            }
        }

        public async Task ResetUIConfigurationValue(Guid defaultCode, string value)
        {
            // Runs at once and synchronously, collecting the ids so the update below can filter
            // with an IN list.
            var viewDefinitionIds = _context.UIViewDefinition.Where(x => x.DefaultCode == defaultCode).Select(x => x.Id).ToList();

            // ExecuteUpdateAsync issues one UPDATE immediately, without SaveChanges, and bypasses
            // the change tracker, so already loaded UIConfiguration entities keep their old Value.
            // If no views match, nothing is updated.
            await _context.UIConfiguration.Where(x => x.UIViewDefinitionId != null && viewDefinitionIds.Contains(x.UIViewDefinitionId.Value)).ExecuteUpdateAsync(x =>
            {
                x.SetProperty(p => p.Value, value);
            });
        }
    }
}
