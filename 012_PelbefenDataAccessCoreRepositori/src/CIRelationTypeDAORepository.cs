/*
 * Provides queries over configuration item relation types on top of the inherited CRUD repository,
 * which receives the EF context and mapper. Filtered queries hand their IQueryable to the
 * inherited GetAllAsync together with a DataQuery. The other methods check for existence or read
 * single values directly from the context. Name checks compare localized entries only in the
 * context's current UserLanguage.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CIRelationTypeDAORepository : CRUDDAORepository<CIRelationType, ConfigurationItemRelationTypeEF>
    {
        public CIRelationTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Points the base repository at the relation type set, so the inherited CRUD operations
        /// work on this table.
        /// </summary>
        protected override DbSet<ConfigurationItemRelationTypeEF> GetEntityRepository()
        {
            return _context.ConfigurationItemRelationType;
        }

        public Task<DataAccessResult<CIRelationType>> GetAllBySystemAssetCiTypeCodeAsync(Guid systemAssetCiTypeCode, DataQuery dataQuery)
        {
            // A relation type matches if any of its permits uses the given system type code on
            // either side, as child or as parent.
            var entity = _context.ConfigurationItemRelationType.Where(x => x.ConfigurationItemRelationPermit.Any(y => y.ChildConfigurationItemType.SystemTypeCode == systemAssetCiTypeCode || y.ParentConfigurationItemType.SystemTypeCode == systemAssetCiTypeCode));
            return GetAllAsync(entity, dataQuery);
        }

        public Task<DataAccessResult<CIRelationType>> GetAllSystemAsync()
        {
            var entity = _context.ConfigurationItemRelationType.Where(x => x.SystemRelationCode != null);
            // A fresh DataQuery is passed instead of one from the caller, so the caller cannot
            // shape this result.
            return GetAllAsync(entity, new DataQuery());
        }

        public bool ExistsCIRelationTypeName(string name)
        {
            // This check is synchronous. It matches the name against either the forward or the
            // inverse name, in the user's language only.
            return _context.ConfigurationItemRelationType
                .Any(x => x.Name.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == name) ||
                          x.InverseName.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == name));
        }

        public Task<bool> ExistsCIRelationType(string name, string inverseName, Guid? id = default)
        {
            // When an id is given, that record is excluded, so an edited type does not clash with
            // itself. Both supplied names are checked against both stored names. For example, a
            // new inverse name that equals another type's forward name still counts as existing.
            if (id != null)
            {
                return _context.ConfigurationItemRelationType
                    .Where(x => x.Id != id)
                    .AnyAsync(x => x.Name.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == name) ||
                                   x.InverseName.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == name) ||
                                   x.Name.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == inverseName) ||
                                   x.InverseName.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == inverseName));
            }
            return _context.ConfigurationItemRelationType
                .AnyAsync(x => x.Name.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == name) ||
                                   x.InverseName.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == name) ||
                                   x.Name.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == inverseName) ||
                                   x.InverseName.Entries.Any(y => y.LanguageCode == _context.UserLanguage && y.Text == inverseName));
        }

        public async Task<Guid?> GetRelationIdByCode(Guid systemCode)
        {
            Guid id = await _context.ConfigurationItemRelationType
                .Where(x => x.SystemRelationCode == systemCode)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // With no matching row, FirstOrDefaultAsync yields Guid.Empty, which is returned as
            // null rather than as an empty id.
            return id == default ? null : id;
        }

        /// <summary>
        /// Get the system code for a specific CI Relation Type.
        /// </summary>
        /// <param name="id">The CI Relation Type Id.</param>
        /// <returns>
        /// The system code if the CI Relation Type exists and is a system one; otherwise, null.
        /// </returns>
        public async Task<Guid?> GetCIRelationTypeSystemCode(Guid id)
        {
            var code = await _context.ConfigurationItemRelationType.Where(x => x.Id == id).Where(x => x.Id == id).Select(x => x.SystemRelationCode).FirstOrDefaultAsync();
            // Yields null when the id is missing or the stored code is null. A stored Guid.Empty
            // is also mapped to null.
            return code == Guid.Empty ? null : code;
        }

        public async Task<string> GetRelationName(Guid id)
        {
            // Returns null when no relation type has this id.
            return await _context.ConfigurationItemRelationType.Where(x => x.Id == id).Select(x => x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
        }

        public async Task<bool> IsAccessPermissionRelationType(Guid relationTypeId)
        {
            // True only when the record exists and has its AccessPermissionType flag set.
            return await _context.ConfigurationItemRelationType.AnyAsync(x => x.Id == relationTypeId && x.AccessPermissionType);
        }
    }
}
